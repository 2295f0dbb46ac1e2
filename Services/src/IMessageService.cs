using DataModel;
using Zentevel.DependecyInterface;
using Zentevel.Repository;

namespace Services
{
    public interface IMessageService : IRepository<Message>, IDependency
    {
    }
}
