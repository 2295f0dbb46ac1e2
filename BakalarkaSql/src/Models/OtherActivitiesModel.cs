/*
 * Activity record with a hidden id, a required name, an optional description, a done flag and an
 * integer estimate. Create, detail and add-to-user models extend it.
 */
using System.Web;
using BakalarkaSql.Resources;
using System.ComponentModel.DataAnnotations;

namespace BakalarkaSql.Models
{
    public class OtherActivitiesModel
    {
        [ScaffoldColumn(false)]
        public int OtherActivitiesId { get; set; }

        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
            ErrorMessageResourceName = "OtherActivitiesNameRequiredErrorMessage")]
        [Display(ResourceType = typeof(BakalarkaResource), Name = "OtherActivitiesName")]
        public string Name { get; set; }

        /// <summary>
        /// Optional text with no length limit.
        /// </summary>
        [Display(ResourceType = typeof(BakalarkaResource), Name = "OtherActivitiesDescription")]
        public string Description { get; set; }

        /// <summary>
        /// Required accepts false for Done, and zero or negative values for Estimate, because only
        /// null and blank strings fail it.
        /// </summary>
        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
            ErrorMessageResourceName = "OtherActivitiesDoneRequiredErrorMessage")]
        [Display(ResourceType = typeof(BakalarkaResource), Name = "OtherActivitiesDone")]
        public bool Done { get; set; }

        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
            ErrorMessageResourceName = "OtherActivitiesEstimateRequiredErrorMessage")]
        [Display(ResourceType = typeof(BakalarkaResource), Name = "OtherActivitiesEstimate")]
        public int Estimate { get; set; }
    }
}
