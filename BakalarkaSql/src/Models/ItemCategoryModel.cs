/*
 * Item category with a hidden id, a required name, an optional description and a usage count.
 */
using System.Web;
using BakalarkaSql.Resources;
using System.ComponentModel.DataAnnotations;

namespace BakalarkaSql.Models
{
    public class ItemCategoryModel
    {
        [ScaffoldColumn(false)]
        public int ItemCategoryId { get; set; }

        [Display(ResourceType = typeof(BakalarkaResource), Name = "ItemCategoryName")]
        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
            ErrorMessageResourceName = "ItemCategoryNameRequiredErrorMessage")]
        public string Name { get; set; }

        [Display(ResourceType = typeof(BakalarkaResource), Name = "ItemCategoryDescription")]
        public string Description { get; set; }

        /// <summary>
        /// Hidden from templated helpers like ItemCategoryId, so generated forms neither show nor
        /// edit it. It has no rule.
        /// </summary>
        [ScaffoldColumn(false)]
        public int UsageCount { get; set; }
    }
}
