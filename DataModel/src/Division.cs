/*
 * Defines the Division entity with collections of projects and user-data records; UserData comes
 * from the Zentevel.DataModel namespace imported above.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Zentevel.DataModel;

namespace DataModel
{
    public class Division
    {
        public virtual int DivisionId { get; set; }
        [Required]
        public virtual string Name { get; set; }
        public virtual string Description { get; set; }
        public virtual ICollection<Project> Project { get; set; }
        public virtual ICollection<UserData> UserData { get; set; }


    }
}
