/*
 * Carries one employee's form data, with validation and labels keyed into BakalarkaResource and
 * the address stored flat on the same object. CustomerList supplies the options of a dropdown
 * whose chosen value binds to CustomerId, which ties the employee to one customer.
 * EmployeeDetailModel inherits every property and attribute declared here.
 */
namespace BakalarkaSql.Models
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using Resources;

    public class EmployeeModel
    {
        [ScaffoldColumn(false)]
        public int EmployeeId { get; set; }

        [Required(ErrorMessageResourceType = typeof(BakalarkaResource), ErrorMessageResourceName = "EmployeeFirstNameRequiredErrorMessage")]
        [Display(ResourceType = typeof(BakalarkaResource), Name = "EmployeeFirstName")]
        public string FirstName{ get; set; }

        [Required(ErrorMessageResourceType = typeof(BakalarkaResource), ErrorMessageResourceName = "EmployeeLastNameRequiredErrorMessage")]
        [Display(ResourceType = typeof(BakalarkaResource), Name = "EmployeeLastName")]
        public string LastName { get; set; }

        /// <summary>
        /// Email has no Display attribute, so generated labels fall back to the property name Email
        /// instead of a localized text.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(BakalarkaResource), ErrorMessageResourceName = "EmployeeEmailRequiredErrorMessage")]
        public string Email { get; set; }

        [Required(ErrorMessageResourceType = typeof(BakalarkaResource), ErrorMessageResourceName = "EmployeePhoneRequiredErrorMessage")]
        [Display(ResourceType = typeof(BakalarkaResource), Name = "EmployeePhone")]
        public string Phone { get; set; }

        [Display(ResourceType = typeof(BakalarkaResource), Name = "EmployeeFunction")]
        public string Function { get; set; }

        [Display(ResourceType = typeof(BakalarkaResource), Name = "EmployeeRights")]
        public string Rights { get; set; }

        [Required(ErrorMessageResourceType = typeof(BakalarkaResource), ErrorMessageResourceName = "AddressCityRequiredErrorMessage")]
        [Display(ResourceType = typeof(BakalarkaResource), Name = "AddressCity")]
        public string City { get; set; }

        [Required(ErrorMessageResourceType = typeof(BakalarkaResource), ErrorMessageResourceName = "AddressCountryRequiredErrorMessage")]
        [Display(ResourceType = typeof(BakalarkaResource), Name = "AddressCountry")]
        public string Country { get; set; }

        [Required(ErrorMessageResourceType = typeof(BakalarkaResource), ErrorMessageResourceName = "AddressStreetRequiredErrorMessage")]
        [Display(ResourceType = typeof(BakalarkaResource), Name = "AddressStreet")]
        public string Street { get; set; }

        /// <summary>
        /// Zip is an int, so a postal code containing a space or a leading zero cannot be kept as
        /// typed.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(BakalarkaResource), ErrorMessageResourceName = "AddressZipRequiredErrorMessage")]
        [Display(ResourceType = typeof(BakalarkaResource), Name = "AddressZip")]
        public int Zip { get; set; }

        [Required(ErrorMessageResourceType = typeof(BakalarkaResource), ErrorMessageResourceName = "AddressNumberOfDescriptiveRequiredErrorMessage")]
        [Display(ResourceType = typeof(BakalarkaResource), Name = "AddressNumberOfDescriptive")]
        public int NumberOfDescriptive { get; set; }
        /// <summary>
        /// Holds only the options for the customer dropdown; a posted form returns just the chosen
        /// value, so the list must be rebuilt before the view is shown again.
        /// </summary>
        [Display(ResourceType = typeof(BakalarkaResource), Name = "CustomerList")]
        public IEnumerable<System.Web.Mvc.SelectListItem> CustomerList { get; set; }
        /// <summary>
        /// Receives the Value of the SelectListItem chosen from CustomerList, so each option's
        /// Value must parse as an int.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(BakalarkaResource), ErrorMessageResourceName = "CustomerDegreeIdRequiredErrorMessage")]
        public int CustomerId { get; set; }
    }
}
