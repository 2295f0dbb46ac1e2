/*
 * Lets managers list, view, create, edit and delete finance records, each of which belongs to a
 * project. The list and detail views are shaped into FinanceDetailModel in the query, and the
 * forms use FinanceCreateModel. Create and Edit posts require a project and recompute AmountSum
 * from Amount and Vat whenever PayVat is set. Inserts, updates and deletes go through
 * FinanceService and are written only when UnitOfWork.Save runs afterwards. Delete answers with
 * JSON rather than a view.
 */
using System;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using BakalarkaSql.Models;
using Services;
using System.Globalization;
using System.Data.Entity;
using System.Data;
using DataModel;
using AutoMapper;
using BakalarkaSql.Filters;
using Zentevel.Repository;
using System.IO;
using System.Dynamic;

namespace BakalarkaSql.Controllers
{
    /// <summary>
    /// Together with the Authorize attribute, this means every action requires the Manager role.
    /// </summary>
    [Filters.UserRoleName]
    [Authorize(Roles = "Manager")]
    public class FinanceController : Controller
    {
        #region Constructor
        public FinanceController(
            IFinanceService financeService, 
            IProjectService projectService,
            IUnitOfWork unitOfWork
            )
        {
            UnitOfWork = unitOfWork;
            ProjectService = projectService;
            FinanceService = financeService;
        }
        #endregion

        #region Properties

        /// <summary>
        /// These are assigned only in the constructor, so each request's controller keeps the
        /// injected instances.
        /// </summary>
        protected IFinanceService FinanceService { get; private set; }
        protected IProjectService ProjectService { get; private set; }
        protected IUnitOfWork UnitOfWork { get; private set; }


        #endregion

        #region Methods
        public ActionResult Index(string sort, string filterName, string filterNumber)
        {
            // The projection stays a deferred query until ToList at the end of the action, so the
            // sorting and filters below become part of the database query. ProjectName is read
            // through the Project navigation.
            var financeAssignments = FinanceService.GetQueryable().Select(c=>new FinanceDetailModel { Name = c.Name, Amount = c.Amount, AmountSum = c.AmountSum, Date = c.Date, DocumentNumber = c.DocumentNumber, FinanceId = c.FinanceId, Income = c.Income, PayVat = c.PayVat, Vat = c.Vat, ProjectName = c.Project.Name});


            // Null filters are turned into empty strings, so the view always gets non-null values
            // and an empty value means no filter.
            if (filterName == null)
                filterName = string.Empty;

            if (filterNumber == null)
                filterNumber = string.Empty;

            // A null or unknown sort key leaves the query in the order the service returns.
            switch (sort)
            {
                case "name":
                    financeAssignments = financeAssignments.OrderBy(p => p.Name);
                    break;
                case "nameDesc":
                    financeAssignments = financeAssignments.OrderByDescending(p => p.Name);
                    break;
                case "docNumber":
                    financeAssignments = financeAssignments.OrderBy(p => p.DocumentNumber);
                    break;
                case "docNumberDesc":
                    financeAssignments = financeAssignments.OrderByDescending(p => p.DocumentNumber);
                    break;
                case "date":
                    financeAssignments = financeAssignments.OrderBy(p => p.Date);
                    break;
                case "dateDesc":
                    financeAssignments = financeAssignments.OrderByDescending(p => p.Date);
                    break;
                case "amountSum":
                    financeAssignments = financeAssignments.OrderBy(p => p.AmountSum);
                    break;
                case "amountSumDesc":
                    financeAssignments = financeAssignments.OrderByDescending(p => p.AmountSum);
                    break;
                default:
                    break;
            }
           
            // The filter is an exact match, not a substring search. Where applied after OrderBy
            // keeps the chosen order.
            if (!string.IsNullOrEmpty(filterName))
                financeAssignments = financeAssignments.Where(n => n.Name == filterName);

            if (!string.IsNullOrEmpty(filterNumber))
                financeAssignments = financeAssignments.Where(n => n.DocumentNumber == filterNumber);

            // The current sort and filters are passed back so the view can keep them for the next
            // request.
            ViewData.Add("sort", sort);
            ViewData.Add("filterName", filterName);
            ViewData.Add("filterNumber", filterNumber);
            return View(financeAssignments.ToList());
        }
        public ActionResult Detail(int id)
        {
            // If no record has this id, SingleOrDefault yields null and the view receives a null
            // model.
            var finance = FinanceService.GetQueryable().Where(f => f.FinanceId == id).Select(c => new FinanceDetailModel { Name = c.Name, Amount = c.Amount, AmountSum = c.AmountSum, Date = c.Date, DocumentNumber = c.DocumentNumber, FinanceId = c.FinanceId, Income = c.Income, PayVat = c.PayVat, Vat = c.Vat, ProjectName = c.Project.Name }).SingleOrDefault();

            return View(finance);

        }

        [HttpGet]
        public ActionResult Create()
        {
            var model = new FinanceCreateModel();
            // ToList loads the projects first, so the culture-aware ToString runs in memory
            // instead of being translated into SQL.
            model.ProjectList = ProjectService.GetQueryable().ToList().Select(d => new SelectListItem { Text = d.Name, Value = d.ProjectId.ToString(CultureInfo.InvariantCulture) });

            DateTime date;
            // TryParse uses the current culture. If the text does not parse, date keeps
            // default(DateTime), which is DateTime.MinValue.
            DateTime.TryParse("01.01.1900", out date);
            model.Date = date;

            return View(model);
        }
        [HttpPost]
        public ActionResult Create(FinanceCreateModel model)
        {
            // ProjectId 0 means no project was chosen. The error is keyed to ProjectId so it shows
            // beside the dropdown and makes ModelState invalid.
            if (model.ProjectId == 0)
            {
                    ModelState.AddModelError("ProjectId", "Zadejte projekt");
            }

            if (ModelState.IsValid)
            {
                var financeAssignment = FinanceService.Create();

                // This copies the matching properties from the form onto the new entity. AmountSum
                // and ProjectId are then set explicitly.
                Mapper.DynamicMap(model, financeAssignment);

                if (model.PayVat)
                {
                    // Vat is a percentage. For example, Amount 1000 and Vat 21 give 1000 + 1000 ×
                    // 0.21 = 1210.
                    financeAssignment.AmountSum = financeAssignment.Amount + financeAssignment.Amount * (decimal)(financeAssignment.Vat / 100.0);
                }
                else
                {
                    financeAssignment.AmountSum = financeAssignment.Amount;
                }

                financeAssignment.ProjectId = model.ProjectId;
                FinanceService.Insert(financeAssignment);
                // The Insert is not persisted until this Save.
                UnitOfWork.Save();

                return RedirectToAction("Index");
            }

            // if model is not valid
            model.ProjectList = ProjectService.GetQueryable().ToList().Select(d => new SelectListItem { Text = d.Name, Value = d.ProjectId.ToString(CultureInfo.InvariantCulture) });

            // The project list is not part of the posted form, so it is rebuilt before the form is
            // shown again.
            return View(model);

        }
        [HttpGet]
        public ActionResult Edit(int id)
        {
            // ProjectId is included so the dropdown can preselect the record's current project.
            var finance = FinanceService.GetQueryable().Where(f => f.FinanceId == id).Select(c => new FinanceCreateModel { Name = c.Name, Amount = c.Amount, AmountSum = c.AmountSum, Date = c.Date, DocumentNumber = c.DocumentNumber, FinanceId = c.FinanceId, Income = c.Income, PayVat = c.PayVat, Vat = c.Vat, ProjectId = c.ProjectId }).SingleOrDefault();

            if (finance == null)
                throw new NullReferenceException("Finance nenalezeny!");

            // Selected marks the record's current project in the dropdown.
            finance.ProjectList = ProjectService.GetQueryable().ToList().Select(d => new SelectListItem { Text = d.Name, Value = d.ProjectId.ToString(CultureInfo.InvariantCulture), Selected = (d.ProjectId == finance.ProjectId) });


            return View(finance);
        }
        [HttpPost]
        public ActionResult Edit(FinanceCreateModel model, int id)
        {

            
            if (model.ProjectId == 0)
            {
                ModelState.AddModelError("ProjectId", "Zadejte projekt");
            }

            if (ModelState.IsValid)
            {
                // This loads the entity itself so the service can update it in place.
                var finance = FinanceService.GetQueryable().SingleOrDefault(c => c.FinanceId == id);
                if (finance == null)
                    throw new NullReferenceException("Finance nenalezeny!");

                finance.Name = model.Name;
                finance.Date = model.Date;
                finance.Amount = model.Amount;
                finance.PayVat = model.PayVat;
                if (model.PayVat)
                {
                    // model.Vat is used here because finance.Vat still holds the old rate until it
                    // is assigned below.
                    finance.AmountSum = finance.Amount + finance.Amount * (decimal)(model.Vat / 100.0);
                }
                else
                {
                    finance.AmountSum = finance.Amount;
                }

                finance.DocumentNumber = model.DocumentNumber;
                finance.Income = model.Income;
                finance.Vat = model.Vat;
                finance.ProjectId = model.ProjectId;

                FinanceService.Update(finance);
                UnitOfWork.Save();

                return RedirectToAction("Index");

            }
            // if model is not valid
            model.FinanceId = id;

            model.ProjectList = ProjectService.GetQueryable().ToList().Select(d => new SelectListItem { Text = d.Name, Value = d.ProjectId.ToString(CultureInfo.InvariantCulture) });

            return View(model);

        }

        [HttpPost]
        public ActionResult Delete(int id)
        {
            var finance = FinanceService.GetQueryable().SingleOrDefault(f => f.FinanceId == id);
            if (finance == null)
                throw new NullReferenceException("Finance nenalezeny");
            // The deletion takes effect only after the Save that follows.
            FinanceService.Delete(finance);
            UnitOfWork.Save();

            // The caller receives true once Save has completed. A missing id throws before this
            // point instead.
            return Json(new JsonResultModel<bool>(true), JsonRequestBehavior.AllowGet);

        }
        #endregion
      
    }
}
