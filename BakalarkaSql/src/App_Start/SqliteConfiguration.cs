using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.Data.SQLite;

namespace BakalarkaSql
{
    /// <summary>
    /// EF6 configuration for the SQLite stand-in (named in Web.config): the netstandard build of
    /// System.Data.SQLite gives EF no provider factory for its connections, so it is answered here.
    /// </summary>
    public class SqliteConfiguration : DbConfiguration
    {
        public SqliteConfiguration()
        {
            SetProviderFactoryResolver(new SqliteProviderFactoryResolver());
        }

        private class SqliteProviderFactoryResolver : IDbProviderFactoryResolver
        {
            public DbProviderFactory ResolveProviderFactory(DbConnection connection)
            {
                return connection is SQLiteConnection ? SQLiteFactory.Instance : DbProviderFactories.GetFactory(connection);
            }
        }
    }
}
