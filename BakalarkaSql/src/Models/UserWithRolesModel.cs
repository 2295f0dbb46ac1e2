/*
 * Extends the registration model with role and division choices. Two select lists supply the
 * options, and ListValue is required. DivisionId is nullable, so a user may be saved without a
 * division.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Web.Mvc;
using BakalarkaSql.Resources;

namespace BakalarkaSql.Models
{
    public class UserWithRolesModel : UserRegisterModel
    {
        [Display(ResourceType = typeof(BakalarkaResource), Name = "UserWithRolesModelList")]
        public IEnumerable<SelectListItem> RoleList { get; set; }

        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
            ErrorMessageResourceName = "UserWithRolesModelListValueRequiredErrorMessage")]
        public string ListValue { get; set; }

        [Display(ResourceType = typeof(BakalarkaResource), Name = "UserWithRolesModelDivisionList")]
        public IEnumerable<SelectListItem> DivisionList { get; set; }
        /// <summary>
        /// Null when no division is chosen; no Required attribute applies here.
        /// </summary>
        public int? DivisionId { get; set; }

        [Display(ResourceType = typeof(BakalarkaResource), Name = "UserWithRolesModelList")]
        public string RoleName { get; set; }
        
    }
}
