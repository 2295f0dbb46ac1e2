/*
 * Manager-only CRUD pages for divisions, built on an injected division service and a unit of work.
 * Listing and editing read through GetQueryable projections into DivisionModel, with sorting and
 * exact-name filtering applied before the query runs. Create, edit and delete stage changes on the
 * service and persist them with UnitOfWork.Save. A missing division makes Edit throw, while Delete
 * returns HttpNotFound.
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

namespace BakalarkaSql.Controllers
{
    [UserRoleName]
    [Authorize(Roles = "Manager")]
    public class DivisionController : Controller
    {
        private IDivisionService _divisionService;
        private IUnitOfWork _unitOfWork;

        /// <summary>
        /// The service stages entity changes and the unit of work commits them. Every write action
        /// below uses both, in that order.
        /// </summary>
        public DivisionController(IDivisionService divisionService, IUnitOfWork unitOfWork)
        {
            this.UnitOfWork = unitOfWork;
            this.DivisionService = divisionService;
        }

        protected IDivisionService DivisionService
        {
            get => _divisionService;
            private set => _divisionService = value;
        }

        protected IUnitOfWork UnitOfWork
        {
            get { return _unitOfWork; }
            private set { _unitOfWork = value; }
        }

        public ActionResult Index(string sort, string filterName)
        {
            // Ordering and filtering are added to this projected IQueryable, and ToList runs it as
            // one query.
            IQueryable<DivisionModel> query = DivisionService.GetQueryable().Select(d => new DivisionModel()
            {
                Name = d.Name,
                Description = d.Description,
                DivisionId = d.DivisionId
            });

            // Null becomes an empty string for the view. An empty filter applies no Where clause.
            if (filterName == null)
                filterName = string.Empty;

            // Only "name" and "nameDesc" sort. Any other value, including null, keeps the query's
            // natural order.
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

            if (!string.IsNullOrEmpty(filterName))
            {
                // Exact name equality: filterName "North" matches only rows named exactly "North".
                query = query.Where(n => n.Name == filterName);
            }

            ViewData.Add("sort", sort);
            ViewData.Add("filterName", filterName);
            return View(query.ToList());
        }

        [HttpGet]
        public ActionResult CreateDivision()
        {
            // An empty model is handed to the view so the form binds to a non-null object.
            DivisionModel model = new DivisionModel();
            return View(model);
        }

        [HttpPost]
        public ActionResult CreateDivision(DivisionModel model)
        {
            if (ModelState.IsValid)
            {
                Division division = DivisionService.Create();
                // DynamicMap copies the matching properties from the posted model onto the new
                // entity before Insert stages it.
                Mapper.DynamicMap(model, division);

                DivisionService.Insert(division);
                UnitOfWork.Save();
                return RedirectToAction("Index");
            }
            else
                return View(model);
        }

        [HttpGet]
        public ActionResult Edit(int id)
        {
            DivisionModel model = DivisionService.GetQueryable().Where(p => p.DivisionId == id)
                .Select(p => new DivisionModel()
                {
                    Name = p.Name,
                    Description = p.Description,
                    DivisionId = p.DivisionId
                }).SingleOrDefault();
            // A missing id surfaces as an exception instead of an empty view.
            if (model == null)
            {
                throw new NullReferenceException("Divize nenalezena!");
            }

            return View(model);
        }

        [HttpPost]
        public ActionResult Edit(DivisionModel model, int id)
        {
            if (ModelState.IsValid)
            {
                // The entity is reloaded by the route id. SingleOrDefault returns null when none
                // exists and throws on duplicates.
                var division = DivisionService.GetQueryable().SingleOrDefault(p => p.DivisionId == id);
                if (division == null)
                {
                    throw new NullReferenceException("Divize nenalezena!");
                }
                // Only Name and Description are taken from the form, so the key cannot be changed
                // by the posted data.
                division.Name = model.Name;
                division.Description = model.Description;
                DivisionService.Update(division);
                UnitOfWork.Save();
                return RedirectToAction("Index");
            }
            else
            {
                // The route id is restored on the invalid model so the redisplayed form posts back
                // to the same division.
                model.DivisionId = id;
                return View(model);
            }
        }

        [HttpPost]
        public ActionResult Delete(int id)
        {
            // Unlike Edit, a missing division here produces a 404 response rather than an
            // exception.
            var division = DivisionService.GetById(id);
            if (division == null)
                return HttpNotFound();

            DivisionService.Delete(division);
            // The staged delete is committed before the JSON success result is returned.
            UnitOfWork.Save();

            return Json(new { success = true });
        }
    }
}
