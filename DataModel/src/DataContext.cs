/*
 * Sets up the Entity Framework context, with one set per entity type and a model built from
 * conventions plus two mapping classes. Each new context turns lazy loading off, so related
 * entities arrive only through Include or explicit loads.
 */
using System.Data.Entity;
using Zentevel.DataModel;
using DataModel.Mapping;

namespace DataModel
{
    public class DataContext : DbContext
    {
       
        public DataContext()
        {
            this.Configuration.LazyLoadingEnabled = false;
        }

        /// <summary>
        /// DbContext fills these set properties when it is constructed, so they can be used right
        /// after new DataContext().
        /// </summary>
        public IDbSet<Address> Address { get; set; }
        public IDbSet<Customer> Customer { get; set; }
        public IDbSet<DegreeOfCustomer> DegreeOfCustomer { get; set; }
        public IDbSet<Division> Division { get; set; }
        public IDbSet<Employee> Employee { get; set; }
        public IDbSet<EmploymentType> EmploymentType { get; set; }
        public IDbSet<Finance> Finance { get; set; }
        public IDbSet<Invoice> Invoice { get; set; }
        public IDbSet<InvoicedItem> InvoicedItem { get; set; }
        public IDbSet<ItemCategory> ItemCategory { get; set; }
        public IDbSet<Message> Message { get; set; }
        public IDbSet<OtherActivities> OtherActivities { get; set; }
        public IDbSet<OtherTerms> OtherTerms { get; set; }
        public IDbSet<Project> Project { get; set; }
        public IDbSet<UserData> UserData { get; set; }


        /// <summary>
        /// Runs when the model for this context type is first built, and that model is then cached
        /// for later contexts.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            modelBuilder.Configurations.Add(new UserDataMap());
            modelBuilder.Configurations.Add(new EmployeeDataMap());

            // Table names then match class names as written, so Customer maps to table Customer
            // rather than Customers.
            modelBuilder.Conventions.Remove<System.Data.Entity.ModelConfiguration.Conventions.PluralizingTableNameConvention>();
        }
    }
}
