/*
 * Deletes a customer together with its projects and employees. Each project goes through the
 * project service so its own cleanup runs, then the customer row is removed through the inherited
 * repository.
 */
using DataModel;
using Zentevel.DependencyInterface;
using Zentevel.Repository;
using System.Data.Entity;
using System.Linq;

namespace Services
{
    public class CustomerService : Repository<Customer>, ICustomerService, IDependency
    {
        #region properties
        protected IProjectService ProjectService { get; private set; }
        public IEmployeeService EmployeeService { get; private set; }

        #endregion

        #region public method

        public CustomerService(DbContext dbContext, IProjectService projectService, IEmployeeService employeeService) : base(dbContext)
        {
            EmployeeService = employeeService;
            ProjectService = projectService;
        }
        #endregion

        /// <summary>
        /// Looks up the stored customer by the given entity's CustomerId and eager-loads its
        /// projects and employees. It throws when no stored row matches.
        /// </summary>
        public void DeleteCustomer(Customer customer)
        {
            var customerFromDb = base.GetQueryable().Include(c => c.Projects).Include(c => c.Employee).SingleOrDefault(c => c.CustomerId == customer.CustomerId);
            if(customerFromDb == null)
            {
                throw new System.NullReferenceException("Zákazník nenalezen");
            }
            // Copying to a list keeps the loop off the navigation collection while the deletes
            // run.
            var projects = customerFromDb.Projects.ToList();
            foreach (var project in projects)
            {
                ProjectService.DeleteProject(project.ProjectId);
            }

            var employees = customerFromDb.Employee.ToList();
            foreach (var employ in employees)
            {
                EmployeeService.Delete(employ);
            }

            // Projects and employees are already deleted before the parent row is.
            base.Delete(customerFromDb);
        }
    }
}
