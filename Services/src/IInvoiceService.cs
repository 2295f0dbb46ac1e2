/*
 * Repository contract for Invoice entities, marked IDependency for container registration.
 */
using DataModel;
using Zentevel.DependencyInterface;
using Zentevel.Repository;

namespace Services
{
    public interface IInvoiceService : IRepository<Invoice>, IDependency
    {
    }
}
