namespace Zentevel.DataModel
{
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;

    public class UserData
    {
        [Required]
        [MaxLength(256)]
        public virtual string UserName { get; set; }

        /// <summary>
        /// MaxLength 256 bounds the column; longer values fail validation on save.
        /// </summary>
        [Required]
        [MaxLength(256)]
        public virtual string UserId { get; set; }

        [Required]
        public virtual string Email { get; set; } //E-Mail user naslov

        [Required]
        public virtual string FirstName { get; set; } //user ime

        [Required]
        public virtual string LastName { get; set; } //user priimek

        [Required]
        public virtual string PhoneNumber { get; set; } //user stevilka telefona

        public virtual string Description { get; set; }
        
        /// <summary>
        /// Key found by the ClassName plus Id convention, so renaming it changes the key mapping.
        /// </summary>
        public virtual int UserDataId { get; set; }
        public virtual ICollection<global::DataModel.OtherActivities> OtherActivities { get; set; } //ime razlicnih aktivacij
        /// <summary>
        /// Two collections of Message point to this type, so Entity Framework may need explicit
        /// mapping to tell sender from receiver.
        /// </summary>
        public virtual ICollection<global::DataModel.Message> SendMessages { get; set; } //Send msg
        public virtual ICollection<global::DataModel.Message> Message { get; set; } //get Msg
        public virtual ICollection<global::DataModel.OtherTerms> OtherTerms { get; set; } //ime razlicnih rokov

        [ForeignKey("Division")]
        public virtual int? DivisionId { get; set; }
        public virtual global::DataModel.Division Division { get; set; } //podrejen objekt tipa Division, ki se mu pripeljejo lastnosti
    }
}
