/*
 * Category entity with a required name, an optional description and the invoiced items that belong
 * to it.
 */
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;

namespace DataModel
{
	public class ItemCategory
	{
		public virtual int ItemCategoryId { get; set; }

		[Required]
		public virtual string Name { get; set; }

		public virtual string Description { get; set; }
		
		public virtual ICollection<InvoicedItem> InvoicedItem { get; set; }
	}
}
