/*
 * An MVC controller that lets a signed-in employee work with the activities assigned to them and
 * the projects those activities belong to. Every action first maps the Identity user id to a
 * UserData row through UserService and throws if there is none. The task lists come from getTasks,
 * split by the Done flag. CompleteTask and ReturnTaskToWork flip that flag, persist it through
 * OtherActivitiesService.Update followed by UnitOfWork.Save, and redirect to the list the task
 * left. Access to projects is derived from activity assignment, not from any separate project
 * membership.
 */
using Bakalarka.DatabaseEntry;
using BakalarkaSql.Models;
using Zentevel.DataModel;
using Zentevel.Repository;
using Microsoft.AspNet.Identity;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Web.Mvc;
using System.Web.Routing;
using Services;
using DataModel;
using AutoMapper;
using Microsoft.Ajax.Utilities;
using System.Data.Entity.Migrations.Model;
using BakalarkaSql.Filters;

namespace BakalarkaSql.Controllers
{
    [UserRoleName]
    [Authorize(Roles = "Admin, Manager, Employee")]
    public class MyTasksController : Controller
    {
        /// <summary>
        /// The dependencies are stored in protected properties with private setters, so only the
        /// constructor assigns them.
        /// </summary>
        public MyTasksController(IUnitOfWork unitOfWork, IOtherActivitiesService otherActivitiesService, IUserDataService userDataService, IUserService userService, IProjectService projectService) 
        {
            ProjectService = projectService;
            UserService = userService;
            UserDataService = userDataService;
            OtherActivitiesService = otherActivitiesService;
            UnitOfWork = unitOfWork;
        }
        protected IUserService UserService { get; private set; }
        protected IUserDataService UserDataService { get; private set; }
        protected IOtherActivitiesService OtherActivitiesService { get; private set; }
        protected IUnitOfWork UnitOfWork { get; private set; }
        protected IProjectService ProjectService { get; private set; }


        public ActionResult Index()
        {
            string loggedUserId = User.Identity.GetUserId();
            // SingleOrDefault gives null when no UserData row matches and throws if several rows
            // share the same UserId.
            UserData user = UserService.GetQueryable().SingleOrDefault(u => u.UserId == loggedUserId);
            if (user == null)
                throw new NullReferenceException("Uživatel nenalezen!");
            // Passing false selects the activities that are not done yet.
            List<OtherActivityDetailModel> models = getTasks(false,user.UserDataId);
            return View(models);
        }


        public ActionResult CompletedTask()
        {
            string loggedUserId = User.Identity.GetUserId();
            UserData user = UserService.GetQueryable().SingleOrDefault(u => u.UserId == loggedUserId);
            if (user == null)
                throw new NullReferenceException("Uživatel nenalezen!");
            // Passing true selects the activities already marked done.
            List<OtherActivityDetailModel> models = getTasks(true, user.UserDataId);
            return View(models);
        }

        public ActionResult MyProjects()
        {
            string loggedUserId = User.Identity.GetUserId();
            UserData user = UserService.GetQueryable().SingleOrDefault(u => u.UserId == loggedUserId);
            if (user == null)
                throw new NullReferenceException("Uživatel nenalezen!");
            // DistinctBy keeps one activity per ProjectId, so activities on projects 3, 3 and 7
            // yield the ids 3 and 7. The chain is lazy and runs only when the project query below
            // is executed.
            IEnumerable<int> projectIds = OtherActivitiesService.GetQueryable().Where(a => a.UserDataId == user.UserDataId).DistinctBy(a => a.ProjectId).Select(a => a.ProjectId);
            // The query maps only the fields the project list shows; the full set of details is
            // loaded by MyProjectDetail.
            List<ProjectModel> models = ProjectService.GetQueryable()
                .Where(p => projectIds.Contains(p.ProjectId))
                .Select(p => new ProjectModel
                {
                    Name = p.Name,
                    Description = p.Description,
                    CreationDate = p.CreationDate,
                    ProjectNumber = p.ProjectNumber,
                    Task = p.Task,
                    EndDate = p.EndDate,
                    ProjectId = p.ProjectId
                })
                .ToList();
            return View(models);
        }

        public ActionResult MyProjectDetail(int id)
        {
            string loggedUserId = User.Identity.GetUserId();
            UserData user = UserService.GetQueryable().SingleOrDefault(u => u.UserId == loggedUserId);
            if (user == null)
                throw new NullReferenceException("Uživatel nenalezen!");
            int userDataId = user.UserDataId;
            // A user counts as part of a project when at least one of their activities points to
            // it. A project id that does not exist fails this check too, so both cases give the
            // same 404.
            bool isAssigned = OtherActivitiesService.GetQueryable().Any(a => a.UserDataId == userDataId && a.ProjectId == id);
            if (!isAssigned)
                return HttpNotFound();

            // The customer name is read through the Customer navigation inside the projection.
            // SingleOrDefault hands the view a null model if the project row is missing.
            var model = ProjectService.GetQueryable()
                .Where(p => p.ProjectId == id)
                .Select(p=> new ProjectDetailModel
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
                    ProjectId = p.ProjectId
                }).OrderBy(p=>p.CreationDate).SingleOrDefault();


            return View(model);
        }

        public ActionResult CompleteTask(int id)
        {

            string loggedUserId = User.Identity.GetUserId();
            // Include loads the user's activity collection together with the user, because the
            // ownership check below tests membership in that collection.
            UserData user = UserService.GetQueryable().Include(u => u.OtherActivities).SingleOrDefault(u => u.UserId == loggedUserId);
            if (user == null)
                throw new NullReferenceException("Uživatel nenalezen!");

            OtherActivities activity = OtherActivitiesService.GetQueryable().SingleOrDefault(a => a.OtherActivitiesId == id);
            if (activity == null)
                throw new NullReferenceException("Aktivita nenalezena!");

            // The ownership rule: a user may change only activities in their own collection. Any
            // other activity id throws before anything is modified.
            if(!user.OtherActivities.Contains(activity))
                throw new NullReferenceException("Nemůžete měnit stav aktivit co nepatří Vám!");

            // The change becomes permanent only when UnitOfWork.Save commits it; Update alone only
            // marks the entity as changed.
            activity.Done = true;
            OtherActivitiesService.Update(activity);
            UnitOfWork.Save();

            // The task is now done, so it no longer appears on the open-task list shown by Index.
            return RedirectToAction("Index");
        }

        public ActionResult ReturnTaskToWork(int id)
        {

            string loggedUserId = User.Identity.GetUserId();
            UserData user = UserService.GetQueryable().Include(u => u.OtherActivities).SingleOrDefault(u => u.UserId == loggedUserId);
            if (user == null)
                throw new NullReferenceException("Uživatel nenalezen!");

            OtherActivities activity = OtherActivitiesService.GetQueryable().SingleOrDefault(a => a.OtherActivitiesId == id);
            if (activity == null)
                throw new NullReferenceException("Aktivita nenalezena!");

            // Same ownership rule as in CompleteTask, applied before the flag is cleared.
            if (!user.OtherActivities.Contains(activity))
                throw new NullReferenceException("Nemůžete měnit stav aktivit co nepatří Vám!");

            activity.Done = false;
            OtherActivitiesService.Update(activity);
            UnitOfWork.Save();
            
            // The task is no longer done, so the user returns to the completed list it has just
            // left.
            return RedirectToAction("CompletedTask");
        }

        /// <summary>
        /// Filters by owner and by Done equal to the flag, and adds the project name through the
        /// Project navigation. ToList runs the query, so the view receives a list already in
        /// memory.
        /// </summary>
        private List<OtherActivityDetailModel> getTasks(bool compeled, int userDataId)
        {
            var activities = OtherActivitiesService.GetQueryable().Where(a => a.UserDataId == userDataId && a.Done == compeled)
                .Select(a => new OtherActivityDetailModel
                {
                    Name = a.Name,
                    Description = a.Description,
                    Done = a.Done,
                    Estimate = a.Estimate,
                    OtherActivitiesId = a.OtherActivitiesId,
                    ProjectId = a.ProjectId,
                    ProjectName = a.Project.Name
                });

            return activities.ToList();
        }
    }
}
