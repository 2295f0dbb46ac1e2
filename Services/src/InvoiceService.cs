/*
 * Repository for Invoice entities over the injected DbContext, used by project deletion to fetch
 * and delete a linked invoice.
 */
using DataModel;
using Zentevel.DependencyInterface;
using Zentevel.Repository;
using System.Data.Entity;

namespace Services
{
    public class InvoiceService : Repository<Invoice>, IInvoiceService, IDependency
    {
        public InvoiceService(DbContext dbContext) : base(dbContext)
        {
        }
    }
}
