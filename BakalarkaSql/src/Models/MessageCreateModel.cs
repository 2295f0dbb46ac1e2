/*
 * Message compose data: MessageModel fields plus user email choices and the selected user data
 * ids.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using BakalarkaSql.Resources;
using System.ComponentModel.DataAnnotations;

namespace BakalarkaSql.Models
{
    public class MessageCreateModel : MessageModel
    {
        [Display(ResourceType = typeof(BakalarkaResource), Name = "MessageCreateModelUserEmailList")]
        public IEnumerable<SelectListItem> UserEmailList { get; set; }

        /// <summary>
        /// Required rejects only a null list. An empty list passes, because the attribute treats
        /// only null and blank strings as missing.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
            ErrorMessageResourceName = "MessageCreateModelUserDataIdRequiredErrorMessage")]
        public List<int> SelectedUserDataId { get; set; }
    }
}
