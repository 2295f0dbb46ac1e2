namespace DataModel
{
    // RAZLIČNE DEJAVNOSTI: Vnos različnih dejavnosti, ki niso važna za projekt, vendar so potrebne v splošnem pogledu za vse projekte, ki izhajajo
    // iz podjetja. 
    // Nekatere dejavnosti so vsakodnevno potrebne za običajno izvotitev projekta. 

    using System.ComponentModel.DataAnnotations;
    using System.ComponentModel.DataAnnotations.Schema;
    using Zentevel.DataModel;

    public class OtherActivities
    {
        public virtual int OtherActivitiesId { get; set; }

        [Required]
        public virtual string Name { get; set; } //ime dejavnosti
        public virtual string Description { get; set; } //opis dejavnosti
        [Required]
        public virtual bool Done { get; set; } //ali je dejavnost že narejena
        /// <summary>
        /// Required has no effect on non-nullable value types like int; zero still passes
        /// validation.
        /// </summary>
        [Required]
        public virtual int Estimate { get; set; } //koliko časa bi naj trajala dejavnost
        
        /// <summary>
        /// Non-nullable key makes every activity belong to exactly one project; a zero or unknown
        /// id fails on save.
        /// </summary>
        [ForeignKey("Project")]
        public virtual int ProjectId { get; set; }
        public virtual Project Project { get; set; }  //v katerem projetku sklop pripada

        /// <summary>
        /// Nullable key makes the link to the adding user optional, so an activity can exist
        /// without a user.
        /// </summary>
        [ForeignKey("UserData")]
        public virtual int? UserDataId { get; set; }
        public virtual UserData UserData { get; set; } //kateri uporabnik je dodal dejavnost

    }
}
