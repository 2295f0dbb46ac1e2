/*
 * Defines the Employee entity, which requires an Address and a Customer through non-nullable
 * foreign keys.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataModel
{
    public class Employee
    {
        public virtual int EmployeeId { get; set; }
        [Required]
        public virtual string FirstName { get; set; }
        [Required]
        public virtual string LastName { get; set; }
        [Required]
        public virtual string Email { get; set; }
        [Required]
        public virtual string Phone { get; set; }
        public virtual string Function { get; set; }
        public virtual string Rights { get; set; }
        [ForeignKey("Address")]
        public virtual int AddressId { get; set; }
        public virtual Address Address { get; set; }
        /// <summary>
        /// This key is not nullable, so every saved employee must reference an existing customer
        /// row; Customer.Employee lists these rows back.
        /// </summary>
        [ForeignKey("Customer")]
        public virtual int CustomerId { get; set; }
        public virtual Customer Customer { get; set; }



    }
}
