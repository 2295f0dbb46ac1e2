namespace DataModel.Migrations
{
    using System.Data.Entity;
    using System.Data.Entity.Migrations;

    internal sealed class Configuration : DbMigrationsConfiguration<DataContext>
    {
        public Configuration()
        {
            // Schema changes happen only through explicit migrations; a model change without one
            // fails at runtime instead of altering tables.
            AutomaticMigrationsEnabled = false;
        }

        protected override void Seed(DataContext context)
        {
            // This method will be called after migrating to the latest version.
        }
    }
}
