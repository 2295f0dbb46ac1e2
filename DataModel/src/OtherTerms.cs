namespace DataModel
{
    // RAZLIČNI ROKI: Vnos različnih rokov, ki niso važna za projekt, vendar se morajo v določenem roku opraviti. 

    using System;
    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using Zentevel.DataModel;

    public class OtherTerms
    {
        public virtual int OtherTermsId { get; set; }

        [Required]
        public virtual string Name { get; set; } //ime dejavnosti
        public virtual string Description { get; set; } //opis dejavnosti
        /// <summary>
        /// DateTime is a value type, so Required never rejects it; an unset value stays
        /// DateTime.MinValue.
        /// </summary>
        [Required]
        public virtual DateTime Date { get; set; } //kateri dan je datum roka
      
        /// <summary>
        /// Each deadline must point at an existing project; the key cannot be null.
        /// </summary>
        [ForeignKey("Project")]
        public virtual int ProjectId { get; set; }
        public virtual Project Project { get; set; }  //v katerem projetku sklop pripada

        /// <summary>
        /// Nullable, so a deadline may exist without the user who added it.
        /// </summary>
        [ForeignKey("UserData")]
        public virtual int? UserDataId { get; set; }
        public virtual UserData UserData { get; set; } //kateri uporabnik je dodal rok
    }
}
