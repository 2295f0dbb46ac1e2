/*
 * Form data for adding an invoiced item: InvoicedItemModel fields plus two choice lists, one of
 * invoices and one of item categories, each paired with a required id for the picked entry.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using BakalarkaSql.Resources;
using System.ComponentModel.DataAnnotations;

namespace BakalarkaSql.Models
{
    public class InvoiceItemCreateModel:InvoicedItemModel
    {
        [Display(ResourceType = typeof(BakalarkaResource), Name = "InvoicedItemModelList")]
        public IEnumerable<SelectListItem> InvoiceList { get; set; }

        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
            ErrorMessageResourceName = "InvoicedItemModelInvoiceIdRequiredErrorMessage")]
        public int InvoiceId { get; set; }

        /// <summary>
        /// Only the two ids are validated. The lists and the inherited CategoryName and InvoiceName
        /// strings carry no rule here.
        /// </summary>
        [Display(ResourceType = typeof(BakalarkaResource), Name = "InvoicedItemCategoryModelList")]
        public IEnumerable<SelectListItem> InvoicedItemCategory { get; set; }

        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
            ErrorMessageResourceName = "ItemCategoryIdModelInvoiceIdRequiredErrorMessage")]
        public int ItemCategoryId { get; set; }
    }
}
