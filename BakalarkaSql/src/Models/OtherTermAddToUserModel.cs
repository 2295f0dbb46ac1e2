/*
 * View model for assigning an existing term to a user: it inherits all term fields from
 * OtherTermsModel and adds a user dropdown plus the selected user's id.
 */
using BakalarkaSql.Resources;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web;
using System.Web.Mvc;

namespace BakalarkaSql.Models
{
    public class OtherTermAddToUserModel : OtherTermsModel
    {
        /// <summary>
        /// Only the selected value is posted back, not these options, so the list must be refilled
        /// before the form is shown again.
        /// </summary>
        [Display(ResourceType = typeof(BakalarkaResource), Name = "OtherActivityAddToUserModelUsersList")]
        public IEnumerable<SelectListItem> UsersList { get; set; }


        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
        ErrorMessageResourceName = "OtherActivityAddToUserModelUserDataIdRequiredErrorMessage")]
        public int UserDataId { get; set; }
        
    }
}
