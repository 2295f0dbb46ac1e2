/*
 * Defines the Customer entity, tied to one DegreeOfCustomer and one Address through non-nullable
 * foreign keys, with collections of employees and projects. DataContext turns lazy loading off, so
 * these navigation properties stay unloaded unless a query includes them or they are loaded
 * explicitly.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataModel
{
    public class Customer
    {
        public virtual int CustomerId { get; set; }
        [Required]
        public virtual string Name { get; set; }
        [Required]
        public virtual string FormalName { get; set; }
        public virtual string Description { get; set; }
        public virtual string PhoneNumber { get; set; }
        public virtual string Type { get; set; }
        [Required]
        public virtual int Ic { get; set; }
        /// <summary>
        /// Dic is nullable, so unlike Ic it may be missing from a stored row.
        /// </summary>
        public virtual int? Dic { get; set; }
        [Required]
        public virtual bool Vat { get; set; }
        [ForeignKey("DegreeOfCustomer")]
        public virtual int DegreeOfCustomerId { get; set; }
        public virtual DegreeOfCustomer DegreeOfCustomer { get; set; }
        /// <summary>
        /// Filled from Employee rows whose CustomerId refers to this customer.
        /// </summary>
        public virtual ICollection<Employee> Employee { get; set; }
        [ForeignKey("Address")]
        public virtual int AddressId { get; set; }
        public virtual Address Address { get; set; }
        public virtual ICollection<Project> Projects { get; set; }



    }
}
