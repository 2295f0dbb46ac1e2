/*
 * Finance create form data: FinanceModel fields plus a list of project choices and the id of the
 * chosen project.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using BakalarkaSql.Resources;
using System.ComponentModel.DataAnnotations;

namespace BakalarkaSql.Models
{
    public class FinanceCreateModel:FinanceModel
    {
        /// <summary>
        /// Label text comes from BakalarkaResource, so it follows the resource culture. The list
        /// has no rule; only ProjectId is validated.
        /// </summary>
        [Display(ResourceType = typeof(BakalarkaResource), Name = "FinanceCreateModelList")]
        public IEnumerable<SelectListItem> ProjectList { get; set; }

        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
            ErrorMessageResourceName = "FinanceCreateModelProjectIdRequiredErrorMessage")]
        public int ProjectId { get; set; }
    }
}
