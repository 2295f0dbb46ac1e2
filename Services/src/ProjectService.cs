/*
 * Deletes a project by id. It first removes the invoice the project references, when one is set,
 * then deletes the project itself through the inherited repository.
 */
using DataModel;
using Zentevel.DependencyInterface;
using Zentevel.Repository;
using System.Data.Entity;

namespace Services
{
    public class ProjectService : Repository<Project>, IProjectService, IDependency
    {
        #region properties
        protected IInvoiceService InvoiceService { get; private set; }
        protected IFinanceService FinanceService { get; private set; }

        #endregion

        #region public method

        public ProjectService(DbContext dbContext, IInvoiceService invoiceService, IFinanceService financeService) : base(dbContext)
        {
            FinanceService = financeService;
            InvoiceService = invoiceService;
        }
        #endregion

        /// <summary>
        /// Customer deletion calls this once per project. InvoiceId is nullable, so a project
        /// without an invoice goes straight to its own delete.
        /// </summary>
        public void DeleteProject(int id)
        {
            var projectFromDb = base.GetById(id);
            if (projectFromDb.InvoiceId.HasValue)
            {
                var invoice = InvoiceService.GetById(projectFromDb.InvoiceId);
                InvoiceService.Delete(invoice);
            }
            // The project is removed only after its invoice has been handled.
            base.Delete(projectFromDb);
        }
    }
}
