/*
 * Defines the user registration form and a derived model that adds a role name. Labels and
 * required-field messages come from BakalarkaResource. Email, both names, phone, password and
 * confirmation are required. Description is optional, and the two id properties are hidden from
 * scaffolded views.
 */
using System.ComponentModel.DataAnnotations;
using BakalarkaSql.Resources;

namespace BakalarkaSql.Models
{
    public class UserRegisterModel
    {
        /// <summary>
        /// Email has no Display attribute, so its label falls back to the property name. It is
        /// virtual, so a derived model may override it.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
            ErrorMessageResourceName = "EmployeeEmailRequiredErrorMessage")]
        public virtual string Email { get; set; }

        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
            ErrorMessageResourceName = "UserDataFirstNameRequiredErrorMessage")]
        [Display(ResourceType = typeof(BakalarkaResource), Name = "UserDataFirstName")]
        public string FirstName { get; set; }

        [Display(ResourceType = typeof(BakalarkaResource), Name = "UserDataLastName")]
        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
            ErrorMessageResourceName = "UserDataLastNameRequiredErrorMessage")]
        public string LastName { get; set; }

        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
            ErrorMessageResourceName = "UserDataPhoneRequiredErrorMessage")]
        [Display(ResourceType = typeof(BakalarkaResource), Name = "UserDataPhone")]
        public string PhoneNumber { get; set; }

        [Display(ResourceType = typeof(BakalarkaResource), Name = "UserDataDescription")]
        public string Description { get; set; }

        /// <summary>
        /// UserId is a string while UserDataId below is an int; both are hidden from scaffolded
        /// views.
        /// </summary>
        [ScaffoldColumn(false)]
        public string UserId { get; set; }

        /// <summary>
        /// DataType.Password makes MVC editors render a masked password input; the model still
        /// holds the entered text as a plain string.
        /// </summary>
        [Display(ResourceType = typeof(BakalarkaResource), Name = "UserDataPassword")]
        [DataType(DataType.Password)]
        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
            ErrorMessageResourceName = "UserDataPasswordRequiredErrorMessage")]
        public string Password { get; set; }

        /// <summary>
        /// Rendered as a masked input like Password, with its own label and required-field message
        /// resources.
        /// </summary>
        [DataType(DataType.Password)]
        [Display(ResourceType = typeof(BakalarkaResource), Name = "UserDataConfirmPassword")]
        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
            ErrorMessageResourceName = "UserDataConfirmPasswordRequiredErrorMessage")]
        public string ConfirmPassword { get; set; }

        [ScaffoldColumn(false)]
        public int UserDataId { get; set; }
    }

    /// <summary>
    /// Adds a role name to the registration fields, labelled with the same UserWithRolesModelList
    /// resource as the role fields of UserWithRolesModel.
    /// </summary>
    public class UserInfoModel : UserRegisterModel
    {
        [Display(ResourceType = typeof(BakalarkaResource), Name = "UserWithRolesModelList")]
        public string RoleName { get; set; }
    }
}
