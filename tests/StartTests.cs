/*
 * Xunit tests check how the site is entered: anonymous requests redirect to sign-in, the site
 * starts with the native library at the top of bin, the administrator is created only once,
 * sign-in and sign-out work, and the dashboard shows the user's items. Most tests use the shared
 * Site; one starts a Site of its own and disposes it. The dashboard test gives a new employee a
 * task, a future term, a past term and a message, then reads that employee's dashboard.
 */
using System.Net;
using Xunit;

namespace Tests;

/// <summary>Jobs 1-4: the start, the first administrator, signing in and out, the dashboard.</summary>
[Collection("site")]
public class StartTests(Site site)
{
    [Fact]
    public async Task AnonymousRequestsGoToTheSignInPage()
    {
        var browser = new Browser(site);
        // Every path, the root included, has to land on /Account/Login and show the sign-in page's
        // text.
        foreach (var path in new[] { "", "Customer", "MyTasks", "Message/SendMessage" })
        {
            var page = await browser.Get(path);
            Assert.Equal("/Account/Login", page.Url.AbsolutePath);
            Assert.Contains("Přihlášení", page.Text);
        }
    }

    [Fact]
    public async Task TheSiteStartsWithANativeLibraryAtTheTopOfBin()
    {
        // This Site has its own copy and its own ports; using disposes it when the test ends.
        using var own = Site.WithNativeLibraryInBin();
        Assert.Contains("Přihlášení", (await new Browser(own).Get("")).Text);
    }

    [Fact]
    public async Task AddAdminMakesTheAdministratorOnceAndASecondCallRefuses()
    {
        // The first answer was captured when the shared Site started, so it belongs to the call
        // that created the administrator, and it must not echo the password.
        Assert.Contains("Adminitrátor byl vytvořen", site.FirstAddAdminAnswer);
        Assert.DoesNotContain(Site.AdminPassword, site.FirstAddAdminAnswer);
        var again = await new Browser(site).Get("Home/AddAdmin");
        Assert.Contains("Adminitrátor již existuje", again.Text);
        // Signing in with the stored credentials shows that the administrator created by that
        // first call works.
        var home = await (await site.Admin()).Get("");
        Assert.Contains("Odhlásit (admin@admin.example)", home.Text);
    }

    [Fact]
    public async Task AWrongPasswordIsRefusedAndTheRightOneSignsInAndOut()
    {
        var browser = new Browser(site);
        var refused = await browser.Post("Account/Login", ("email", Site.AdminEmail), ("password", "spatne"));
        Assert.Contains("Neplatný e-mail nebo heslo.", refused.Text);
        // After the refused login the browser is still signed out.
        Assert.Equal("/Account/Login", (await browser.Get("")).Url.AbsolutePath);

        // returnUrl sends the browser to /UserData once the sign-in succeeds.
        var signedIn = await browser.Post("Account/Login", ("email", Site.AdminEmail), ("password", Site.AdminPassword), ("returnUrl", "/UserData"));
        Assert.Equal("/UserData", signedIn.Url.AbsolutePath);
        Assert.Contains("Přehled", (await browser.Get("")).Text);

        // A GET of LogOff ends on the sign-in page, and the root then redirects there again.
        var signedOut = await browser.Get("Account/LogOff");
        Assert.Equal("/Account/Login", signedOut.Url.AbsolutePath);
        Assert.Equal("/Account/Login", (await browser.Get("")).Url.AbsolutePath);
    }

    [Fact]
    public async Task TheDashboardCountsAndListsTheUsersUnreadMessagesOpenTasksAndComingTerms()
    {
        var manager = await site.SignedIn("Manager");
        var (email, name) = await site.NewUser("Employee");
        var employee = await site.SignIn(email, Site.Password);
        var project = await manager.NewProject(Browser.Unique("Přehledový projekt"));
        var task = Browser.Unique("Úkol na přehledu");
        var activity = await manager.NewActivity(task, project);
        // The employee's id is read from the activity's assignment list by the name NewUser
        // returned; that one id assigns the task and both terms and addresses the message.
        var userId = await manager.UserId(activity, name);
        await manager.AssignActivity(activity, userId);
        var meeting = Browser.Unique("Schůzka na přehledu");
        var term = await manager.NewTerm(meeting, project, DateTime.Now.AddDays(10));
        await manager.AssignTerm(term, userId);
        // A term ten days back is assigned as well, so a count of 1 coming terms shows that past
        // terms are left out.
        var pastTerm = await manager.NewTerm(Browser.Unique("Minulá schůzka"), project, DateTime.Now.AddDays(-10));
        await manager.AssignTerm(pastTerm, userId);
        await manager.Post("Message/SendMessage", ("SelectedUserDataId", userId), ("Subject", "Porada v pondělí"), ("Text", "Přijďte prosím."));

        var dashboard = await employee.Get("");

        // Each count reads 1: one unread message, one open task, and only the future term.
        Assert.Contains("Nepřečtené zprávy : 1 Porada v pondělí", dashboard.Text);
        Assert.Contains($"Otevřené úkoly : 1 {task} (Odhad času: 8)", dashboard.Text);
        Assert.Contains($"Nadcházející termíny : 1 {meeting}", dashboard.Text);
        Assert.Contains("O aplikaci Intranet firmy", (await employee.Get("Home/About")).Text);
        Assert.Contains("Kontakt S dotazy", (await employee.Get("Home/Contact")).Text);
    }
}
