/*
 * Invoice create form data: all InvoiceModel fields and rules, plus project choices and the
 * required id of the chosen project.
 */
using System.Collections.Generic;
using System.Web;
using System.Web.Mvc;
using BakalarkaSql.Resources;
using System.ComponentModel.DataAnnotations;

namespace BakalarkaSql.Models
{
    public class InvoiceCreateModel : InvoiceModel
    {
        /// <summary>
        /// Label and error text reuse the finance resource keys, so editing those entries changes
        /// this form as well.
        /// </summary>
        [Display(ResourceType = typeof(BakalarkaResource), Name = "FinanceCreateModelList")]
        public IEnumerable<SelectListItem> ProjectList { get; set; }

        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
            ErrorMessageResourceName = "FinanceCreateModelProjectIdRequiredErrorMessage")]
        public int ProjectId { get; set; }
    }
}
