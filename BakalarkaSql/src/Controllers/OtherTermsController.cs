/*
 * Manager-only MVC controller for "other terms": dated records tied to a project and optionally to
 * one user. Reads project entities from OtherTermsService.GetQueryable into view models, and
 * writes change entities through the service and then commit with UnitOfWork.Save before
 * redirecting to Index. Delete instead answers with JSON. The project and user dropdowns are
 * rebuilt from ProjectService and UserService on every render, including when validation fails.
 * The form posts the date and the time separately, and they are merged by adding the time's hours,
 * minutes and seconds onto the date.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Bakalarka.DatabaseEntry;
using BakalarkaSql.Filters;
using DataModel;
using Zentevel.Repository;
using Services;
using AutoMapper;
using BakalarkaSql.Models;
using Zentevel.DataModel;

namespace BakalarkaSql.Controllers
{
    /// <summary>
    /// Only authenticated users in the Manager role reach any action here, GET and POST alike.
    /// </summary>
    [Authorize(Roles="Manager")]
    [UserRoleName]
    public class OtherTermsController : Controller
    {
        /// <summary>
        /// All four dependencies are supplied once through the constructor; the private setters
        /// keep them from being replaced afterwards.
        /// </summary>
        protected IOtherTermsService OtherTermsService { get; private set; }
        protected IUnitOfWork UnitOfWork { get; private set; }
        protected IProjectService ProjectService { get; private set; }
        protected IUserService UserService { get; private set; }

        public OtherTermsController(IOtherTermsService otherTermsService, IUnitOfWork unitOfWork, IProjectService projectService, IUserService userService)
        {
            this.UserService = userService;
            this.ProjectService = projectService;
            this.UnitOfWork = unitOfWork;
            this.OtherTermsService = otherTermsService;
        }

        // GET: /OtherTerms/
        public ActionResult Index(string sort, string filterName, string filterProjectName)
        {
            // The query stays deferred until ToList at the end, so the sorting and filtering below
            // are composed into it first. UserWorkinOn joins first and last name with one space.
            var otherTermsModel = from a in OtherTermsService.GetQueryable()
                select new OtherTermsDetailModel()
                {
                    Name = a.Name,
                    Description = a.Description,
                    Date = a.Date,
                    OtherTermsId = a.OtherTermsId,
                    ProjectName = a.Project.Name,
                    ProjectId = a.ProjectId,
                    UserDataId = a.UserDataId,
                    UserWorkinOn = a.UserData.FirstName + " " + a.UserData.LastName,
                };
            // Null filters become empty strings so the view gets non-null values back. The
            // IsNullOrEmpty checks below then skip filtering for them.
            if (filterName == null)
            {
                filterName = string.Empty;
            }
            if (filterProjectName == null)
            {
                filterProjectName = string.Empty;
            }
            // A null or unrecognized sort value matches no case and leaves the query without an
            // OrderBy, so row order is whatever the source returns.
            switch (sort)
            {
                case "name":
                    otherTermsModel = otherTermsModel.OrderBy(p => p.Name);

                    break;
                case "nameDesc":
                    otherTermsModel = otherTermsModel.OrderByDescending(p => p.Name);
                    break;
                case "date":
                    otherTermsModel = otherTermsModel.OrderBy(p => p.Date);
                    break;
                case "dateDesc":
                    otherTermsModel = otherTermsModel.OrderByDescending(p => p.Date);
                    break;
                case "projectName":
                    otherTermsModel = otherTermsModel.OrderBy(p => p.ProjectName);
                    break;
                case "projectNameDesc":
                    otherTermsModel = otherTermsModel.OrderByDescending(p => p.ProjectName);
                    break;
            }
            // Filters are exact equality, not substring matches: filterName "Test" keeps only
            // names that are exactly "Test". Applying Where after OrderBy keeps the chosen order.
            if (!string.IsNullOrEmpty(filterName))
            {
                otherTermsModel = otherTermsModel.Where(n => n.Name == filterName);
            }
            if (!string.IsNullOrEmpty(filterProjectName))
            {
                otherTermsModel = otherTermsModel.Where(n => n.ProjectName == filterProjectName);
            }
            // The current sort and filter values go back to the view so its links and inputs can
            // keep them on the next request.
            ViewData.Add("sort", sort);
            ViewData.Add("filterName", filterName);
            ViewData.Add("filterProjectName", filterProjectName);
            return View(otherTermsModel.ToList());
        }

        // GET: /OtherTerms/Details/5
        public ActionResult Details(int id)
        {
            var otherTermsModel = from a in
                OtherTermsService.GetQueryable().Where(t => t.OtherTermsId == id)
                select new OtherTermsDetailModel()
                {
                    Name = a.Name,
                    Description = a.Description,
                    Date = a.Date,
                    OtherTermsId = a.OtherTermsId,
                    ProjectName = a.Project.Name,
                    ProjectId = a.ProjectId,
                    UserWorkinOn = a.UserData.FirstName + " " + a.UserData.LastName,
                };
            // SingleOrDefault yields null when the id does not exist, and the view then receives a
            // null model. Two matches would throw.
            var term = otherTermsModel.SingleOrDefault();
            return View(term);
        }

        // GET: /OtherTerms/Create
        public ActionResult Create()
        {
            // ToList loads all projects before Select, so the culture-aware ToString runs in
            // memory on the loaded entities.
            var model = new OtherTermsCreateModel
            {
                ProjectList =
                    ProjectService.GetQueryable()
                        .ToList()
                        .Select(
                            d => new SelectListItem()
                            {
                                Text = d.Name,
                                Value = d.ProjectId.ToString(CultureInfo.InvariantCulture),
                            })
            };
            DateTime parsedDateTime;
            // TryParse uses the current culture. If the string fails to parse, parsedDateTime
            // keeps DateTime.MinValue, and that becomes the form's default date.
            DateTime.TryParse("01.01.1900", out parsedDateTime);
            model.Date = parsedDateTime;
            return View(model);
        }

        // POST: /OtherTerms/Create

        [HttpPost]
        public ActionResult Create(OtherTermsCreateModel model)
        {
            // ProjectId 0 means no project was picked. The added error makes ModelState invalid,
            // so the form is shown again.
            if (model.ProjectId == 0)
            {
                ModelState.AddModelError("ProjectId", "Zadejte projekt");
            }
            if (ModelState.IsValid)
            {
                var otherTerms = OtherTermsService.Create();
                // DynamicMap copies same-named properties from the posted model onto the new
                // entity. ProjectId is then set explicitly, and the time is added to the mapped
                // Date.
                Mapper.DynamicMap(model, otherTerms);
                otherTerms.ProjectId = model.ProjectId;
                // Adds Time's clock parts to Date. For Date at midnight and Time 14:30:15, the
                // result is 14:30:15 on that day. If Date already held 10:00, it would become
                // 00:30:15 the next day. Milliseconds of Time are dropped.
                otherTerms.Date = otherTerms.Date.AddHours(model.Time.Hour);
                otherTerms.Date = otherTerms.Date.AddMinutes(model.Time.Minute);
                otherTerms.Date = otherTerms.Date.AddSeconds(model.Time.Second);
                OtherTermsService.Insert(otherTerms);
                UnitOfWork.Save();
                return RedirectToAction("Index");
            }
            else
            {
                // ProjectList is not posted back, so it must be rebuilt before re-rendering. No
                // item is marked selected on this path.
                model.ProjectList =
                    ProjectService.GetQueryable()
                        .ToList()
                        .Select(
                            d => new SelectListItem()
                            {
                                Text = d.Name,
                                Value = d.ProjectId.ToString(CultureInfo.InvariantCulture),
                            });
                return View(model);
            }
        }

        // GET: /OtherTerms/Edit/5
        public ActionResult Edit(int id)
        {
            // Date and Time are both filled from the same stored DateTime, so one value feeds both
            // form fields.
            var otherTermsModel = from a in
                OtherTermsService.GetQueryable().Where(f => f.OtherTermsId == id)
                select new OtherTermsCreateModel()
                {
                    Name = a.Name,
                    Description = a.Description,
                    ProjectId = a.ProjectId,
                    Date = a.Date,
                    OtherTermsId = a.OtherTermsId,
                    Time = a.Date   
                };
            var otherTerms = otherTermsModel.SingleOrDefault();
            // A missing id surfaces as an exception carrying the message, not as a not-found
            // result.
            if (otherTerms == null)
            {
                throw new NullReferenceException("Termín nenalezen!");
            }
            // The stored project is marked Selected so the dropdown opens on it. The lambda reads
            // otherTerms.ProjectId when the list is enumerated.
            otherTerms.ProjectList =
                    ProjectService.GetQueryable()
                        .ToList()
                        .Select(
                            d => new SelectListItem()
                            {
                                Text = d.Name,
                                Value = d.ProjectId.ToString(CultureInfo.InvariantCulture),
                                Selected = d.ProjectId == otherTerms.ProjectId,
                            });
            return View(otherTerms);
        }

        // POST: /OtherTerms/Edit/5

        [HttpPost]
        public ActionResult Edit(int id, OtherTermsCreateModel model)
        {
            if (model.ProjectId == 0)
            {
                ModelState.AddModelError("ProjectId", "Zadejte projekt");
            }
            if (ModelState.IsValid)
            {
                // The entity is loaded by the route id, not by the posted OtherTermsId, so the URL
                // decides which record changes.
                var otherTerms = OtherTermsService.GetQueryable().SingleOrDefault(c => c.OtherTermsId == id);
                if (otherTerms == null)
                {
                    throw new NullReferenceException("Termín nenalezen!");
                }
                otherTerms.Name = model.Name;
                otherTerms.Description = model.Description;
                // Date is replaced from the model first, then the time is added exactly as in
                // Create. A posted Date that already carries a time gets the time added on top of
                // it.
                otherTerms.Date = model.Date;
                otherTerms.Date = otherTerms.Date.AddHours(model.Time.Hour);
                otherTerms.Date = otherTerms.Date.AddMinutes(model.Time.Minute);
                otherTerms.Date = otherTerms.Date.AddSeconds(model.Time.Second);
                otherTerms.ProjectId = model.ProjectId;
                // Nothing is persisted until UnitOfWork.Save; Update alone only hands the entity
                // to the service.
                OtherTermsService.Update(otherTerms);
                UnitOfWork.Save();
                return RedirectToAction("Index");
            }
            else
            {
                model.ProjectList =
                    ProjectService.GetQueryable()
                        .ToList()
                        .Select(
                            d => new SelectListItem()
                            {
                                Text = d.Name,
                                Value = d.ProjectId.ToString(CultureInfo.InvariantCulture),

                            });
                // The route id is put back into the model so the re-rendered form keeps pointing
                // at the same record.
                model.OtherTermsId = id;
                return View(model);
            }
        }

        // POST: /OtherTerms/Delete/5
        [HttpPost]
        public ActionResult Delete(int id)
        {
            // Only a POST reaches this action. The JSON result is for a script caller, and an
            // unknown id throws before anything is deleted.
            var otherTerms = OtherTermsService.GetById(id);
            if (otherTerms == null)
            {
                throw new NullReferenceException("Termín nenalezen!");
            }
            OtherTermsService.Delete(otherTerms);
            UnitOfWork.Save();
            return Json(new {Success = true});
        }

        /// <summary>
        /// Shows one term with a dropdown of all users for assignment. The user's name text is
        /// built the same way as UserWorkinOn in Index.
        /// </summary>
        public ActionResult AddTermToUser(int id)
        {
            var otherTermsModel = from a in
                OtherTermsService.GetQueryable().Where(a => a.OtherTermsId == id)
                select new OtherTermAddToUserModel()
                {
                    Name = a.Name,
                    Description = a.Description,
                    Date = a.Date,
                    OtherTermsId = a.OtherTermsId,
                };
            // An unknown id throws here, so the view always receives a term.
            var term = otherTermsModel.SingleOrDefault();
            if (term == null)
            {
                throw new NullReferenceException("Termín nenalezena");
            }
            term.UsersList = UserService.GetQueryable()
                                .ToList()
                                .Select(
                                    d => new SelectListItem()
                                    {
                                        Text = d.FirstName + " " + d.LastName,
                                        Value = d.UserDataId.ToString(CultureInfo.InvariantCulture)
                                    });
            return View(term);
        }

        [HttpPost]
        public ActionResult AddTermToUser(OtherTermAddToUserModel model)
        {
            // UserDataId 0 means no user was chosen. Any nonzero id replaces whatever user the
            // term had before.
            if (model.UserDataId != 0)
            {
                // The term is reloaded by the posted OtherTermsId, since this form carries no
                // route id.
                var term = OtherTermsService.GetQueryable().SingleOrDefault(a => a.OtherTermsId == model.OtherTermsId);
                if (term == null)
                {
                    throw new NullReferenceException("Termín nenalezen");
                }
                term.UserDataId = model.UserDataId;
                OtherTermsService.Update(term);
                UnitOfWork.Save();
                return RedirectToAction("Index");
            }
            // The error is added directly because this action never checks ModelState. The list is
            // rebuilt because it is not posted back, and the other fields shown come only from the
            // posted form.
            ModelState.AddModelError("UserDataId", "Prosím vyberte uživatele");
            model.UsersList = UserService.GetQueryable()
                                .ToList()
                                .Select(
                                    d => new SelectListItem()
                                    {
                                        Text = d.FirstName + " " + d.LastName,
                                        Value = d.UserDataId.ToString(CultureInfo.InvariantCulture)
                                    });
            return View(model);
        }

        /// <summary>
        /// A GET request clears the assignment: setting UserDataId to null detaches the user and
        /// leaves the term itself in place. An unknown id throws before any change is saved.
        /// </summary>
        public ActionResult RemoveTermToUser(int id)
        {
            var ot = OtherTermsService.GetQueryable().SingleOrDefault(a => a.OtherTermsId == id);
            if (ot == null)
            {
                throw new NullReferenceException("Termín nenalezen");
            }
            ot.UserDataId = null;
            OtherTermsService.Update(ot);
            UnitOfWork.Save();
            return RedirectToAction("Index");
        }
    }
}
