/*
 * Carries one customer's form data through ASP.NET MVC. Data annotations validate the posted
 * values, and labels and error texts come from BakalarkaResource by key. The address fields sit
 * flat on the same object. A degree is chosen from DegreeList, whose selected value binds to
 * DegreeId.
 */
namespace BakalarkaSql.Models
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using Resources;

    public class CustomerModel
    {
        /// <summary>
        /// ScaffoldColumn(false) hides the key from templated helpers such as EditorForModel, so a
        /// scaffolded form never offers it for editing; an edit view must still post it back, for
        /// example in a hidden field.
        /// </summary>
        [ScaffoldColumn(false)]
        public int CustomerId { get; set; }

        /// <summary>
        /// Each Display and Required key names a public static property of BakalarkaResource that
        /// is read at runtime, so renaming a key here without renaming it in the resource breaks
        /// the label or message lookup.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(BakalarkaResource), ErrorMessageResourceName = "CustomerNameRequiredErrorMessage")]
        [Display(ResourceType = typeof(BakalarkaResource), Name = "CustomerName")]
        public string Name { get; set; }

        [Required(ErrorMessageResourceType = typeof(BakalarkaResource), ErrorMessageResourceName = "CustomerFormalNameRequiredErrorMessage")]
        [Display(ResourceType = typeof(BakalarkaResource), Name = "CustomerFormalName")]
        public string FormalName { get; set; }

        [Display(ResourceType = typeof(BakalarkaResource), Name = "CustomerDescription")]
        public string Description { get; set; }
        
        [Display(ResourceType = typeof(BakalarkaResource), Name = "CustomerType")]
        public string Type { get; set; }

        /// <summary>
        /// Ic is a plain int and so always holds a number, while Dic below is nullable and can be
        /// left empty; a leading zero typed by the user is not kept in either.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(BakalarkaResource), ErrorMessageResourceName = "CustomerIcRequiredErrorMessage")]
        [Display(ResourceType = typeof(BakalarkaResource), Name = "CustomerIc")]
        public int Ic { get; set; }

        [Display(ResourceType = typeof(BakalarkaResource), Name = "CustomerDic")]
        public int? Dic { get; set; }

        [Display(ResourceType = typeof(BakalarkaResource), Name = "CustomerPhoneNumber")]
        public string PhoneNumber { get; set; }

        /// <summary>
        /// A bool is never null, so Required accepts both true and false here.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(BakalarkaResource), ErrorMessageResourceName = "CustomerVatRequiredErrorMessage")]
        [Display(ResourceType = typeof(BakalarkaResource), Name = "CustomerVat")]
        public bool Vat { get; set; }

        /// <summary>
        /// Holds only the dropdown's options; a posted form sends back just the selected value, so
        /// the list must be filled again before the view is redisplayed.
        /// </summary>
        [Display(ResourceType = typeof(BakalarkaResource), Name = "CustomerDegreeList")]
        public IEnumerable<System.Web.Mvc.SelectListItem> DegreeList { get; set; }
        
        [Required(ErrorMessageResourceType = typeof(BakalarkaResource), ErrorMessageResourceName = "CustomerDegreeIdRequiredErrorMessage")]
        public int DegreeId { get; set; }

        public DegreeOfCustomerModel DegreeOfCustomer { get; set; }

        [Required(ErrorMessageResourceType = typeof(BakalarkaResource), ErrorMessageResourceName = "AddressCityRequiredErrorMessage")]
        [Display(ResourceType = typeof(BakalarkaResource), Name = "AddressCity")]
        public string City { get; set; }

        [Required(ErrorMessageResourceType = typeof(BakalarkaResource), ErrorMessageResourceName = "AddressCountryRequiredErrorMessage")]
        [Display(ResourceType = typeof(BakalarkaResource), Name = "AddressCountry")]
        public string Country { get; set; }

        [Required(ErrorMessageResourceType = typeof(BakalarkaResource), ErrorMessageResourceName = "AddressStreetRequiredErrorMessage")]
        [Display(ResourceType = typeof(BakalarkaResource), Name = "AddressStreet")]
        public string Street { get; set; }

        [Required(ErrorMessageResourceType = typeof(BakalarkaResource), ErrorMessageResourceName = "AddressZipRequiredErrorMessage")]
        [Display(ResourceType = typeof(BakalarkaResource), Name = "AddressZip")]
        public int Zip { get; set; }

        [Required(ErrorMessageResourceType = typeof(BakalarkaResource), ErrorMessageResourceName = "AddressNumberOfDescriptiveRequiredErrorMessage")]
        [Display(ResourceType = typeof(BakalarkaResource), Name = "AddressNumberOfDescriptive")]
        public int NumberOfDescriptive { get; set; }
    }
}
