using DataModel;
using Zentevel.DependecyInterface;
using Zentevel.Repository;

namespace Services
{
    public interface IInvoicedItemService : IRepository<InvoicedItem>, IDependency
    {
    }
}
