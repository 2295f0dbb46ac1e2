/*
 * Read-side view of a term, adding the owning project's id and name and the user it is linked to.
 */
using BakalarkaSql.Resources;
using System.ComponentModel.DataAnnotations;
using System.Web;

namespace BakalarkaSql.Models
{
    public class OtherTermsDetailModel : OtherTermsModel
    {
        [Display(ResourceType = typeof(BakalarkaResource), Name = "OtherTermsModelProjectName")]
        public string ProjectName { get; set; }

        public int ProjectId { get; set; }

        /// <summary>
        /// Nullable because a term need not be tied to a user; UserWorkinOn then has no name to
        /// show.
        /// </summary>
        public int? UserDataId { get; set; }

        [Display(ResourceType = typeof(BakalarkaResource), Name = "OtherTermsModelUserWorkinOn")]
        public string UserWorkinOn { get; set; }

    }
}
