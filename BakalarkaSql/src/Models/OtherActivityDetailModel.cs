/*
 * Activity view data that adds the project name and id, the user's id and the UserWorkinOn text.
 */
using System.Web;
using BakalarkaSql.Resources;
using System.ComponentModel.DataAnnotations;

namespace BakalarkaSql.Models
{
    public class OtherActivityDetailModel : OtherActivitiesModel
    {
        [Display(ResourceType = typeof(BakalarkaResource), Name = "OtherTermsModelProjectName")]
        public string ProjectName { get; set; }

        public int ProjectId { get; set; }

        /// <summary>
        /// Nullable, so it can hold no user at all. ProjectId, by contrast, is a plain int with no
        /// rule.
        /// </summary>
        public int? UserDataId { get; set; }

        [Display(ResourceType = typeof(BakalarkaResource), Name = "OtherTermsModelUserWorkinOn")]
        public string UserWorkinOn { get; set; }
    }
}
