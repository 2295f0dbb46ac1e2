/*
 * Holds one division's form data: a required name, an optional description and the projects that
 * belong to the division.
 */
namespace BakalarkaSql.Models
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using Resources;

    public class DivisionModel
    {
        [ScaffoldColumn(false)]
        public int DivisionId { get; set; }

        [Required(ErrorMessageResourceType = typeof(BakalarkaResource), ErrorMessageResourceName = "DivisionNameRequiredErrorMessage")]
        [Display(ResourceType = typeof(BakalarkaResource), Name = "DivisionName")]
        public string Name { get; set; }

        [Display(ResourceType = typeof(BakalarkaResource), Name = "DivisionDescription")]
        public string Description { get; set; }
        
        /// <summary>
        /// Because Project is virtual, a subclass such as a lazy-loading proxy can override it; it
        /// stays null until something fills it.
        /// </summary>
        public virtual ICollection<ProjectModel> Project { get; set; }
    }
}
