/*
 * Gives repository access to OtherTerms entities through the injected DbContext and adds nothing
 * else.
 */
using DataModel;
using Zentevel.DependencyInterface;
using Zentevel.Repository;
using System.Data.Entity;

namespace Services
{
    public class OtherTermsService : Repository<OtherTerms>, IOtherTermsService, IDependency
    {
        public OtherTermsService(DbContext dbContext) : base(dbContext)
        {
        }
    }
}
