/*
 * Gives repository access to Message entities through the injected DbContext and adds nothing
 * else.
 */
using DataModel;
using Zentevel.DependencyInterface;
using Zentevel.Repository;
using System.Data.Entity;

namespace Services
{
    public class MessageService : Repository<Message>, IMessageService, IDependency
    {
        public MessageService(DbContext dbContext) : base(dbContext)
        {
        }
    }
}
