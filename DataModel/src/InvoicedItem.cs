/*
 * Defines one invoice line with a Count and a Prize, belonging to one required Invoice and one
 * required ItemCategory.
 */
using DataModel;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataModel
{
    public class InvoicedItem
    {
        public virtual int InvoicedItemId { get; set; }
        [Required]
        public virtual string Name { get; set; }
        public virtual string Description { get; set; }
        [Required]
        public virtual int Count { get; set; }
        [Required]
        public virtual decimal Prize { get; set; }
        /// <summary>
        /// CompanyId is a plain required string with no foreign key or navigation property, so no
        /// relationship is enforced on it.
        /// </summary>
        [Required]
        public virtual string CompanyId { get; set; }
        /// <summary>
        /// Non-nullable, so an item cannot be saved without a parent invoice.
        /// </summary>
        [ForeignKey("Invoice")]
        public virtual int InvoiceId { get; set; }
        public virtual Invoice Invoice { get; set; }
        [ForeignKey("ItemCategory")]
        public virtual int ItemCategoryId { get; set; }
        public virtual ItemCategory ItemCategory { get; set; }

    }
}
