namespace DataModel
{
    // PROJEKT: Vnos projekta.

    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    public class Project
    {
        #region atributi projekta

        public virtual int ProjectId { get; set; }

        [Required]
        public virtual string ProjectNumber { get; set; }

        [Required]
        public virtual string Name { get; set; } //ime projekta

        [Required]
        public virtual string Description { get; set; } //opis cilja projekta

        public virtual string Task { get; set; } //naziv opravila, ki izhaja iz projekta
        public virtual string DealerNote { get; set; } //obvestila prostodajalcu
        public virtual string BusinessMethods { get; set; } //katera struktura poslovne funkcije sodeluje
        public virtual string RatingPersonResponsible { get; set; } //ocene oseb za projekt: odgovorna oseba
        public virtual string RatingPersonSupervising { get; set; } //ocene oseb za projekt: vodja projektne skupine

        /// <summary>
        /// These DateTime fields are value types, so Required never rejects them; unset values save
        /// as DateTime.MinValue, and nothing enforces CreationDate before EndDate.
        /// </summary>
        [Required]
        public virtual DateTime CreationDate { get; set; } //datum nastanka projekta
        [Required]
        public virtual DateTime EndDate { get; set; } //datum poteka projekta

        [Required]
        public virtual DateTime DateOfAddressing { get; set; } //kdaj je to naslovljeno
        [Required]
        public virtual DateTime DateOfSubmission { get; set; } //kdaj je to predano
        [Required]
        public virtual DateTime DateOfCustomerReplies { get; set; }

        public virtual string CustomerFeedback { get; set; } //poročilo stranke

        /// <summary>
        /// Virtual navigation collections allow lazy loading; they stay null until loaded or
        /// assigned.
        /// </summary>
        public virtual ICollection<OtherActivities> OtherActivities { get; set; } //druge dejavnosti v obliki seznama

        public virtual ICollection<OtherTerms> OtherTerms { get; set; } //drugi roki v obliki seznama

        [ForeignKey("Division")]
        public virtual int? DivisionId { get; set; }
        public virtual Division Division { get; set; } //oznaka oddelka, vendar ozir. prioritete projekta

        /// <summary>
        /// Collection rather than ICollection, so the property cannot hold other collection types
        /// such as HashSet.
        /// </summary>
        public virtual Collection<Finance> Finances { get; set; } //viri financiranja v obliki seznama

        /// <summary>
        /// No ForeignKey attribute here; Entity Framework pairs it with Invoice by the name
        /// convention, giving an optional link.
        /// </summary>
        public virtual int? InvoiceId { get; set; }
        public virtual Invoice Invoice { get; set; } //pripada določeni fakturi

        /// <summary>
        /// Non-nullable, so every project needs a customer, while Division and Invoice stay
        /// optional.
        /// </summary>
        [ForeignKey("Customer")]
        public virtual int CustomerId { get; set; }
        public virtual Customer Customer { get; set; } //kateri stranki pripada

        #endregion
    }
}
