/*
 * Message data with a required subject, date and text, plus a read flag. It also holds both the
 * ids and the UserRegisterModel objects for the message's user and its author.
 */
using System;
using System.Web;
using BakalarkaSql.Resources;
using System.ComponentModel.DataAnnotations;

namespace BakalarkaSql.Models
{
    public class MessageModel
    {
        [ScaffoldColumn(false)]
        public int MessageId { get; set; }

        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
            ErrorMessageResourceName = "MessageSubjectRequiredErrorMessage")]
        [Display(ResourceType = typeof(BakalarkaResource), Name = "MessageSubject")]
        public string Subject { get; set; }

        /// <summary>
        /// Date only, shown and edited as yyyy-MM-dd.
        /// </summary>
        [DataType(DataType.Date)]
        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
            ErrorMessageResourceName = "MessageDateRequiredErrorMessage")]
        [DisplayFormat(DataFormatString = "{0:yyyy-MM-dd}", ApplyFormatInEditMode = true)]
        [Display(ResourceType = typeof(BakalarkaResource), Name = "MessageDate")]
        public DateTime Date { get; set; }

        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
            ErrorMessageResourceName = "MessageTextRequiredErrorMessage")]
        [Display(ResourceType = typeof(BakalarkaResource), Name = "MessageText")]
        public string Text { get; set; }

        /// <summary>
        /// No member from here down has a label or a rule. Labels fall back to property names, and
        /// any value passes validation.
        /// </summary>
        public bool Readed { get; set; }

        public int UserDataId { get; set; }

        /// <summary>
        /// Id and object for the same side are separate auto-properties, so setting one leaves the
        /// other unchanged.
        /// </summary>
        public UserRegisterModel UserData { get; set; }

        public string AuthorName { get; set; }

        public int AuthorId { get; set; }

        public UserRegisterModel Author { get; set; }

        public string AddressEmail { get; set; }
    }
}
