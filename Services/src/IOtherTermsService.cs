using DataModel;
using Zentevel.DependecyInterface;
using Zentevel.Repository;

namespace Services
{
    public interface IOtherTermsService : IRepository<OtherTerms>, IDependency
    {
    }
}
