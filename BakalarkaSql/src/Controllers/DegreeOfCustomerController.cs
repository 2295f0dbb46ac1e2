/*
 * Manager-only CRUD pages for customer degrees, working through an injected degree service and a
 * unit of work. Reads are built as queries from the service's GetQueryable and are projected into
 * DegreeOfCustomerModel before they run. Writes change entities through the service, and nothing
 * is persisted until UnitOfWork.Save is called. A degree cannot be deleted while any customer
 * still references it.
 */
using System;
using System.Linq;
using System.Web.Mvc;
using AutoMapper;
using BakalarkaSql.Filters;
using BakalarkaSql.Models;
using DataModel;
using Zentevel.Repository;
using Services;
using System.Data.Entity;

namespace BakalarkaSql.Controllers
{
    [UserRoleName]
    [Authorize(Roles = "Manager")]
    public class DegreeOfCustomerController : Controller
    {
        private IDegreeOfCustomerService _degreeOfCustomerService;
        private IUnitOfWork _unitOfWork;

        /// <summary>
        /// Both dependencies are supplied from outside. The service stages changes and the unit of
        /// work commits them, so every write action calls both in that order.
        /// </summary>
        public DegreeOfCustomerController(IDegreeOfCustomerService degreeOfCustomerService, IUnitOfWork unitOfWork)
        {
            this.DegreeOfCustomerService = degreeOfCustomerService;
            this.UnitOfWork = unitOfWork;
        }

        protected IDegreeOfCustomerService DegreeOfCustomerService
        {
            get => _degreeOfCustomerService;
            private set => _degreeOfCustomerService = value;
        }

        protected IUnitOfWork UnitOfWork
        {
            get { return _unitOfWork; }
            private set { _unitOfWork = value; }
        }

        public ActionResult Index(string sort, string filterName)
        {
            // The projection is composed on the IQueryable, so sorting, filtering and the
            // Customer.Count() for UsageCount all run in one query when ToList executes.
            IQueryable<DegreeOfCustomerModel> query = DegreeOfCustomerService.GetQueryable().Select(d => new DegreeOfCustomerModel()
            {
                Name = d.Name,
                Description = d.Description,
                DegreeOfCustomerId = d.DegreeOfCustomerId,
                UsageCount = d.Customer.Count()
            });

            // A null filter becomes an empty string so the view always gets a string back. An
            // empty filter means no filtering.
            if (filterName == null)
                filterName = string.Empty;

            // Any sort value other than "name" or "nameDesc", including null, leaves the rows
            // unordered.
            switch (sort)
            {
                case "name":
                    query = query.OrderBy(p => p.Name);
                    break;
                case "nameDesc":
                    query = query.OrderByDescending(p => p.Name);
                    break;
                default:
                    break;
            }

            // This is an exact match, not a substring match. For example, with sort="nameDesc" and
            // filterName="Gold", the result holds only rows named "Gold", ordered descending.
            if (!string.IsNullOrEmpty(filterName))
            {
                query = query.Where(n => n.Name == filterName);
            }

            ViewData.Add("sort", sort);
            ViewData.Add("filterName", filterName);
            return View(query.ToList());
        }
      
        [HttpGet]
        public ActionResult Create()
        {
            return View();
        }

        [HttpPost]
        public ActionResult Create(DegreeOfCustomerModel model)
        {
            if (ModelState.IsValid)
            {
                // A fresh entity comes from the service. DynamicMap copies the model's matching
                // properties onto it before the insert is staged.
                var degreeOfCustomer = DegreeOfCustomerService.Create();
                Mapper.DynamicMap(model, degreeOfCustomer);

                DegreeOfCustomerService.Insert(degreeOfCustomer);
                // Without Save the staged insert is not written. Redirecting afterwards keeps a
                // browser refresh from posting the form again.
                UnitOfWork.Save();
                return RedirectToAction("Index");
            }
            else
                return View(model);
        }

        [HttpGet]
        public ActionResult Edit(int id)
        {
            // SingleOrDefault yields null when no row has this id and throws when more than one
            // row matches.
            DegreeOfCustomerModel model = DegreeOfCustomerService.GetQueryable().Where(d => d.DegreeOfCustomerId == id)
                .Select(d => new DegreeOfCustomerModel()
                {
                    Name = d.Name,
                    Description = d.Description,
                    DegreeOfCustomerId = d.DegreeOfCustomerId,
                }).SingleOrDefault();

            return View(model);
        }

        [HttpPost]
        public ActionResult Edit(DegreeOfCustomerModel model, int id)
        {
            if (ModelState.IsValid)
            {
                // The id comes from the route rather than the posted model. Only Name and
                // Description are copied, so the key and the customer links stay untouched.
                var degreeOfCustomer = DegreeOfCustomerService.GetById(id);
                if (degreeOfCustomer == null)
                    return HttpNotFound();

                degreeOfCustomer.Name = model.Name;
                degreeOfCustomer.Description = model.Description;

                DegreeOfCustomerService.Update(degreeOfCustomer);
                UnitOfWork.Save();

                return RedirectToAction("Index");
            }
            else
            {
                // The id is put back on the model so the redisplayed form still targets the same
                // record.
                model.DegreeOfCustomerId = id;
                return View(model);
            }
        }

        [HttpPost]
        public ActionResult Delete(int id)
        {
            // Customers are eagerly loaded so the Count check below sees the real references in
            // the same query.
            var degreeOfCustomer = DegreeOfCustomerService
                .GetQueryable()
                .Include(d => d.Customer)
                .SingleOrDefault(d => d.DegreeOfCustomerId == id);

            if (degreeOfCustomer == null)
            {
                throw new NullReferenceException("Tento stupeň zákazníka se nepodařilo naleznout.");
            }
            // Any attached customer blocks the delete by throwing before anything is staged.
            if (degreeOfCustomer.Customer.Count > 0)
            {
                throw new Exception("Tuto kategorii nelze smazat, je používána prvky faktury.");
            }

            DegreeOfCustomerService.Delete(degreeOfCustomer);
            UnitOfWork.Save();

            // The JSON result signals success to the caller that posted the delete.
            return Json(new { success = true });
        }
    }
}
