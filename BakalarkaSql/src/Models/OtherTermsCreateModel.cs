/*
 * View model for creating a term under a project: it inherits name, description and date from
 * OtherTermsModel and adds a project dropdown, the chosen project id and a separate time of day.
 */
using BakalarkaSql.Resources;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;

namespace BakalarkaSql.Models
{
    public class OtherTermsCreateModel : OtherTermsModel
    {
        /// <summary>
        /// Options for the project dropdown; they are not posted back, so they need refilling
        /// before a failed form is shown again.
        /// </summary>
        [Display(ResourceType = typeof(BakalarkaResource), Name = "FinanceCreateModelList")]
        public IEnumerable<SelectListItem> ProjectList { get; set; }

        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
        ErrorMessageResourceName = "FinanceCreateModelProjectIdRequiredErrorMessage")]
        public int ProjectId { get; set; }

        /// <summary>
        /// Time reuses the date label and error message. DataType.Time asks editor templates for a
        /// time input, so only its time part matters.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
            ErrorMessageResourceName = "OtherTermsDateRequiredErrorMessage")]
        [DataType(DataType.Time)]
        [Display(ResourceType = typeof(BakalarkaResource), Name = "OtherTermsDate")]
        public DateTime Time { get; set; }


    }
}
