/*
 * Serves the web pages for managing projects: a sortable, filterable list, a read-only detail page
 * with the project's finance entries, and create, edit and delete actions. Reads go through the
 * project service's queryable and are projected into view models inside the query. Writes create
 * or load an entity through the project service, and the change is stored only when the unit of
 * work saves, which each write action calls right after its change. The create and edit forms
 * rebuild the customer drop-down list on every render, including after a failed post, because the
 * list is not posted back with the form.
 */
using AutoMapper;
using BakalarkaSql.Filters;
using BakalarkaSql.Models;
using DataModel;
using System.Data.Entity;
using System.Web.Mvc;
using Services;
using System;
using System.Globalization;
using System.Linq;
using Zentevel.Repository;


namespace BakalarkaSql.Controllers
{
    /// <summary>
    /// The role check applies to every action in the class, so only users in the Manager role reach
    /// any of them.
    /// </summary>
    [UserRoleName]
    [Authorize(Roles = "Manager")]
    public class ProjectController : Controller
    {
        /// <summary>
        /// The services arrive through the constructor and are kept in properties whose setters are
        /// private, so they are set only here.
        /// </summary>
        public ProjectController(IProjectService projectService, IUnitOfWork unitOfWork, ICustomerService customerService, IFinanceService financeService, IInvoiceService invoiceService)
        {
            ProjectService = projectService;
            UnitOfWork = unitOfWork;
            CustomerService = customerService;
            FinanceService = financeService;
            InvoiceService = invoiceService;
        }

        protected IProjectService ProjectService { get; private set; }
        protected IUnitOfWork UnitOfWork { get; private set; }
        protected ICustomerService CustomerService { get; private set; }
        protected IFinanceService FinanceService { get; private set; }
        protected IInvoiceService InvoiceService { get; private set; }

        public ActionResult Index(string sort, string filterName, string filterNumber)
        {
            // The query is built lazily here; sorting and filtering below add to it, and it runs
            // only at the ToList call.
            var model = ProjectService.GetQueryable().Select(p => new ProjectModel()
            {
                Name = p.Name,
                Description = p.Description,
                CreationDate = p.CreationDate,
                ProjectNumber = p.ProjectNumber,
                Task = p.Task,
                EndDate = p.EndDate,
                ProjectId = p.ProjectId
            });

            // Null filters become empty strings, so the view always gets a string back in ViewData
            // and the IsNullOrEmpty checks below skip both cases alike.
            if (filterName == null)
            {
                filterName = string.Empty;
            }

            if (filterNumber == null)
            {
                filterNumber = string.Empty;
            }


            // A sort key that is null or matches no case adds no ordering, so the rows come in
            // whatever order the data source returns.
            switch (sort)
            {
                case "name":
                    model = model.OrderBy(p => p.Name);
                    break;
                case "nameDesc":
                    model = model.OrderByDescending(p => p.Name);
                    break;
                case "number":
                    model = model.OrderBy(p => p.ProjectNumber);
                    break;
                case "numberDesc":
                    model = model.OrderByDescending(p => p.ProjectNumber);
                    break;
                case "startDate":
                    model = model.OrderBy(p => p.CreationDate);
                    break;
                case "startDateDesc":
                    model = model.OrderByDescending(p => p.CreationDate);
                    break;
                case "endDate":
                    model = model.OrderBy(p => p.EndDate);
                    break;
                case "endDateDesc":
                    model = model.OrderByDescending(p => p.EndDate);
                    break;
            }

            // Filters need an exact match rather than a partial one: for example, sort "nameDesc"
            // with filterName "Alpha" returns only projects named exactly "Alpha", ordered by name
            // descending.
            if (!string.IsNullOrEmpty(filterName))
            {
                model = model.Where(n => n.Name == filterName);
            }
            if (!string.IsNullOrEmpty(filterNumber))
            {
                model = model.Where(n => n.ProjectNumber == filterNumber);
            }

            // The current sort and filter values are sent back so the view can keep them in its
            // links and inputs.
            ViewData.Add("sort", sort);
            ViewData.Add("filterName", filterName);
            ViewData.Add("filterNumber", filterNumber);

            return View(model.ToList());
        }
        public ActionResult Detail(int id)
        {
            // The customer name and the finance list are read through navigation properties inside
            // the projection, so they are filled in the same query. SingleOrDefault gives null
            // when no project has this id, and that null is passed to the view as is.
            var model = ProjectService.GetQueryable().Where(p => p.ProjectId == id)
                .Select(p => new ProjectDetailModel()
                {
                    Name = p.Name,
                    Description = p.Description,
                    CreationDate = p.CreationDate,
                    ProjectNumber = p.ProjectNumber,
                    Task = p.Task,
                    EndDate = p.EndDate,
                    BusinessMethods = p.BusinessMethods,
                    DateOfAddressing = p.DateOfAddressing,
                    DateOfCustomerReplies = p.DateOfCustomerReplies,
                    DateOfSubmission = p.DateOfSubmission,
                    DealerNote = p.DealerNote,
                    RatingPersonResponsible = p.RatingPersonResponsible,
                    RatingPersonSupervising = p.RatingPersonSupervising,
                    CustomerFeedback = p.CustomerFeedback,
                    CustomerName = p.Customer.Name,
                    CustomerId = p.CustomerId,
                    ProjectId = p.ProjectId,
                    Finances = p.Finances.Select(f => new FinanceDetailModel()
                    {
                        Name = f.Name,
                        Date = f.Date,
                        Income = f.Income,
                        AmountSum = f.AmountSum
                    })

                }).OrderBy(p => p.CreationDate).SingleOrDefault();

            return View(model);
        }

        #region Create
        [HttpGet]
        public ActionResult CreateProject()
        {
            var model = new ProjectModel();

            // ToList loads the customers before the Select because culture-aware ToString is done
            // in memory, not in the query. Each item's value is the customer id as an invariant
            // string, so the posted value binds back to the integer CustomerId.
            model.CustomerList = CustomerService.GetQueryable().ToList()
                .Select(d => new SelectListItem
                {
                    Text = d.Name,
                    Value = d.CustomerId.ToString(CultureInfo.InvariantCulture)
                });
            // All five date fields start at the same fixed value parsed here, so the form opens
            // with that date already filled in.
            DateTime date;
            DateTime.TryParse("01.01.1900", out date);
            model.CreationDate = date;
            model.EndDate = date;
            model.DateOfAddressing = date;
            model.DateOfCustomerReplies = date;
            model.DateOfSubmission = date;
            return View(model);
        }

        [HttpPost]
        public ActionResult CreateProject(ProjectModel model)
        {
            // A CustomerId of zero means no customer was chosen, since that is the integer's
            // default value; the error is tied to the CustomerId field so the view can show it
            // there.
            if (model.CustomerId == 0)
            {
                ModelState.AddModelError("CustomerId", "Zadejte zákazníka");
            }
            if (ModelState.IsValid)
            {
                var projectItem = ProjectService.Create();

                // AutoMapper copies the properties with matching names from the form model onto
                // the new entity.
                Mapper.DynamicMap(model, projectItem);

                // Insert only queues the entity; the Save call that follows is what writes it.
                ProjectService.Insert(projectItem);
                UnitOfWork.Save();
                return RedirectToAction("Index");

            }
            // When validation fails, the customer list must be rebuilt because it is not part of
            // the posted data.
            model.CustomerList = CustomerService.GetQueryable().ToList()
                .Select(d => new SelectListItem
                {
                    Text = d.Name,
                    Value = d.CustomerId.ToString(CultureInfo.InvariantCulture)
                });
            return View(model);
        }
        #endregion
        #region Edit
        [HttpGet]
        public ActionResult Edit(int id)
        {
            var model = ProjectService.GetQueryable().Where(p => p.ProjectId == id)
                .Select(p => new ProjectModel()
                {
                    Name = p.Name,
                    Description = p.Description,
                    CreationDate = p.CreationDate,
                    ProjectNumber = p.ProjectNumber,
                    Task = p.Task,
                    EndDate = p.EndDate,
                    BusinessMethods = p.BusinessMethods,
                    DateOfAddressing = p.DateOfAddressing,
                    DateOfCustomerReplies = p.DateOfCustomerReplies,
                    DateOfSubmission = p.DateOfSubmission,
                    DealerNote = p.DealerNote,
                    RatingPersonResponsible = p.RatingPersonResponsible,
                    RatingPersonSupervising = p.RatingPersonSupervising,
                    CustomerFeedback = p.CustomerFeedback,
                    CustomerId = p.CustomerId,
                    ProjectId = p.ProjectId

                }).OrderBy(p => p.CreationDate).SingleOrDefault();

            // A missing project throws here, unlike the POST action, which returns a 404 result
            // instead.
            if (model == null)
            {
                throw new NullReferenceException("Projekt nenalezen!");
            }

            model.CustomerList = CustomerService.GetQueryable().ToList()
                .Select(d => new SelectListItem
                {
                    Text = d.Name,
                    Value = d.CustomerId.ToString(CultureInfo.InvariantCulture)
                });

            return View(model);
        }

        [HttpPost]
        public ActionResult Edit(ProjectModel model, int id)
        {
            if (model.CustomerId == 0)
            {
                ModelState.AddModelError("CustomerId", "Zadejte zákazníka");
            }
            if (ModelState.IsValid)
            {
                // The entity is loaded only after validation passes, so an invalid post makes no
                // lookup.
                var projectItem = ProjectService.GetById(id);
                if (projectItem == null)
                    return HttpNotFound();

                // Fields are copied one by one, and ProjectId is not among them; the target row is
                // always the one for the route id.
                projectItem.Name = model.Name;
                projectItem.Description = model.Description;
                projectItem.CreationDate = model.CreationDate;
                projectItem.ProjectNumber = model.ProjectNumber;
                projectItem.Task = model.Task;
                projectItem.EndDate = model.EndDate;
                projectItem.BusinessMethods = model.BusinessMethods;
                projectItem.DateOfAddressing = model.DateOfAddressing;
                projectItem.DateOfCustomerReplies = model.DateOfCustomerReplies;
                projectItem.DateOfSubmission = model.DateOfSubmission;
                projectItem.DealerNote = model.DealerNote;
                projectItem.RatingPersonResponsible = model.RatingPersonResponsible;
                projectItem.RatingPersonSupervising = model.RatingPersonSupervising;
                projectItem.CustomerFeedback = model.CustomerFeedback;
                projectItem.CustomerId = model.CustomerId;

                ProjectService.Update(projectItem);
                UnitOfWork.Save();

                return RedirectToAction("Index");

            }
            model.CustomerList = CustomerService.GetQueryable().ToList()
                .Select(d => new SelectListItem
                {
                    Text = d.Name,
                    Value = d.CustomerId.ToString(CultureInfo.InvariantCulture)
                });
            // The route id is put back on the model so that the form shown again still posts to
            // the same project.
            model.ProjectId = id;
            return View(model);
        }
        #endregion

        [HttpPost]
        public ActionResult Delete(int id)
        {
            // The lookup throws when no project matches, so the delete call is reached only for a
            // project that exists.
            var project = ProjectService.GetQueryable().Include(p => p.Invoice).SingleOrDefault(p => p.ProjectId == id);
            if (project == null)
            {
                throw new NullReferenceException("Projekt nenalezen!");
            }
            // DeleteProject takes the id, and the removal is stored only by the Save that follows.
            ProjectService.DeleteProject(project.ProjectId);
            UnitOfWork.Save();
            // A JSON result is returned instead of a redirect, so this action expects a script
            // caller that reads the JsonResultModel flag.
            return Json(new JsonResultModel<bool>(true));
        }

    }
}
