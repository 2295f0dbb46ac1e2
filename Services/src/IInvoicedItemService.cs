/*
 * Repository contract for InvoicedItem entities, marked IDependency for container registration.
 */
using DataModel;
using Zentevel.DependencyInterface;
using Zentevel.Repository;

namespace Services
{
    public interface IInvoicedItemService : IRepository<InvoicedItem>, IDependency
    {
    }
}
