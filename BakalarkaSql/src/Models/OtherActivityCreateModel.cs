/*
 * Activity create form data: OtherActivitiesModel fields plus project choices and the required id
 * of the chosen project.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using BakalarkaSql.Resources;
using System.ComponentModel.DataAnnotations;

namespace BakalarkaSql.Models
{
    public class OtherActivityCreateModel:OtherActivitiesModel
    {
        /// <summary>
        /// Label and error text reuse the finance form's resource keys, so those resource entries
        /// are shared.
        /// </summary>
        [Display(ResourceType = typeof(BakalarkaResource), Name = "FinanceCreateModelList")]
        public IEnumerable<SelectListItem> ProjectList { get; set; }

        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
            ErrorMessageResourceName = "FinanceCreateModelProjectIdRequiredErrorMessage")]
        public int ProjectId { get; set; }
    }
}
