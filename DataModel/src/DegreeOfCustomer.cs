/*
 * Defines a customer category entity; each Customer points to one through its required
 * DegreeOfCustomerId and is listed back here.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;


namespace DataModel
{
    public class DegreeOfCustomer
    {
        public virtual int DegreeOfCustomerId { get; set; }
        [Required]
        public virtual string Name { get; set; }
        public virtual string Description { get; set; }
        public virtual ICollection<Customer> Customer { get; set; }
    }
}
