/*
 * Holds four nullable integers, one per project field; each stays null unless set.
 */
namespace BakalarkaSql.Models
{
    public class ProjectSortModel
    {
        public int? Name { get; set; }
        public int? CreateDate { get; set; }
        public int? EndDate { get; set; }
        public int? ProjectNumber { get; set; }
    }
}
