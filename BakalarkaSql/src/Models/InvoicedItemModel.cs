/*
 * One invoice line: a name, optional description, count, decimal Prize and CompanyId, plus
 * category and invoice names for display. InvoiceItemCreateModel extends it and InvoiceDetailModel
 * holds a sequence of it.
 */
using System.Web;
using BakalarkaSql.Resources;
using System.ComponentModel.DataAnnotations;

namespace BakalarkaSql.Models
{
    public class InvoicedItemModel
    {
        /// <summary>
        /// Templated display and editor output leave this property out.
        /// </summary>
        [ScaffoldColumn(false)]
        public int InvoicedItemId { get; set; }

        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
            ErrorMessageResourceName = "InvoicedItemNameRequiredErrorMessage")]
        [Display(ResourceType = typeof(BakalarkaResource), Name = "InvoicedItemName")]
        public string Name { get; set; }

        /// <summary>
        /// Optional because it has no Required attribute, so null or empty text passes.
        /// </summary>
        [Display(ResourceType = typeof(BakalarkaResource), Name = "InvoicedItemDescription")]
        public string Description { get; set; }


        /// <summary>
        /// Count and Prize carry Required but no range rule, so zero or negative values pass
        /// validation.
        /// </summary>
        [Display(ResourceType = typeof(BakalarkaResource), Name = "InvoicedItemCount")]
        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
            ErrorMessageResourceName = "InvoicedItemCountRequiredErrorMessage")]
        public int Count { get; set; }

        [Display(ResourceType = typeof(BakalarkaResource), Name = "InvoicedItemPrize")]
        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
            ErrorMessageResourceName = "InvoicedItemPrizeRequiredErrorMessage")]
        public decimal Prize { get; set; }

        /// <summary>
        /// A string, not a number, so any text that is not empty or whitespace passes.
        /// </summary>
        [Display(ResourceType = typeof(BakalarkaResource), Name = "InvoicedItemCompanyId")]
        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
            ErrorMessageResourceName = "InvoicedItemCompanyIdRequiredErrorMessage")]
        public string CompanyId { get; set; }

        /// <summary>
        /// CategoryName and InvoiceName have labels but no rules. They hold names as strings, not
        /// the ids of the linked records.
        /// </summary>
        [Display(ResourceType = typeof(BakalarkaResource), Name = "InvoicedItemCategoryName")]
        public string CategoryName { get; set; }

        [Display(ResourceType = typeof(BakalarkaResource), Name = "InvoicedItemInvoiceName")]
        public string InvoiceName { get; set; }

      
    }
}
