/*
 * Defines a Finance entry for one document, marked as income or not by Income, and always tied to
 * a required Project.
 */
using DataModel;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace DataModel
{
    public class Finance
    {
        public virtual int FinanceId { get; set; }
        [Required]
        public virtual string Name { get; set; }
        [Required]
        public virtual bool Income { get; set; }
        [Required]
        public virtual DateTime Date { get; set; }
        [Required]
        public virtual string DocumentNumber { get; set; }
        [Required]
        public virtual decimal Amount { get; set; }
        [Required]
        public virtual bool PayVat { get; set; }
        /// <summary>
        /// Vat is a double while Amount and AmountSum are decimal; nothing in this class derives
        /// AmountSum from Amount and Vat, so callers keep the three values consistent.
        /// </summary>
        public virtual double Vat { get; set; }
        [Required]
        public virtual decimal AmountSum { get; set; }
        [ForeignKey("Project")]
        public virtual int ProjectId { get; set; }
        public virtual Project Project { get; set; }

    }
}
