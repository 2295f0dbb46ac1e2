/*
 * Lets users in the Manager role list, view, create, edit and delete invoices, where each invoice
 * is linked to a project through the project's InvoiceId. Each action reads through the injected
 * invoice and project services, maps entities to view models, and writes only through tracked
 * entities followed by one UnitOfWork.Save call. The create and edit forms offer only projects
 * with no invoice yet, plus the project already attached when editing. Delete is POST-only and
 * answers with JSON instead of a view.
 */
using System;
using System.Data.Entity;
using System.Globalization;
using System.Linq;
using System.Web.Mvc;
using AutoMapper;
using BakalarkaSql.Filters;
using BakalarkaSql.Models;
using DataModel;
using Zentevel.Repository;
using Services;

namespace BakalarkaSql.Controllers
{
    [UserRoleName]
    [Authorize(Roles = "Manager")]
    public class InvoiceController : Controller
    {
        #region Private fields
        private IInvoiceService _invoiceService;
        private IUnitOfWork _unitOfWork;
        private IProjectService _projectService;
        #endregion

        #region Constructors
        /// <summary>
        /// The three dependencies are stored once here; the properties' private setters keep them
        /// from being replaced later.
        /// </summary>
        public InvoiceController(IInvoiceService invoiceService, IUnitOfWork unitOfWork, IProjectService projectService)
        {
            ProjectService = projectService;
            UnitOfWork = unitOfWork;
            InvoiceService = invoiceService;
            
        }
        #endregion

        #region Properties
        protected IInvoiceService InvoiceService
        {
            get { return _invoiceService; }
            private set { _invoiceService = value; }
        }

        protected IUnitOfWork UnitOfWork
        {
            get { return _unitOfWork; }
            private set { _unitOfWork = value; }
        }

        protected IProjectService ProjectService
        {
            get { return _projectService; }
            private set { _projectService = value; }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Shows list of invoices
        /// </summary>
        /// <param name="sort">Column for ordering</param>
        /// <returns></returns>
        public ActionResult Index(string sort, string filterName)
        {
            var invoices = InvoiceService.GetQueryable().Select(i => new InvoiceDetailModel()
            {
                Name = i.Name,
                DateOfIssue = i.DateOfIssue,
                DueDate = i.DueDate,
                InvoiceId = i.InvoiceId,
                Paid = i.Paid,
                PaymentMethod = i.PaymentMethod,
                ProjectName = i.Projects.FirstOrDefault().Name
            });

            // A missing filter becomes an empty string, so ViewData below always holds a string
            // and the filter step is skipped.
            if (filterName == null)
            {
                filterName = string.Empty;
            }

            // An unknown or null sort value leaves the query unordered, so rows come back in
            // whatever order the database returns them.
            switch (sort)
            {
                case "name":
                    invoices = invoices.OrderBy(p => p.Name);
                    break;
                case "nameDesc":
                    invoices = invoices.OrderByDescending(p => p.Name);
                    break;
                case "dateOfIssue":
                    invoices = invoices.OrderBy(p => p.DateOfIssue);
                    break;
                case "dateOfIssueDesc":
                    invoices = invoices.OrderByDescending(p => p.DateOfIssue);
                    break;

                case "dueDate":
                    invoices = invoices.OrderBy(p => p.DueDate);
                    break;
                case "dueDateDesc":
                    invoices = invoices.OrderByDescending(p => p.DueDate);
                    break;                
            }

            // The filter is an exact, whole-name match, not a substring search; filtering after
            // ordering keeps the chosen order.
            if (!string.IsNullOrEmpty(filterName))
            {
                invoices = invoices.Where(n => n.Name == filterName);
            }

            ViewData.Add("sort", sort);
            ViewData.Add("filterName", filterName);
            return View(invoices.ToList());
        }

        /// <summary>
        /// Shows details of invoice
        /// </summary>
        /// <param name="id">Id of invoice</param>
        /// <returns></returns>
        public ActionResult Details(int id)
        {
            // AsEnumerable moves the projection into memory after the Where runs in SQL, so the
            // nested Select over the included items is built on loaded objects. An unknown id
            // gives null, which is passed to the view unchanged.
            var invoice = InvoiceService.GetQueryable().Include(i => i.Projects).Include(i => i.InvoicedItem).Where(i => i.InvoiceId == id).AsEnumerable().Select(i => new InvoiceDetailModel()
            {
                Name = i.Name,
                DateOfIssue = i.DateOfIssue,
                DueDate = i.DueDate,
                InvoiceId = i.InvoiceId,
                Paid = i.Paid,
                PaymentMethod = i.PaymentMethod,
                ProjectName = i.Projects.FirstOrDefault().Name,
                InvoiceItems = i.InvoicedItem.Select(a => new InvoicedItemModel()
                {
                    Name = a.Name,
                    Count = a.Count,
                    Prize = a.Prize
                })
            }).SingleOrDefault();

            return View(invoice);
        }

        /// <summary>
        /// Returns creating form
        /// </summary>
        /// <returns></returns>
        public ActionResult Create()
        {
            InvoiceCreateModel model = new InvoiceCreateModel();
            // Only projects with no invoice yet are offered; ToList runs the query first so the
            // culture-specific ToString happens in memory.
            model.ProjectList = ProjectService.GetQueryable().Where(p => p.InvoiceId == null).ToList().Select(d => new SelectListItem
            {
                Text = d.Name,
                Value = d.ProjectId.ToString(CultureInfo.InvariantCulture)
            });
            DateTime date;
            // TryParse uses the current culture; if the string does not parse, date keeps
            // DateTime's default value, and both form dates start from it.
            DateTime.TryParse("01.01.1900", out date);
            model.DateOfIssue = date;
            model.DueDate = date;
            return View(model);
        }

        /// <summary>
        /// Creates new invoice
        /// </summary>
        /// <param name="model">InvoiceCreateModel</param>
        /// <returns></returns>
        [HttpPost]
        public ActionResult Create(InvoiceCreateModel model)
        {
            // A ProjectId of 0 means no project was chosen, so the error is registered under the
            // ProjectId key to show beside that field.
            if (model.ProjectId == 0)
            {
                ModelState.AddModelError("ProjectId", "Zadejte projekt");
            }

            if (ModelState.IsValid)
            {

                Invoice invoice = InvoiceService.Create();
                // The new invoice receives the matching properties of the posted model before it
                // is linked to a project.
                Mapper.DynamicMap<InvoiceCreateModel, Invoice>(model, invoice);

                var project = ProjectService.GetQueryable().Include(f => f.Invoice).SingleOrDefault(f => f.ProjectId == model.ProjectId);

                if (project == null)
                {
                    throw new NullReferenceException("Projekt nenalezen");
                }

                // The link is made from the project side; saving once commits both the new invoice
                // and the project's reference to it.
                project.Invoice = invoice;
                ProjectService.Update(project);

                UnitOfWork.Save();
                return RedirectToAction("Index");
            }

            // The dropdown items are not posted back, so the list is rebuilt before the form is
            // shown again with its validation errors.
            model.ProjectList = ProjectService.GetQueryable().Where(p => p.InvoiceId == null).ToList().Select(d => new SelectListItem
            {
                Text = d.Name,
                Value = d.ProjectId.ToString(CultureInfo.InvariantCulture)
            });

            return View(model);

        }

        /// <summary>
        /// Gets invoice by id and returns edit form
        /// </summary>
        /// <param name="id">Invoice id</param>
        /// <returns></returns>
        public ActionResult Edit(int id)
        {
            // The projection runs in SQL and takes the id of the first linked project as the
            // current selection.
            var invoice = InvoiceService.GetQueryable().Where(f => f.InvoiceId == id).Select(i => new InvoiceCreateModel()
            {
                Name = i.Name,
                DateOfIssue = i.DateOfIssue,
                DueDate = i.DueDate,
                InvoiceId = i.InvoiceId,
                Paid = i.Paid,
                PaymentMethod = i.PaymentMethod,
                ProjectId = i.Projects.FirstOrDefault().ProjectId
            }).SingleOrDefault();

            if (invoice == null)
            {
                throw new NullReferenceException("Faktura nenalezena!");
            }

            // Besides unassigned projects, the list includes the project already tied to this
            // invoice and marks it selected, so the current choice stays available. For example,
            // with invoice 5 on project 3, project 3 is listed even though its InvoiceId is not
            // null.
            invoice.ProjectList = ProjectService.GetQueryable().Where(p => p.InvoiceId == null || p.InvoiceId == invoice.InvoiceId).ToList().Select(d => new SelectListItem
            {
                Text = d.Name,
                Value = d.ProjectId.ToString(CultureInfo.InvariantCulture),
                Selected = d.ProjectId == invoice.ProjectId
            });          

            return View(invoice);
        }

        /// <summary>
        /// Edits invoice
        /// </summary>
        /// <param name="id">Invoice id</param>
        /// <param name="model">InvoiceCreateModel</param>
        /// <returns></returns>
        [HttpPost]
        public ActionResult Edit(int id, InvoiceCreateModel model)
        {
            if (model.ProjectId == 0)
            {
                ModelState.AddModelError("ProjectId", "Zadejte projekt");
            }

            if (ModelState.IsValid)
            {

                // Projects are included so the current link can be compared and replaced in
                // memory.
                var invoice = InvoiceService.GetQueryable().Include(i => i.Projects).SingleOrDefault(c => c.InvoiceId == id);

                if (invoice == null)
                {
                    throw new NullReferenceException("Faktura nenalezena!");
                }

                // Fields are copied one by one, so InvoiceId and the project links are never
                // overwritten from the posted model.
                invoice.Name = model.Name;
                invoice.DateOfIssue = model.DateOfIssue;
                invoice.DueDate = model.DueDate;
                invoice.Paid = model.Paid;
                invoice.PaymentMethod = model.PaymentMethod;

                // The project link is rebuilt only when the posted project differs from the
                // current one. Clearing the collection before adding the new project keeps one
                // project per invoice.
                if (invoice.Projects.FirstOrDefault().ProjectId != model.ProjectId)
                {
                    Project p = ProjectService.GetById(model.ProjectId);
                    invoice.Projects.Clear();
                    invoice.Projects.Add(p);
                }

                InvoiceService.Update(invoice);
                UnitOfWork.Save();
                return RedirectToAction("Index");
            }


            // The route id is copied into the model so the rebuilt list again includes the project
            // attached to this invoice.
            model.InvoiceId = id;
            model.ProjectList = ProjectService.GetQueryable().Where(p => p.InvoiceId == null || p.InvoiceId == model.InvoiceId).ToList().Select(d => new SelectListItem
            {
                Text = d.Name,
                Value = d.ProjectId.ToString(CultureInfo.InvariantCulture),
                Selected = d.ProjectId == model.ProjectId
            });

            return View(model);
        }

        /// <summary>
        /// Gets invoice by id and deletes it
        /// </summary>
        /// <param name="id">Invoice id</param>
        /// <returns></returns>
        [HttpPost]
        public ActionResult Delete(int id)
        {
            var invoice = InvoiceService.GetQueryable().Include(f => f.Projects).SingleOrDefault(f => f.InvoiceId == id);
            if (invoice == null)
            {
                throw new NullReferenceException("Faktura nenalezeny");
            }


            // The project is detached by clearing its InvoiceId before the invoice is removed, so
            // the project row stays and can be invoiced again.
            Project p = invoice.Projects.FirstOrDefault();
            if (p != null) p.InvoiceId = null;
            InvoiceService.Delete(invoice);
            UnitOfWork.Save();

            // A JSON result wrapping true is returned instead of a redirect, because this action
            // answers a script request rather than a page load.
            return Json(new JsonResultModel<bool>(true));
        }




        #endregion
    }
}
