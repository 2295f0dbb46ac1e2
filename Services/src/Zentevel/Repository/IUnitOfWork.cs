namespace Zentevel.Repository
{
    /// <summary>
    /// Writes the changes of every repository of the request at once.
    /// </summary>
    public interface IUnitOfWork
    {
        void Save();
    }
}
