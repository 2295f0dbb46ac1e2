/*
 * Minimal item with a hidden id and a required name whose label and error text come from
 * BakalarkaResource. Empty or whitespace-only names fail validation.
 */
using System.Web;
using BakalarkaSql.Resources;
using System.ComponentModel.DataAnnotations;

namespace BakalarkaSql.Models
{
    public class ItemModel
    {
        [ScaffoldColumn(false)]
        public int ItemId { get; set; }

        [Display(ResourceType = typeof(BakalarkaResource), Name = "ItemName")]
        [Required(ErrorMessageResourceType = typeof(BakalarkaResource),
            ErrorMessageResourceName = "ItemNameRequiredErrorMessage")]
        public string Name { get; set; }
    }
}
