/*
 * Carries a reply message. Subject and MsgText are required, and their labels and error texts come
 * from BakalarkaResource. AddressId is a plain int with no validation, so it defaults to 0.
 */
using System.ComponentModel.DataAnnotations;
using BakalarkaSql.Resources;

namespace BakalarkaSql.Models
{
    public class ReplyMessageModel
    {
        [Display(ResourceType = typeof(BakalarkaResource), Name = "MessageModelSubject")]
        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
            ErrorMessageResourceName = "MessageModelNameRequiredErrorMessage")]
        public string Subject { get; set; }

        [Display(ResourceType = typeof(BakalarkaResource), Name = "MessageMsgText")]
        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
            ErrorMessageResourceName = "MessageModelTextRequiredErrorMessage")]
        public string MsgText { get; set; }

        public int AddressId { get; set; }
    }
}
