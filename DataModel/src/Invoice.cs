/*
 * Defines the Invoice entity, with issue and due dates, the amount paid, the payment method, and
 * collections of projects and invoiced items.
 */
using DataModel;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;


namespace DataModel
{
    public class Invoice
    {
        public virtual int InvoiceId { get; set; }
        [Required]
        public virtual string Name { get; set; }
        [Required]
        public virtual DateTime DateOfIssue { get; set; }
        [Required]
        public virtual DateTime DueDate { get; set; }
        [Required]
        public virtual decimal Paid { get; set; }
        [Required]
        public virtual string PaymentMethod { get; set; }
        public virtual ICollection<Project> Projects { get; set; }
        /// <summary>
        /// Filled from InvoicedItem rows whose InvoiceId matches; with lazy loading off, it needs
        /// Include to be populated.
        /// </summary>
        public virtual ICollection<InvoicedItem> InvoicedItem { get; set; }
}
}
