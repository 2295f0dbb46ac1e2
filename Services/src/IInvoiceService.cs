using DataModel;
using Zentevel.DependecyInterface;
using Zentevel.Repository;

namespace Services
{
    public interface IInvoiceService : IRepository<Invoice>, IDependency
    {
    }
}
