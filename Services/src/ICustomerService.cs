/*
 * Adds deletion by Customer object to the generic Customer repository contract.
 */
using DataModel;
using Zentevel.DependencyInterface;
using Zentevel.Repository;

namespace Services
{
    public interface ICustomerService : IRepository<Customer>, IDependency
    {
        void DeleteCustomer(Customer customer);
    }
}
