/*
 * Extends the employee form data with the customer's name for display, and adds no validation
 * rule.
 */
namespace BakalarkaSql.Models
{
    using System.ComponentModel.DataAnnotations;
    using Resources;

    public class EmployeeDetailModel:EmployeeModel
    {
        [Display(ResourceType = typeof(BakalarkaResource), Name = "EmployeeDetailModelCustomerName")]
        public string CustomerName { get; set; }
    }
}
