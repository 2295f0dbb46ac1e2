/*
 * Defines the Address entity that Entity Framework maps to a table, with AddressId as its key by
 * naming convention.
 */
using System.ComponentModel.DataAnnotations;

namespace DataModel
{
    public class Address
    {
        /// <summary>
        /// Customer and Employee rows point at this key through their own AddressId foreign keys.
        /// </summary>
        public virtual int AddressId { get; set; }
        [Required]
        public virtual string City { get; set; }
        [Required]
        public virtual string Country { get; set; }
        [Required]
        public virtual string Street { get; set; }
        [Required]
        public virtual int Zip { get; set; }
        [Required]
        public virtual int NumberOfDescriptive { get; set; }


    }
}
