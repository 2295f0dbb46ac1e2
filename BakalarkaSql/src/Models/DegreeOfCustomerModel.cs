/*
 * Holds one customer degree as entered in a form, with a validated name, an optional description
 * and two values that scaffolded views leave out.
 */
namespace BakalarkaSql.Models
{
    using System.ComponentModel.DataAnnotations;
    using Resources;

    public class DegreeOfCustomerModel
    {
        [ScaffoldColumn(false)]
        public int DegreeOfCustomerId { get; set; }

        [Required(ErrorMessageResourceType = typeof(BakalarkaResource), ErrorMessageResourceName = "DegreeOfCustomerNameRequiredErrorMessage")]
        [Display(ResourceType = typeof(BakalarkaResource), Name = "DegreeOfCustomerName")]
        public string Name { get; set; }

        [Display(ResourceType = typeof(BakalarkaResource), Name = "DegreeOfCustomerDescription")]
        public string Description { get; set; }

        /// <summary>
        /// Hidden from scaffolded forms, so UsageCount is never typed by a user and has to be set
        /// by code.
        /// </summary>
        [ScaffoldColumn(false)]
        public int UsageCount { get; set; }
    }
}
