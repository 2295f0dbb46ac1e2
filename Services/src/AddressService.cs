/*
 * Gives repository access to Address entities through the injected DbContext, adding nothing
 * beyond the base constructor.
 */
using DataModel;
using Zentevel.DependencyInterface;
using Zentevel.Repository;
using System.Data.Entity;

namespace Services
{
    public class AddressService : Repository<Address>, IAddressService, IDependency
    {
        public AddressService(DbContext dbContext) : base(dbContext)
        {
        }
    }
}
