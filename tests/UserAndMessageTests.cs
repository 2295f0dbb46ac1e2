/*
 * Integration tests for user administration by the admin and for messages between users. A user is
 * created by posting the full form that UserForm builds, then found in the UserData list by email,
 * and its numeric id is read from the row's detail link. Message recipients are chosen by ids read
 * from the send form's drop-down through RecipientId. Separate sessions signed in as each
 * participant check the sender's and the recipients' side of every message. The last test deletes
 * a user and checks what happens to their messages, tasks, terms and sign-in.
 */
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests;

/// <summary>Jobs 5 and 20: user administration and messages.</summary>
[Collection("site")]
public class UserAndMessageTests(Site site)
{
    /// <summary>
    /// Role goes in ListValue, and an empty division means none. The fixed name, phone and
    /// description are the values the assertions look for.
    /// </summary>
    private static (string, string)[] UserForm(string email, string role, string division = "") =>
    [
        ("Email", email), ("Password", Site.Password), ("ConfirmPassword", Site.Password), ("ListValue", role),
        ("DivisionId", division), ("FirstName", "Petr"), ("LastName", "Svoboda"), ("PhoneNumber", "602111222"), ("Description", "Účetní")
    ];

    /// <summary>
    /// IdIn finds the row that contains the email and reads the number from its UserData/Detail
    /// link.
    /// </summary>
    private static int UserDataId(Page list, string email) => list.IdIn(email, @"UserData/Detail/(\d+)");

    [Fact]
    public async Task UsersAreListedShownCreatedWithRoleAndDivisionEditedAndDeleted()
    {
        var admin = await site.Admin();
        var manager = await site.SignedIn("Manager");
        var divisionId = await manager.NewDivision(Browser.Unique("Obchod"));
        // Trim strips surrounding whitespace from the unique suffix, so the address contains no
        // spaces.
        var email = $"petr{Browser.Unique("").Trim()}@firma.example";

        await admin.Post("UserData/Create", UserForm(email, "Manager", divisionId.ToString()));
        var list = await admin.Get("UserData?filterEmail=" + Data.Escape(email));
        Assert.Contains($"Petr Svoboda {email} 602111222", list.RowText(email));
        var id = UserDataId(list, email);
        Assert.Contains("Telefon 602111222 Popis Účetní", (await admin.Get($"UserData/Detail/{id}")).Text);

        var edit = await admin.Get($"UserData/Edit/{id}");
        Assert.Contains("Role: Manager", edit.Text);
        // Assert.Matches reads the expected text as a regex, and the pattern needs selected to
        // come before value in the chosen option.
        Assert.Matches($"<option selected=\"selected\" value=\"{divisionId}\">", edit.Html);

        // Email and role are not posted here, so the list still shows the same email. Clearing
        // DivisionId must leave no option selected.
        await admin.Post($"UserData/Edit/{id}", ("DivisionId", ""), ("FirstName", "Pavel"), ("LastName", "Svoboda"), ("PhoneNumber", "+420602333444"), ("Description", ""));
        Assert.Contains($"Pavel Svoboda {email} +420602333444", (await admin.Get("UserData")).RowText(email));
        Assert.DoesNotContain("selected", (await admin.Get($"UserData/Edit/{id}")).Html);

        Assert.Equal(HttpStatusCode.OK, (await admin.Post($"UserData/Delete/{id}")).Status);
        Assert.False((await admin.Get("UserData")).HasRow(email));
    }

    /// <summary>
    /// Three refusals in turn: an email already in use, a missing role, and a save that fails
    /// because it points at a division deleted just before.
    /// </summary>
    [Fact]
    public async Task ATakenEmailAMissingRoleAndAFailedSaveAreRefusedOnTheForm()
    {
        var admin = await site.Admin();
        var (email, _) = await site.NewUser("Employee");
        Assert.Contains("Uživatel s tímto emailem již existuje", (await admin.Post("UserData/Create", UserForm(email, "Employee"))).Text);

        // The same address is reused for the third case, since the role-less attempt never created
        // the user.
        var roleless = $"bezrole{Browser.Unique("").Trim()}@firma.example";
        var refused = await admin.Post("UserData/Create", UserForm(roleless, ""));
        Assert.Contains("Vyberte roli uživatele", refused.Text);
        Assert.False((await admin.Get("UserData")).HasRow(roleless));

        var manager = await site.SignedIn("Manager");
        var divisionId = await manager.NewDivision(Browser.Unique("Zrušené oddělení"));
        await manager.Post($"Division/Delete/{divisionId}");
        var failed = await admin.Post("UserData/Create", UserForm(roleless, "Employee", divisionId.ToString()));
        // The failed save ends on the create path rather than on the list.
        Assert.Equal("/UserData/Create", failed.Url.AbsolutePath);
        Assert.False((await admin.Get("UserData")).HasRow(roleless));
    }

    /// <summary>
    /// The role decides both the menu and the access rights. Manager sees Zákazníci but not
    /// Uživatelé and is sent to login for UserData; Employee sees Moje úkoly and is sent to login
    /// for Customer.
    /// </summary>
    [Fact]
    public async Task ANewUserSignsInWithTheGivenPasswordAndHasTheChosenRole()
    {
        var (managerEmail, _) = await site.NewUser("Manager");
        var manager = await site.SignIn(managerEmail, Site.Password);
        var home = await manager.Get("");
        Assert.Contains("Zákazníci", home.Text);
        Assert.DoesNotContain("Uživatelé", home.Text);
        Assert.Equal("/Customer", (await manager.Get("Customer")).Url.AbsolutePath);
        Assert.Equal("/Account/Login", (await manager.Get("UserData")).Url.AbsolutePath);

        var employee = await site.SignedIn("Employee");
        home = await employee.Get("");
        Assert.Contains("Moje úkoly", home.Text);
        Assert.DoesNotContain("Zákazníci", home.Text);
        Assert.Equal("/Account/Login", (await employee.Get("Customer")).Url.AbsolutePath);
        Assert.Equal("/MyTasks", (await employee.Get("MyTasks")).Url.AbsolutePath);
    }

    /// <summary>
    /// The email is regex-escaped, so its dots match only literally. If no option matches,
    /// Groups[1].Value is an empty string.
    /// </summary>
    private static async Task<string> RecipientId(Browser browser, string email) =>
        Regex.Match((await browser.Get("Message/SendMessage")).Html, $"<option value=\"(\\d+)\">{Regex.Escape(email)}</option>").Groups[1].Value;

    [Fact]
    public async Task AMessageToTwoUsersReachesBothIsReadAndRepliedToAndDeleted()
    {
        var (authorEmail, _) = await site.NewUser("Manager");
        var (firstEmail, _) = await site.NewUser("Employee");
        var (secondEmail, _) = await site.NewUser("Employee");
        var author = await site.SignIn(authorEmail, Site.Password);
        var first = await site.SignIn(firstEmail, Site.Password);
        var second = await site.SignIn(secondEmail, Site.Password);
        var subject = Browser.Unique("Porada");

        // SelectedUserDataId is repeated once per recipient, so one post reaches both users.
        await author.Post("Message/SendMessage", ("SelectedUserDataId", await RecipientId(author, firstEmail)),
            ("SelectedUserDataId", await RecipientId(author, secondEmail)), ("Subject", subject), ("Text", "Zítra v 9 hodin."));

        var sent = await author.Get("Message/SendedMessages");
        // The sent list has one line per recipient, each still marked unread.
        Assert.Contains($"{firstEmail} {subject} Nepřečtená", sent.Text);
        Assert.Contains($"{secondEmail} {subject} Nepřečtená", sent.Text);
        Assert.Contains($"{authorEmail} {subject} Nepřečtená", (await second.Get("Message")).RowText(subject));
        Assert.Contains("Nepřečtené zprávy : 1", (await first.Get("")).Text);

        var inbox = await first.Get("Message");
        // The message id is read from the messageId link in the recipient's inbox row.
        var messageId = inbox.IdIn(subject, @"messageId=(\d+)");
        var detail = await first.Get($"Message/MessageDetail?messageId={messageId}");
        Assert.Contains("Zítra v 9 hodin.", detail.Text);
        // Opening the detail marks the message read: the counter drops to 0 and the row reads
        // Přečtená. The reply button shows only for the recipient and not for the author on the
        // same id.
        Assert.Contains("Odpovědět", detail.Text);
        Assert.Contains("Nepřečtené zprávy : 0", (await first.Get("")).Text);
        Assert.Contains(" Přečtená", (await first.Get("Message")).RowText(subject));
        Assert.DoesNotContain("Odpovědět", (await author.Get($"Message/MessageDetail?messageId={messageId}")).Text);

        // The reply form needs the hidden AddressId field from the detail page, which the regex
        // reads out.
        var addressId = Regex.Match(detail.Html, "name=\"AddressId\"[^>]*value=\"(\\d+)\"").Groups[1].Value;
        await first.Post("Message/ReplyToMessage", ("AddressId", addressId), ("Subject", "Re: " + subject), ("MsgText", "Budu tam."));
        Assert.Contains($"{firstEmail} Re: {subject}", (await author.Get("Message")).RowText("Re: " + subject));

        // Delete works only by POST and removes the message from the first recipient's inbox only;
        // the second recipient still has it.
        Assert.Equal(HttpStatusCode.NotFound, (await first.Get($"Message/DeleteMessage?msgId={messageId}")).Status);
        Assert.Equal(HttpStatusCode.OK, (await first.Post($"Message/DeleteMessage?msgId={messageId}")).Status);
        Assert.False((await first.Get("Message")).HasRow(subject));
        Assert.True((await second.Get("Message")).HasRow(subject));
    }

    [Fact]
    public async Task SendingWithNoRecipientIsRefused()
    {
        var manager = await site.SignedIn("Manager");
        // No SelectedUserDataId is posted. The form must come back with the message and still hold
        // the typed subject.
        var refused = await manager.Post("Message/SendMessage", ("Subject", "Nikomu"), ("Text", "Text"));
        Assert.Contains("Prosím, vyberte email", refused.Text);
        Assert.Contains("Nikomu", refused.Html);
    }

    [Fact]
    public async Task DeletingAUserRemovesTheirMessagesUnlinksTheirTasksAndTermsAndEndsTheirSignIn()
    {
        var admin = await site.Admin();
        var (managerEmail, _) = await site.NewUser("Manager");
        var manager = await site.SignIn(managerEmail, Site.Password);
        var (email, user) = await site.NewUser("Employee");
        var employee = await site.SignIn(email, Site.Password);
        var project = await manager.NewProject(Browser.Unique("Projekt odcházejícího"));
        var task = Browser.Unique("Úkol odcházejícího");
        var activity = await manager.NewActivity(task, project);
        // The same id serves for assignments, as a message recipient id and as the UserData id
        // that is deleted below.
        var userId = await manager.UserId(activity, user);
        await manager.AssignActivity(activity, userId);
        var term = Browser.Unique("Termín odcházejícího");
        var termId = await manager.NewTerm(term, project, DateTime.Now.AddDays(3));
        await manager.AssignTerm(termId, userId);
        var toUser = Browser.Unique("Pro odcházejícího");
        var fromUser = Browser.Unique("Od odcházejícího");
        await manager.Post("Message/SendMessage", ("SelectedUserDataId", userId), ("Subject", toUser), ("Text", "Text"));
        await employee.Post("Message/SendMessage", ("SelectedUserDataId", await RecipientId(employee, managerEmail)), ("Subject", fromUser), ("Text", "Text"));
        Assert.True((await manager.Get("Message")).HasRow(fromUser));

        Assert.Equal(HttpStatusCode.OK, (await admin.Post($"UserData/Delete/{userId}")).Status);

        // Both messages disappear from the manager's sent list and inbox, while the task and the
        // term stay in place without the user.
        Assert.False((await manager.Get("Message/SendedMessages")).HasRow(toUser));
        Assert.False((await manager.Get("Message")).HasRow(fromUser));
        var activities = await manager.Get("OtherActivities");
        Assert.True(activities.HasRow(task));
        Assert.DoesNotContain(user, activities.RowText(task));
        var terms = await manager.Get("OtherTerms");
        Assert.True(terms.HasRow(term));
        Assert.DoesNotContain(user, terms.RowText(term));
        // A fresh, unsigned Browser shows that the deleted user's old credentials are rejected.
        Assert.Contains("Neplatný e-mail nebo heslo.", (await new Browser(site).Post("Account/Login", ("email", email), ("password", Site.Password))).Text);
    }
}
