/*
 * Invoice view data: InvoiceModel fields, the project name and the invoice's line items as
 * InvoicedItemModel objects.
 */
using System.Collections.Generic;
using System.Web;
using BakalarkaSql.Resources;
using System.ComponentModel.DataAnnotations;

namespace BakalarkaSql.Models
{
    public class InvoiceDetailModel : InvoiceModel
    {

        [Display(ResourceType = typeof(BakalarkaResource), Name = "InvoiceProjectName")]
        public string ProjectName { get; set; }

        /// <summary>
        /// Has no label or validation attribute, and stays null until a caller sets it.
        /// </summary>
        public IEnumerable<InvoicedItemModel> InvoiceItems { get; set; }




    }
}
