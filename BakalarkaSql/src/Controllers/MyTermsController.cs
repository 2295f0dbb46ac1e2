/*
 * Lists the logged-in user's terms, split into upcoming and past ones. Both actions turn the
 * current identity into a user record to get its UserDataId, then call getTerms. getTerms builds
 * the user's terms as view models, filters them against the current time and then runs the query.
 */
using Microsoft.AspNet.Identity;
using BakalarkaSql.Models;
using Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.Mvc;
using Bakalarka.DatabaseEntry;

namespace BakalarkaSql.Controllers
{
    public class MyTermsController : Controller
    {
        /// <summary>
        /// All three services arrive through the constructor, and the private setters are only
        /// assigned here.
        /// </summary>
        public MyTermsController(IUserService userService, IUserDataService userDataService, IOtherTermsService otherTermsService)
        {
            this.OtherTermsService = otherTermsService;
            this.UserDataService = userDataService;
            this.UserService = userService;
        }

        protected IUserService UserService { get; private set; }
        protected IUserDataService UserDataService { get; private set; }
        protected IOtherTermsService OtherTermsService { get; private set; }

        // GET: MyTerms
        public ActionResult Index()
        {
            string loggedUserId = User.Identity.GetUserId();

            // SingleOrDefault throws if several users share the UserId and returns null when none
            // matches.
            var user = UserService.GetQueryable().SingleOrDefault(u => u.UserId == loggedUserId);

            // A missing user record ends the request with an exception rather than an empty list.
            if(user == null) { throw new NullReferenceException("Uživatel nenalezen!"); }

            List<OtherTermsDetailModel> models = getTerms(false, user.UserDataId);
            return View(models);
        }

        public ActionResult CompletedTerms()
        {
            string loggedUserId = User.Identity.GetUserId();

            var user = UserService.GetQueryable().SingleOrDefault(u => u.UserId == loggedUserId);

            if (user == null) { throw new NullReferenceException("Uživatel nenalezen!"); }

            List<OtherTermsDetailModel> models = getTerms(true, user.UserDataId);
            return View(models);
        }

        private List<OtherTermsDetailModel> getTerms(bool completed, int userDataId)
        {
            // The projection stays a query, so the date filter below is added to it before ToList
            // executes it.
            var terms = OtherTermsService.GetQueryable()
                        .Where(a => a.UserDataId == userDataId)
                        .Select(a => new OtherTermsDetailModel
                        {
                            Name = a.Name,
                            Description = a.Description,
                            Date = a.Date,
                            ProjectId = a.ProjectId,
                            ProjectName = a.Project.Name
                        });

            // A term dated exactly at request time counts as upcoming: at 10:00, a 10:00 term
            // shows in Index and a 9:59 term in CompletedTerms.
            if (completed)
            {
                DateTime date = DateTime.Now;
                terms = terms.Where(t => t.Date < date);
            }
            else
            {
                DateTime date = DateTime.Now;
                terms = terms.Where(t => t.Date >= date);
            }
            // No ordering is applied, so list order is whatever the source returns.
            return terms.ToList();
        }
    }
}
