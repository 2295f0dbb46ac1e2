/*
 * Form data for adding an activity to a user: the activity's fields plus user choices and the
 * required id of the chosen user.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using BakalarkaSql.Resources;
using System.ComponentModel.DataAnnotations;

namespace BakalarkaSql.Models
{
    public class OtherActivityAddToUserModel:OtherActivitiesModel
    {

        /// <summary>
        /// Only UserDataId is validated. The list has a label but no rule.
        /// </summary>
        [Display(ResourceType = typeof(BakalarkaResource), Name = "OtherActivityAddToUserModelUsersList")]
        public IEnumerable<SelectListItem> UsersList { get; set; }

        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
            ErrorMessageResourceName = "OtherActivityAddToUserModelUserDataIdRequiredErrorMessage")]
        public int UserDataId { get; set; }
    }
}
