/*
 * Read-side finance data: FinanceModel fields plus a project name string whose label comes from
 * the FinanceProjectName resource.
 */
using System.Web;
using BakalarkaSql.Resources;
using System.ComponentModel.DataAnnotations;

namespace BakalarkaSql.Models
{
    public class FinanceDetailModel:FinanceModel
    {
        [Display(ResourceType = typeof(BakalarkaResource), Name = "FinanceProjectName")]
        public string ProjectName { get; set; }
    }
}
