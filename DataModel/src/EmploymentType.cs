/*
 * Defines the EmploymentType entity, a named period with start and end dates and no links to other
 * entities.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace DataModel
{
    public class EmploymentType
    {
        public virtual int EmploymentTypeId { get; set; }
        [Required]
        public virtual string Name { get; set; }
        [Required]
        public virtual DateTime StartDate { get; set; }
        [Required]
        public virtual DateTime EndDate { get; set; }


    }
}
