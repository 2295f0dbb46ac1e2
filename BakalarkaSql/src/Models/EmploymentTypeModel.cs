/*
 * Holds one employment type: a name plus a start date and an end date, both shown and edited as
 * dates without a time part.
 */
namespace BakalarkaSql.Models
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using Resources;

    public class EmploymentTypeModel
    {
        [ScaffoldColumn(false)]
        public int EmploymentTypeId { get; set; }

        [Required(ErrorMessageResourceType = typeof(BakalarkaResource), ErrorMessageResourceName = "EmploymentTypeNameRequiredErrorMessage")]
        [Display(ResourceType = typeof(BakalarkaResource), Name = "EmploymentTypeName")]
        public string Name { get; set; }

        /// <summary>
        /// DataType.Date treats the value as a date only. The format writes a four-digit year, a
        /// two-digit month and a two-digit day joined by hyphens. ApplyFormatInEditMode applies the
        /// format to editor fields as well, which is the form that HTML date inputs read.
        /// </summary>
        [DataType(DataType.Date)]
        [DisplayFormat(DataFormatString = "{0:yyyy-MM-dd}", ApplyFormatInEditMode = true)] 
        [Required(ErrorMessageResourceType = typeof(BakalarkaResource), ErrorMessageResourceName = "EmploymentTypeFirstNameRequiredErrorMessage")]
        [Display(ResourceType = typeof(BakalarkaResource), Name = "EmploymentTypeStartDate")]
        public DateTime StartDate { get; set; }

        [DataType(DataType.Date)]
        [DisplayFormat(DataFormatString = "{0:yyyy-MM-dd}", ApplyFormatInEditMode = true)] 
        [Required(ErrorMessageResourceType = typeof(BakalarkaResource), ErrorMessageResourceName = "EmploymentTypeEndDateRequiredErrorMessage")]
        [Display(ResourceType = typeof(BakalarkaResource), Name = "EmploymentTypeEndDate")]
        public DateTime EndDate { get; set; }
    }
}
