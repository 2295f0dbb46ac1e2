/*
 * Extension methods on Browser create site records by posting name/value form fields to a Create
 * action. Each then reads the new record's id from the list page, using a link pattern with one
 * digit group. The form builders return plain pairs, so tests can post them as they are or swap
 * single fields before an edit. When a parent id is left out, the creators chain: NewProject first
 * makes a customer, and NewCustomer first makes a tier. UserId, AssignActivity and AssignTerm work
 * on the assignment pages, where a user's id is the value of the option whose text is that user's
 * name.
 */
namespace Tests;

/// <summary>Records made through the site's forms, as a Manager fills them in; each returns the id that the list shows.</summary>
public static class Data
{
    /// <summary>
    /// Percent-encodes the value with Uri.EscapeDataString so that names with spaces or diacritics
    /// fit in a query string; a space, for example, becomes %20.
    /// </summary>
    public static string Escape(string value) => Uri.EscapeDataString(value);

    public static async Task<int> NewTier(this Browser manager, string name)
    {
        await manager.Post("DegreeOfCustomer/Create", ("Name", name), ("Description", "Stupeň"));
        // The list is asked with filterName set to the escaped name. The id is taken from the
        // row's Edit link, because this list's pattern names Edit rather than Detail.
        return (await manager.Get("DegreeOfCustomer?filterName=" + Escape(name))).IdIn(name, @"DegreeOfCustomer/Edit/(\d+)");
    }

    public static async Task<int> NewDivision(this Browser manager, string name)
    {
        await manager.Post("Division/CreateDivision", ("Name", name), ("Description", ""));
        // Unlike the other creators, this one reads the division list without a filter, so IdIn
        // has to find the name among all divisions; the description is posted empty.
        return (await manager.Get("Division")).IdIn(name, @"Division/Edit/(\d+)");
    }

    /// <summary>
    /// Only Name, FormalName and DegreeId vary; FormalName is the name plus a suffix. The tier id
    /// comes in as text because every form value is a string.
    /// </summary>
    public static (string, string)[] CustomerForm(string name, string tierId) =>
    [
        ("Name", name), ("FormalName", name + " s.r.o."), ("Description", "Odběratel"), ("Type", "firma"), ("Ic", "12345678"),
        ("Dic", ""), ("PhoneNumber", "777888999"), ("Vat", "true"), ("DegreeId", tierId), ("Street", "Dlouhá"),
        ("NumberOfDescriptive", "12"), ("City", "Brno"), ("Zip", "60200"), ("Country", "Česko")
    ];

    public static async Task<int> NewCustomer(this Browser manager, string name, int? tierId = null)
    {
        // With no tier given, a tier with a unique name is created first, so one call is enough to
        // make a customer; a tier id that is passed in is used as it is.
        tierId ??= await manager.NewTier(Browser.Unique("Stupeň"));
        // After ??= the tier id cannot be null, so the ! only silences the nullable warning on
        // ToString.
        await manager.Post("Customer/Create", CustomerForm(name, tierId.ToString()!));
        return (await manager.Get("Customer?filterName=" + Escape(name))).IdIn(name, @"Customer/Detail/(\d+)");
    }

    public static (string, string)[] ContactForm(string firstName, string lastName, string customerId) =>
    [
        ("CustomerId", customerId), ("FirstName", firstName), ("LastName", lastName), ("Email", "kontakt@zakaznik.example"),
        ("Phone", "601234567"), ("Function", "nákupčí"), ("Rights", "objednávky"), ("Street", "Krátká"),
        ("NumberOfDescriptive", "3"), ("City", "Olomouc"), ("Zip", "77900"), ("Country", "Česko")
    ];

    public static async Task<int> NewContact(this Browser manager, string lastName, int customerId)
    {
        // The first name is fixed, so the last name is the only varying part; it serves both as
        // the list filter and as the row text that IdIn looks for.
        await manager.Post("Employe/Create", ContactForm("Eva", lastName, customerId.ToString()));
        return (await manager.Get("Employe?filterLastName=" + Escape(lastName))).IdIn(lastName, @"Employe/Detail/(\d+)");
    }

    /// <summary>
    /// ProjectNumber is derived from the name, so a project named X gets the number P-X;
    /// ProjectTests expects exactly that text in the project's list row.
    /// </summary>
    public static (string, string)[] ProjectForm(string name, string customerId) =>
    [
        ("CustomerId", customerId), ("ProjectNumber", "P-" + name), ("Name", name), ("Description", "Cíl projektu"),
        ("Task", "Dodávka"), ("CreationDate", "2026-01-05"), ("EndDate", "2026-06-30"), ("DateOfAddressing", "2026-01-06"),
        ("DateOfSubmission", "2026-06-01"), ("DateOfCustomerReplies", "2026-06-15"), ("DealerNote", ""),
        ("BusinessMethods", ""), ("RatingPersonResponsible", ""), ("RatingPersonSupervising", ""), ("CustomerFeedback", "")
    ];

    public static async Task<int> NewProject(this Browser manager, string name, int? customerId = null)
    {
        // A missing customer is made here, and NewCustomer in turn makes a tier, so
        // NewProject(name) on its own creates three records.
        customerId ??= await manager.NewCustomer(Browser.Unique("Zákazník"));
        await manager.Post("Project/CreateProject", ProjectForm(name, customerId.ToString()!));
        return (await manager.Get("Project?filterName=" + Escape(name))).IdIn(name, @"Project/Detail/(\d+)");
    }

    public static (string, string)[] InvoiceForm(string name, string projectId) =>
    [
        ("ProjectId", projectId), ("Name", name), ("DateOfIssue", "2026-02-01"), ("DueDate", "2026-02-15"),
        ("Paid", "1500"), ("PaymentMethod", "převodem")
    ];

    public static async Task<int> NewInvoice(this Browser manager, string name, int projectId)
    {
        await manager.Post("Invoice/Create", InvoiceForm(name, projectId.ToString()));
        // For invoices the pattern names the Details action, as it does for activities and terms,
        // whereas customers, contacts, projects and items use Detail.
        return (await manager.Get("Invoice?filterName=" + Escape(name))).IdIn(name, @"Invoice/Details/(\d+)");
    }

    public static async Task<int> NewItemCategory(this Browser manager, string name)
    {
        await manager.Post("InvoiceItemCategory/Create", ("Name", name), ("Description", "Kategorie"));
        return (await manager.Get("InvoiceItemCategory?filterName=" + Escape(name))).IdIn(name, @"InvoiceItemCategory/Edit/(\d+)");
    }

    /// <summary>
    /// Count and Prize are fixed at 3 and 250, the figures the tests expect in list rows; CompanyId
    /// is a fixed code that the item detail page is checked for.
    /// </summary>
    public static (string, string)[] ItemForm(string name, string invoiceId, string categoryId) =>
    [
        ("InvoiceId", invoiceId), ("ItemCategoryId", categoryId), ("Name", name), ("Description", "Položka"),
        ("Count", "3"), ("Prize", "250"), ("CompanyId", "K-1")
    ];

    public static async Task<int> NewItem(this Browser manager, string name, int invoiceId, int categoryId)
    {
        await manager.Post("InvoiceItem/Create", ItemForm(name, invoiceId.ToString(), categoryId.ToString()));
        return (await manager.Get("InvoiceItem?filterName=" + Escape(name))).IdIn(name, @"InvoiceItem/Detail/(\d+)");
    }

    public static async Task<int> NewActivity(this Browser manager, string name, int projectId)
    {
        // Estimate 8 and Done false produce the open task with estimate 8 that the dashboard test
        // looks for.
        await manager.Post("OtherActivities/Create", ("ProjectId", projectId.ToString()), ("Name", name),
            ("Description", "Úkol"), ("Estimate", "8"), ("Done", "false"));
        return (await manager.Get("OtherActivities?filterName=" + Escape(name))).IdIn(name, @"OtherActivities/Details/(\d+)");
    }

    public static async Task<int> NewTerm(this Browser manager, string name, int projectId, DateTime when)
    {
        // The moment is split into two fields, formatted yyyy-MM-dd and HH:mm; a time of 14:30
        // posts the Time field as 14:30.
        await manager.Post("OtherTerms/Create", ("ProjectId", projectId.ToString()), ("Name", name), ("Description", "Termín"),
            ("Date", when.ToString("yyyy-MM-dd")), ("Time", when.ToString("HH:mm")));
        return (await manager.Get("OtherTerms?filterName=" + Escape(name))).IdIn(name, @"OtherTerms/Details/(\d+)");
    }

    /// <summary>The id of a user, as the task and term assignment lists offer it.</summary>
    public static async Task<string> UserId(this Browser manager, int activityId, string userName)
    {
        var page = await manager.Get($"OtherActivities/AddActivityToUser/{activityId}");
        // userName has to equal the option text exactly. If no option matches, Groups[1].Value is
        // an empty string, which the assign methods then post as UserDataId.
        return System.Text.RegularExpressions.Regex.Match(page.Html, $"<option value=\"(\\d+)\">{userName}</option>").Groups[1].Value;
    }

    /// <summary>Assigns the activity to the user (UserDataId; empty for none chosen).</summary>
    public static Task<Page> AssignActivity(this Browser manager, int activityId, string userId) =>
        manager.Post($"OtherActivities/AddActivityToUser/{activityId}", ("OtherActivitiesId", activityId.ToString()), ("UserDataId", userId));

    /// <summary>Assigns the term to the user (UserDataId; empty for none chosen).</summary>
    public static Task<Page> AssignTerm(this Browser manager, int termId, string userId) =>
        manager.Post($"OtherTerms/AddTermToUser/{termId}", ("OtherTermsId", termId.ToString()), ("UserDataId", userId));
}
