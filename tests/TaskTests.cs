/*
 * Integration tests that drive the site over HTTP through signed-in browser sessions. A manager
 * creates projects, activities and terms and assigns them to a freshly created employee, and each
 * step is checked by reading list, detail or edit pages and matching a row's visible text. Every
 * name comes from Browser.Unique, so rows can be found among data that other tests in the shared
 * "site" collection also write. Assignment needs a user id from manager.UserId, which takes an
 * activity id, so term tests create a helper activity first. Deleting is checked in two steps: a
 * GET on the delete URL gives NotFound, and only the POST removes the item.
 */
using System.Net;
using Xunit;

namespace Tests;

/// <summary>Jobs 16-19: activities, terms, my tasks and my terms.</summary>
[Collection("site")]
public class TaskTests(Site site)
{
    /// <summary>
    /// Follows one activity from creation to deletion. The fresh list row must read name, project
    /// name, 8 and Ne; the edit below changes Estimate to 12 and Done to true, which the detail
    /// page then shows as 12 and Ano.
    /// </summary>
    [Fact]
    public async Task ActivitiesAreListedShownCreatedEditedAssignedUnassignedAndDeleted()
    {
        var manager = await site.SignedIn("Manager");
        var (_, user) = await site.NewUser("Employee");
        var projectName = Browser.Unique("Web");
        var project = await manager.NewProject(projectName);
        var name = Browser.Unique("Návrh");
        var id = await manager.NewActivity(name, project);
        Assert.Contains($"{name} {projectName} 8 Ne", (await manager.Get("OtherActivities")).RowText(name));

        // The edit posts the whole form, repeating the unchanged ProjectId and Name next to the
        // changed fields.
        await manager.Post($"OtherActivities/Edit/{id}", ("ProjectId", project.ToString()), ("Name", name), ("Description", "Grafika"), ("Estimate", "12"), ("Done", "true"));
        Assert.Contains("Odhad času 12 Hotovo Ano", (await manager.Get($"OtherActivities/Details/{id}")).Text);

        // UserId turns the employee's name into the id that the assign form expects, looking it up
        // through this activity.
        await manager.AssignActivity(id, await manager.UserId(id, user));
        Assert.Contains($"Řešitel {user}", (await manager.Get($"OtherActivities/Details/{id}")).Text);
        // The user name goes through Data.Escape before it is placed in the query string of the
        // filter.
        Assert.True((await manager.Get("OtherActivities?filterUserWorkinOn=" + Data.Escape(user))).HasRow(name));

        // Unassigning is a plain GET, and the result is checked only through the list row that
        // follows.
        await manager.Get($"OtherActivities/RemoveActivityToUser/{id}");
        Assert.DoesNotContain(user, (await manager.Get("OtherActivities")).RowText(name));

        // A GET on Delete returns 404, so the item is removed only by the POST on the next line.
        Assert.Equal(HttpStatusCode.NotFound, (await manager.Get($"OtherActivities/Delete/{id}")).Status);
        await manager.Post($"OtherActivities/Delete/{id}");
        Assert.False((await manager.Get("OtherActivities")).HasRow(name));
    }

    /// <summary>
    /// An empty user id must bring back the form with the validation message and a refilled user
    /// drop-down, which the option tag check confirms.
    /// </summary>
    [Fact]
    public async Task AssigningWithoutAUserIsRefusedWithItsMessage()
    {
        var manager = await site.SignedIn("Manager");
        var id = await manager.NewActivity(Browser.Unique("Nepřidělená"), await manager.NewProject(Browser.Unique("Projekt")));
        // AssignActivity returns the resulting page, and that page holds the refusal.
        var refused = await manager.AssignActivity(id, "");
        Assert.Contains("Prosím vyberte uživatele", refused.Text);
        Assert.Contains("<option value=\"", refused.Html);
    }

    /// <summary>
    /// A fixed future date keeps the check independent of the clock. The list must show it as
    /// 2027-03-15 14:30, placed before the project name.
    /// </summary>
    [Fact]
    public async Task TermsKeepTheirDateAndTimeAndAreListedShownEditedAssignedUnassignedAndDeleted()
    {
        var manager = await site.SignedIn("Manager");
        var (_, user) = await site.NewUser("Employee");
        var projectName = Browser.Unique("Audit");
        var project = await manager.NewProject(projectName);
        var name = Browser.Unique("Odevzdání");
        var id = await manager.NewTerm(name, project, new DateTime(2027, 3, 15, 14, 30, 0));
        Assert.Contains($"{name} 2027-03-15 14:30 {projectName}", (await manager.Get("OtherTerms")).RowText(name));

        // Date and Time are posted as separate fields, but the detail page shows them together as
        // "2027-04-01 09:15".
        await manager.Post($"OtherTerms/Edit/{id}", ("ProjectId", project.ToString()), ("Name", name), ("Description", "Posunuto"), ("Date", "2027-04-01"), ("Time", "09:15"));
        Assert.Contains("Datum 2027-04-01 09:15 Popis Posunuto", (await manager.Get($"OtherTerms/Details/{id}")).Text);
        // The match leaves out the closing quote, so the pre-filled time input may carry seconds
        // after 09:15.
        Assert.Contains("value=\"09:15", (await manager.Get($"OtherTerms/Edit/{id}")).Html);

        // This activity exists only so that UserId has an activity id through which it can find
        // the user.
        var activity = await manager.NewActivity(Browser.Unique("Pomocná"), project);
        await manager.AssignTerm(id, await manager.UserId(activity, user));
        Assert.Contains(user, (await manager.Get("OtherTerms")).RowText(name));
        await manager.Get($"OtherTerms/RemoveTermToUser/{id}");
        Assert.DoesNotContain(user, (await manager.Get("OtherTerms")).RowText(name));
        // An empty user id on a term is refused with the same message as on an activity.
        Assert.Contains("Prosím vyberte uživatele", (await manager.AssignTerm(id, "")).Text);

        Assert.Equal(HttpStatusCode.NotFound, (await manager.Get($"OtherTerms/Delete/{id}")).Status);
        await manager.Post($"OtherTerms/Delete/{id}");
        Assert.False((await manager.Get("OtherTerms")).HasRow(name));
    }

    /// <summary>
    /// The employee session signs in with the new user's email and the shared Site.Password.
    /// </summary>
    [Fact]
    public async Task AnAssignedTaskMovesBetweenOpenAndCompletedAndShowsItsProject()
    {
        var manager = await site.SignedIn("Manager");
        var (email, user) = await site.NewUser("Employee");
        var employee = await site.SignIn(email, Site.Password);
        var projectName = Browser.Unique("Můj projekt");
        var project = await manager.NewProject(projectName);
        var task = Browser.Unique("Můj úkol");
        var id = await manager.NewActivity(task, project);
        await manager.AssignActivity(id, await manager.UserId(id, user));

        Assert.True((await employee.Get("MyTasks")).HasRow(task));
        Assert.True((await employee.Get("MyTasks/MyProjects")).HasRow(projectName));
        Assert.Contains($"Projekt P-{projectName}: {projectName}", (await employee.Get($"MyTasks/MyProjectDetail/{project}")).Text);

        // CompleteTask answers with the open-task list, which must no longer contain the task; the
        // task then shows up under CompletedTask.
        var open = await employee.Get($"MyTasks/CompleteTask/{id}");
        Assert.False(open.HasRow(task));
        Assert.True((await employee.Get("MyTasks/CompletedTask")).HasRow(task));

        // ReturnTaskToWork answers with the completed list, and the task goes back to MyTasks.
        var completed = await employee.Get($"MyTasks/ReturnTaskToWork/{id}");
        Assert.False(completed.HasRow(task));
        Assert.True((await employee.Get("MyTasks")).HasRow(task));
    }

    /// <summary>
    /// The second employee, who owns no task in the project, gets 500 when completing the owner's
    /// task and 404 on the project detail page.
    /// </summary>
    [Fact]
    public async Task AUserCannotCompleteAnotherUsersTaskNorSeeAProjectWithoutOwnTasks()
    {
        var manager = await site.SignedIn("Manager");
        var (_, owner) = await site.NewUser("Employee");
        var other = await site.SignedIn("Employee");
        var project = await manager.NewProject(Browser.Unique("Cizí projekt"));
        var task = Browser.Unique("Cizí úkol");
        var id = await manager.NewActivity(task, project);
        await manager.AssignActivity(id, await manager.UserId(id, owner));

        Assert.Equal(HttpStatusCode.InternalServerError, (await other.Get($"MyTasks/CompleteTask/{id}")).Status);
        // The spaces around Ne make it match the done column as a whole word, which shows the task
        // stayed unfinished.
        Assert.Contains(" Ne ", (await manager.Get("OtherActivities")).RowText(task));
        Assert.Equal(HttpStatusCode.NotFound, (await other.Get($"MyTasks/MyProjectDetail/{project}")).Status);
    }

    /// <summary>
    /// Two terms are set one hour after and one hour before DateTime.Now. The one-hour margin keeps
    /// each term on its side of the split while the requests run.
    /// </summary>
    [Fact]
    public async Task MyTermsSplitComingFromPastAtThePresentMoment()
    {
        var manager = await site.SignedIn("Manager");
        var (email, user) = await site.NewUser("Employee");
        var employee = await site.SignIn(email, Site.Password);
        var project = await manager.NewProject(Browser.Unique("Termínový projekt"));
        // The user id is looked up once and then reused for both terms.
        var userId = await manager.UserId(await manager.NewActivity(Browser.Unique("Pomocná"), project), user);
        var coming = Browser.Unique("Za hodinu");
        var past = Browser.Unique("Před hodinou");
        foreach (var (name, when) in new[] { (coming, DateTime.Now.AddHours(1)), (past, DateTime.Now.AddHours(-1)) })
        {
            var id = await manager.NewTerm(name, project, when);
            await manager.AssignTerm(id, userId);
        }

        var comingList = await employee.Get("MyTerms");
        Assert.True(comingList.HasRow(coming));
        Assert.False(comingList.HasRow(past));
        var pastList = await employee.Get("MyTerms/CompletedTerms");
        Assert.True(pastList.HasRow(past));
        Assert.False(pastList.HasRow(coming));
    }
}
