/*
 * Lets managers list, view, create, edit and delete project activities, and assign each one to a
 * user or remove that assignment. Each action reads through the activity, project or user service,
 * projecting entities into view models. Writes follow one order: change the entity, pass it to the
 * service's Insert, Update or Delete, then call UnitOfWork.Save. Every form that comes back
 * invalid has its dropdown list rebuilt, because the list is not part of the posted data.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Web.Mvc;
using BakalarkaSql.Models;
using DataModel;
using Zentevel.DataModel;
using Zentevel.Repository;
using Services;

namespace BakalarkaSql.Controllers
{
    /// <summary>
    /// Only users in the Manager role can reach any action here.
    /// </summary>
    [Authorize(Roles = "Manager")]
    [Filters.UserRoleName]
    public class OtherActivitiesController : Controller
    {
        protected IOtherActivitiesService OtherActivitiesService { get; private set; }
        protected IUnitOfWork UnitOfWork { get; private set; }
        protected Bakalarka.DatabaseEntry.IUserService UserService { get; private set; }
        protected IProjectService ProjectService { get; private set; }

        /// <summary>
        /// All four dependencies are supplied by the caller and kept for the controller's lifetime;
        /// the setters are private, so they cannot be swapped afterwards.
        /// </summary>
        public OtherActivitiesController(IOtherActivitiesService otherActivitiesService, IUnitOfWork unitOfWork, Bakalarka.DatabaseEntry.IUserService userService, IProjectService projectService)
        {
            ProjectService = projectService;
            UserService = userService;
            UnitOfWork = unitOfWork;
            OtherActivitiesService = otherActivitiesService;
        }

        /// <summary>
        /// Builds a single composed query: projection, then optional ordering, then optional
        /// filters. It runs only at the final ToList call.
        /// </summary>
        public ActionResult Index(string sort, string filterName, string filterProjectName, string filterUserWorkinOn)
        {
            IQueryable<Models.OtherActivityDetailModel> query = OtherActivitiesService.GetQueryable()
                .Select(a => new Models.OtherActivityDetailModel
                {
                    Name = a.Name,
                    Description = a.Description,
                    Done = a.Done,
                    Estimate = a.Estimate,
                    OtherActivitiesId = a.OtherActivitiesId,
                    ProjectName = a.Project.Name,
                    UserDataId = a.UserDataId,
                    UserWorkinOn = a.UserData.FirstName + " " + a.UserData.LastName
                });

            // Null filters become empty strings so the view gets a non-null value back through
            // ViewData.
            if (filterName == null) filterName = string.Empty;
            if (filterProjectName == null) filterProjectName = string.Empty;
            if (filterUserWorkinOn == null) filterUserWorkinOn = string.Empty;

            // Unknown or null sort keys leave the query unordered. For example, "estimateDesc"
            // orders by Estimate from largest to smallest, while "foo" applies no ordering.
            switch (sort)
            {
                case "name":
                    query = query.OrderBy(p => p.Name);
                    break;
                case "nameDesc":
                    query = query.OrderByDescending(p => p.Name);
                    break;
                case "done":
                    query = query.OrderBy(p => p.Done);
                    break;
                case "doneDesc":
                    query = query.OrderByDescending(p => p.Done);
                    break;
                case "estimate":
                    query = query.OrderBy(p => p.Estimate);
                    break;
                case "estimateDesc":
                    query = query.OrderByDescending(p => p.Estimate);
                    break;
                case "projectName":
                    query = query.OrderBy(p => p.ProjectName);
                    break;
                case "projectNameDesc":
                    query = query.OrderByDescending(p => p.ProjectName);
                    break;
            }

            // The name and project filters need an exact match, but the user filter below only
            // needs the text to appear somewhere in the full name.
            if (!string.IsNullOrEmpty(filterName))
                query = query.Where(n => n.Name == filterName);

            if (!string.IsNullOrEmpty(filterProjectName))
                query = query.Where(n => n.ProjectName == filterProjectName);

            if (!string.IsNullOrEmpty(filterUserWorkinOn))
                query = query.Where(n => n.UserWorkinOn.Contains(filterUserWorkinOn));

            // The current sort and filter values go back to the view so they can be kept between
            // requests.
            ViewData.Add("sort", sort);
            ViewData.Add("filterName", filterName);
            ViewData.Add("filterProjectName", filterProjectName);
            ViewData.Add("filterUserWorkinOn", filterUserWorkinOn);

            return View(query.ToList());
        }

        public ActionResult Details(int id)
        {
            // SingleOrDefault gives null when no activity has this id, and the view receives that
            // null. It throws if more than one row matches.
            var activity = OtherActivitiesService.GetQueryable().Where(a => a.OtherActivitiesId == id)
                .Select(a => new Models.OtherActivityDetailModel
                {
                    Name = a.Name,
                    Description = a.Description,
                    Done = a.Done,
                    Estimate = a.Estimate,
                    OtherActivitiesId = a.OtherActivitiesId,
                    ProjectId = a.ProjectId,
                    ProjectName = a.Project.Name,
                    UserWorkinOn = a.UserData.FirstName + " " + a.UserData.LastName
                }).SingleOrDefault();

            return View(activity);
        }

        public ActionResult Create()
        {
            OtherActivityCreateModel model = new OtherActivityCreateModel();
            // ToList loads the projects first, so the invariant-culture ToString runs in memory
            // rather than inside the query.
            model.ProjectList = ProjectService.GetQueryable().ToList().Select(d => new SelectListItem
            {
                Text = d.Name,
                Value = d.ProjectId.ToString(CultureInfo.InvariantCulture),
            });

            return View(model);
        }

        [HttpPost]
        public ActionResult Create(OtherActivityCreateModel model)
        {
            // A ProjectId of 0 is the int default, which means no project was picked, so it is
            // rejected here alongside the other validation errors.
            if (model.ProjectId == 0)
            {
                ModelState.AddModelError("ProjectId", "Zadejte projekt");
            }
            if (ModelState.IsValid)
            {
                var activity = OtherActivitiesService.Create();
                // Copies the form fields whose names match onto the new entity. ProjectId is then
                // set explicitly, so the chosen project is assigned whatever the mapping did.
                AutoMapper.Mapper.DynamicMap(model, activity);
                activity.ProjectId = model.ProjectId;
                OtherActivitiesService.Insert(activity);
                // Nothing is written until Save runs, after the Insert.
                UnitOfWork.Save();
                return RedirectToAction("Index");
            }
            else
            {
                model.ProjectList = ProjectService.GetQueryable().ToList().Select(d => new SelectListItem
                {
                    Text = d.Name,
                    Value = d.ProjectId.ToString(CultureInfo.InvariantCulture),
                });

                return View(model);
            }
        }

        public ActionResult Edit(int id)
        {
            // Loads only the editable fields into the form model and leaves out the assigned user.
            var activity = OtherActivitiesService.GetQueryable().Where(a => a.OtherActivitiesId == id)
                .Select(a => new OtherActivityCreateModel
                {
                    Name = a.Name,
                    Description = a.Description,
                    Done = a.Done,
                    Estimate = a.Estimate,
                    OtherActivitiesId = a.OtherActivitiesId,
                    ProjectId = a.ProjectId
                }).SingleOrDefault();

            if (activity == null)
               throw new NullReferenceException("Aktivita nenalezena!");

            // The Selected flag pre-selects the activity's current project in the dropdown.
            activity.ProjectList = ProjectService.GetQueryable().ToList().Select(d => new SelectListItem
            {
                Text = d.Name,
                Value = d.ProjectId.ToString(CultureInfo.InvariantCulture),
                Selected = (d.ProjectId == activity.ProjectId)
            });

            return View(activity);
        }

        [HttpPost]
        public ActionResult Edit(int id, OtherActivityCreateModel model)
        {
            // Same no-project check as Create.
            if (model.ProjectId == 0)
            {
                ModelState.AddModelError("ProjectId", "Zadejte projekt");
            }
            if (ModelState.IsValid)
            {
                // The entity is looked up by the route id, not by any id in the posted model.
                var activity = OtherActivitiesService.GetQueryable().SingleOrDefault(a => a.OtherActivitiesId == id);
                if (activity == null)
                   throw new NullReferenceException("Aktivita nenalezena!");
                // Only these five fields are copied, so the assigned user (UserDataId) is left
                // unchanged by an edit.
                activity.Name = model.Name;
                activity.Description = model.Description;
                activity.Done = model.Done;
                activity.Estimate = model.Estimate;
                activity.ProjectId = model.ProjectId;
                OtherActivitiesService.Update(activity);
                UnitOfWork.Save();
                return RedirectToAction("Index");
            }
            else
            {
                // Puts the route id back on the model so the redisplayed form still points at the
                // same activity.
                model.OtherActivitiesId = id;
                model.ProjectList = ProjectService.GetQueryable().ToList().Select(d => new SelectListItem
                {
                    Text = d.Name,
                    Value = d.ProjectId.ToString(CultureInfo.InvariantCulture),
                });
                return View(model);
            }
        }

        /// <summary>
        /// POST-only and returns JSON, so it answers a script call rather than navigating to a
        /// page.
        /// </summary>
        [HttpPost]
        public ActionResult Delete(int id)
        {
            // A missing id throws instead of returning a result.
            var activity = OtherActivitiesService.GetById(id);
            if (activity == null)
               throw new NullReferenceException("Aktivita nenalezena!");

            OtherActivitiesService.Delete(activity);
            UnitOfWork.Save();
            return Json(new { success = true });
        }

        public ActionResult AddActivityToUser(int id)
        {
            // Projects the activity into the assignment form; the list of users is attached below.
            var model = OtherActivitiesService.GetQueryable().Where(a => a.OtherActivitiesId == id)
                .Select(a => new Models.OtherActivityAddToUserModel
                {
                    Name = a.Name,
                    Description = a.Description,
                    Done = a.Done,
                    Estimate = a.Estimate,
                    OtherActivitiesId = a.OtherActivitiesId
                }).SingleOrDefault();

            if (model == null)
                throw new NullReferenceException("Aktivita nenalezena");

            // Every user is offered, shown by full name, with the id as the value in
            // invariant-culture text.
            model.UsersList = UserService.GetQueryable().ToList().Select(d => new SelectListItem
            {
                Text = d.FirstName + " " + d.LastName,
                Value = d.UserDataId.ToString(CultureInfo.InvariantCulture),
            });

            return View(model);
        }

        [HttpPost]
        public ActionResult AddActivityToUser(Models.OtherActivityAddToUserModel model)
        {
            // A UserDataId of 0 means no user was chosen. In that case nothing is saved and the
            // form is shown again with an error.
            if (model.UserDataId != 0)
            {
                var activity = OtherActivitiesService.GetQueryable().SingleOrDefault(a => a.OtherActivitiesId == model.OtherActivitiesId);
                if (activity == null)
                    throw new NullReferenceException("Aktivita nenalezena");

                // Overwrites any earlier assignment, so an activity holds at most one user.
                activity.UserDataId = model.UserDataId;
                OtherActivitiesService.Update(activity);
                UnitOfWork.Save();
                return RedirectToAction("Index");
            }
            else
            {
                // The error is added by hand because the 0 check is the only validation done here.
                ModelState.AddModelError("UserDataId", "Prosím vyberte uživatele");
                // The user list is rebuilt because it is not posted back with the form.
                model.UsersList = UserService.GetQueryable().ToList().Select(d => new SelectListItem
                {
                    Text = d.FirstName + " " + d.LastName,
                    Value = d.UserDataId.ToString(CultureInfo.InvariantCulture),
                });
                return View(model);
            }
        }

        /// <summary>
        /// Runs on a plain GET and changes stored data. Setting UserDataId to null clears the
        /// assignment, which also clears the user column that Index shows.
        /// </summary>
        public ActionResult RemoveActivityToUser(int id)
        {
            var activity = OtherActivitiesService.GetQueryable().SingleOrDefault(a => a.OtherActivitiesId == id);
            if (activity == null) throw new NullReferenceException("Aktivita nenalezena");

            activity.UserDataId = null;
            OtherActivitiesService.Update(activity);
            UnitOfWork.Save();
            return RedirectToAction("Index");
        }
    }
}
