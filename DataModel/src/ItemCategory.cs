using System;
using System.Collections.Generic;

namespace DataModel
{
	/// <summary>
	/// Name is required and Description optional; InvoicedItem is the inverse navigation to the
	/// items in this category.
	/// </summary>
	public class ItemCategory
	{
		public virtual Int32 ItemCategoryId { get; set; }

		[System.ComponentModel.DataAnnotations.Required]
		public virtual String Name { get; set; }

		public virtual String Description { get; set; }
		
		public virtual ICollection<InvoicedItem> InvoicedItem { get; set; }
	}
}
