/*
 * Gives repository access to InvoicedItem entities through the injected DbContext and adds nothing
 * else.
 */
using DataModel;
using Zentevel.DependencyInterface;
using Zentevel.Repository;
using System.Data.Entity;

namespace Services
{
    public class InvoicedItemService : Repository<InvoicedItem>, IInvoicedItemService, IDependency
    {
        public InvoicedItemService(DbContext dbContext) : base(dbContext)
        {
        }
    }
}
