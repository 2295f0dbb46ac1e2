/*
 * Shared invoice fields with labels and validation messages, all read from BakalarkaResource.
 * InvoiceCreateModel extends it for the create form and InvoiceDetailModel for the detail view.
 */
using System;
using System.Web;
using BakalarkaSql.Resources;
using System.ComponentModel.DataAnnotations;

namespace BakalarkaSql.Models
{
    public class InvoiceModel
    {
      
        /// <summary>
        /// Templated display and editor helpers skip this property, so forms generated with them do
        /// not render it.
        /// </summary>
        [ScaffoldColumn(false)]
        public int InvoiceId { get; set; }

        [Display(ResourceType = typeof(BakalarkaResource), Name = "InvoiceName")]
        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
            ErrorMessageResourceName = "InvoiceRequiredErrorMessage")]
        public string Name { get; set; }

        /// <summary>
        /// Date-only value. The yyyy-MM-dd format also applies in edit mode, giving the four-digit
        /// year, then month, then day order that HTML date inputs expect.
        /// </summary>
        [DataType(DataType.Date)]
        [DisplayFormat(DataFormatString = "{0:yyyy-MM-dd}", ApplyFormatInEditMode = true)]
        [Display(ResourceType = typeof(BakalarkaResource), Name = "InvoiceDateOfIssue")]
        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
            ErrorMessageResourceName = "InvoiceDateOfIssueRequiredErrorMessage")]
        public DateTime DateOfIssue { get; set; }

        /// <summary>
        /// Same date handling as DateOfIssue. No rule ties it to DateOfIssue, so a due date before
        /// the issue date passes.
        /// </summary>
        [DataType(DataType.Date)]
        [DisplayFormat(DataFormatString = "{0:yyyy-MM-dd}", ApplyFormatInEditMode = true)]
        [Display(ResourceType = typeof(BakalarkaResource), Name = "InvoiceDueDate")]
        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
            ErrorMessageResourceName = "InvoiceDueDateRequiredErrorMessage")]
        public DateTime DueDate { get; set; }

        /// <summary>
        /// Required is the only rule here, so zero and negative amounts pass validation.
        /// </summary>
        [Display(ResourceType = typeof(BakalarkaResource), Name = "InvoicePaid")]
        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
            ErrorMessageResourceName = "InvoicePaidRequiredErrorMessage")]
        public decimal Paid { get; set; }

        /// <summary>
        /// Free text. Empty or whitespace-only values fail Required.
        /// </summary>
        [Display(ResourceType = typeof(BakalarkaResource), Name = "InvoicePaymentMethod")]
        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
            ErrorMessageResourceName = "InvoicePaymentMethodRequiredErrorMessage")]
        public string PaymentMethod { get; set; }

    }
}
