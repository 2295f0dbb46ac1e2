/*
 * Holds one finance record as entered in a form: a name, whether it is income, its date, a
 * document number, and the amount and VAT values. Each value is checked by data annotations with
 * messages taken from BakalarkaResource.
 */
namespace BakalarkaSql.Models
{
    using System;
    using System.ComponentModel.DataAnnotations;
    using Resources;

    public class FinanceModel
    {
        [ScaffoldColumn(false)]
        public int FinanceId { get; set; }

        [Required(ErrorMessageResourceType = typeof(BakalarkaResource), ErrorMessageResourceName = "FinanceNameRequiredErrorMessage")]
        [Display(ResourceType = typeof(BakalarkaResource), Name = "FinanceName")]
        public string Name { get; set; }

        /// <summary>
        /// Income is a bool, so a record either is income (true) or is not (false), and Required
        /// accepts both values.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(BakalarkaResource), ErrorMessageResourceName = "FinanceIncomeRequiredErrorMessage")]
        [Display(ResourceType = typeof(BakalarkaResource), Name = "FinanceIncome")]
        public bool Income { get; set; }

        /// <summary>
        /// Shown and edited as a four-digit year, a month and a day joined by hyphens, with no time
        /// part.
        /// </summary>
        [DataType(DataType.Date)]
        [DisplayFormat(DataFormatString = "{0:yyyy-MM-dd}", ApplyFormatInEditMode = true)] 
        [Required(ErrorMessageResourceType = typeof(BakalarkaResource), ErrorMessageResourceName = "FinanceDateRequiredErrorMessage")]
        [Display(ResourceType = typeof(BakalarkaResource), Name = "FinanceDate")]
        public DateTime Date { get; set; }

        /// <summary>
        /// DocumentNumber is a string, so document numbers keep letters and leading zeros, unlike
        /// the int fields on the other models.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(BakalarkaResource), ErrorMessageResourceName = "FinanceDocumentNumberRequiredErrorMessage")]
        [Display(ResourceType = typeof(BakalarkaResource), Name = "FinanceDocumentNumber")]
        public string DocumentNumber { get; set; }

        [Required(ErrorMessageResourceType = typeof(BakalarkaResource), ErrorMessageResourceName = "FinanceAmountRequiredErrorMessage")]
        [Display(ResourceType = typeof(BakalarkaResource), Name = "FinanceAmount")]
        public decimal Amount { get; set; }

        [Required(ErrorMessageResourceType = typeof(BakalarkaResource), ErrorMessageResourceName = "FinancePayVatRequiredErrorMessage")]
        [Display(ResourceType = typeof(BakalarkaResource), Name = "FinancePayVat")]
        public bool PayVat { get; set; }

        /// <summary>
        /// Vat is a double while Amount and AmountSum are decimal, so any C# arithmetic that mixes
        /// them needs an explicit cast.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(BakalarkaResource), ErrorMessageResourceName = "FinanceVatRequiredErrorMessage")]
        [Display(ResourceType = typeof(BakalarkaResource), Name = "FinanceVat")]
        public double Vat { get; set; }

        [Required(ErrorMessageResourceType = typeof(BakalarkaResource), ErrorMessageResourceName = "FinanceAmountSumRequiredErrorMessage")]
        [Display(ResourceType = typeof(BakalarkaResource), Name = "FinanceAmountSum")]
        public decimal AmountSum { get; set; }
    }
}
