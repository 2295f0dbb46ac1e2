/*
 * Xunit tests drive the site over HTTP, mostly as a freshly signed-in Manager, and check projects,
 * finances, invoices, invoice items and both category lists from creation to deletion. Each test
 * builds its own records under unique names through Data's helpers, so the tests that share the
 * one Site find their own rows. Results are checked in list row text, detail page text or raw
 * HTML, and by status code where the site's answer is itself the point. Two private helpers build
 * finance forms and read the summed amount from a finance detail page.
 */
using System.Net;
using Xunit;

namespace Tests;

/// <summary>Jobs 10-15: projects, finances, invoices, invoice items and the two category lists.</summary>
[Collection("site")]
public class ProjectTests(Site site)
{
    /// <summary>
    /// The project is created for a named customer so that its detail page can be checked for that
    /// customer. The list row has to show number, name, the two form dates and the task in that
    /// order.
    /// </summary>
    [Fact]
    public async Task ProjectsAreListedShownWithFinancesCreatedEditedAndDeleted()
    {
        var manager = await site.SignedIn("Manager");
        var customerName = Browser.Unique("Stavebniny");
        var customer = await manager.NewCustomer(customerName);
        var name = Browser.Unique("Sklad");
        var id = await manager.NewProject(name, customer);
        Assert.Contains($"P-{name} {name} 2026-01-05 2026-06-30 Dodávka", (await manager.Get("Project")).RowText(name));
        var finance = Browser.Unique("Záloha na sklad");
        // With payVat false the detail shows the plain 10000. Tying the finance to the project
        // lets the test check that deleting the project also removes it.
        await manager.Post("Finance/Create", FinanceForm(finance, id, "10000", payVat: false));
        var detail = await manager.Get($"Project/Detail/{id}");
        Assert.Contains($"Zákazník {customerName}", detail.Text);
        Assert.Contains($"{finance} 2026-03-10 Ano 10000", detail.Text);

        // The whole project form is posted again from ProjectForm, and Select swaps out only Task
        // and RatingPersonSupervising.
        await manager.Post($"Project/Edit/{id}", Data.ProjectForm(name, customer.ToString())
            .Select(f => f.Item1 == "Task" ? ("Task", "Montáž") : f.Item1 == "RatingPersonSupervising" ? (f.Item1, "Výborně") : f).ToArray());
        Assert.Contains("Montáž", (await manager.Get("Project")).RowText(name));
        Assert.Contains("Hodnocení vedoucího Výborně", (await manager.Get($"Project/Detail/{id}")).Text);
        // The edit form is checked as well, so that the saved rating comes back as the input's
        // value and not only as text on the detail page.
        Assert.Contains("value=\"Výborně\"", (await manager.Get($"Project/Edit/{id}")).Html);

        // Delete is a POST and must answer 200. The finance made above must then be gone from the
        // finance list together with the project.
        Assert.Equal(HttpStatusCode.OK, (await manager.Post($"Project/Delete/{id}")).Status);
        Assert.False((await manager.Get("Project")).HasRow(name));
        Assert.False((await manager.Get("Finance")).HasRow(finance));
    }

    /// <summary>
    /// Income is always true and Vat defaults to 21. DocumentNumber is the name with a prefix, and
    /// payVat is posted as the text true or false.
    /// </summary>
    private static (string, string)[] FinanceForm(string name, int projectId, string amount, bool payVat, string vat = "21") =>
    [
        ("ProjectId", projectId.ToString()), ("Name", name), ("DocumentNumber", "D-" + name), ("Date", "2026-03-10"),
        ("Income", "true"), ("Amount", amount), ("PayVat", payVat ? "true" : "false"), ("Vat", vat)
    ];

    [Fact]
    public async Task FinancesSumTheAmountAndVatWhenVatIsPaidAndAreListedEditedAndDeleted()
    {
        var manager = await site.SignedIn("Manager");
        // NewProject is called without a customer, so a customer and a tier are created along with
        // the project.
        var project = await manager.NewProject(Browser.Unique("Účetní projekt"));
        var name = Browser.Unique("Faktura za služby");
        await manager.Post("Finance/Create", FinanceForm(name, project, "1000", payVat: true));
        var list = await manager.Get("Finance?filterName=" + Data.Escape(name));
        var id = list.IdIn(name, @"Finance/Detail/(\d+)");
        // With payVat true the sum is the amount plus VAT: 1000 at 21 percent gives 1000 + 210 =
        // 1210.
        Assert.Equal("1210", AmountSum(await manager.Get($"Finance/Detail/{id}")));

        await manager.Post($"Finance/Edit/{id}", FinanceForm(name, project, "2000", payVat: false));
        // With VAT turned off the sum is the bare amount, 2000.
        Assert.Equal("2000", AmountSum(await manager.Get($"Finance/Detail/{id}")));
        await manager.Post($"Finance/Edit/{id}", FinanceForm(name, project, "2000", payVat: true, vat: "10"));
        // At 10 percent VAT the sum is 2000 + 200 = 2200.
        Assert.Equal("2200", AmountSum(await manager.Get($"Finance/Detail/{id}")));

        // A GET of the delete URL answers 404, so the record is removed only by the POST that
        // follows.
        Assert.Equal(HttpStatusCode.NotFound, (await manager.Get($"Finance/Delete/{id}")).Status);
        await manager.Post($"Finance/Delete/{id}");
        Assert.False((await manager.Get("Finance")).HasRow(name));
    }

    /// <summary>
    /// Captures the number inside the element with id amount-sum. Because the digit group is lazy
    /// and a trailing [.,]0+ is optional, a zero fraction is dropped: 1210.00 and 1210,00 both give
    /// 1210, while 1210,50 stays whole. When nothing matches, the result is an empty string and
    /// Assert.Equal fails.
    /// </summary>
    private static string AmountSum(Page detail) =>
        System.Text.RegularExpressions.Regex.Match(detail.Html, @"id=""amount-sum"">([\d.,]+?)(?:[.,]0+)?<").Groups[1].Value;

    [Fact]
    public async Task InvoicesAreListedShownWithItemsCreatedMovedToAnotherProjectAndDeleted()
    {
        var manager = await site.SignedIn("Manager");
        var first = Browser.Unique("První projekt");
        var second = Browser.Unique("Druhý projekt");
        // Two projects are made so that the invoice can be moved from the first to the second.
        var firstId = await manager.NewProject(first);
        var secondId = await manager.NewProject(second);
        var name = Browser.Unique("Faktura");
        var id = await manager.NewInvoice(name, firstId);
        Assert.Contains($"{name} {first} 2026-02-01 2026-02-15", (await manager.Get("Invoice")).RowText(name));
        // The item goes under a fresh category; on the invoice detail its row shows count 3 and
        // price 250 from ItemForm.
        await manager.NewItem("Šrouby", id, await manager.NewItemCategory(Browser.Unique("Spojovací materiál")));
        Assert.Contains("Šrouby 3 250", (await manager.Get($"Invoice/Details/{id}")).Text);

        await manager.Post($"Invoice/Edit/{id}", Data.InvoiceForm(name, secondId.ToString()));
        Assert.Contains(second, (await manager.Get("Invoice")).RowText(name));
        // After the move the first project is offered again on Invoice/Create, which the next test
        // shows happens only for projects without an invoice.
        Assert.Contains($">{first}</option>", (await manager.Get("Invoice/Create")).Html);

        await manager.Post($"Invoice/Delete/{id}");
        Assert.False((await manager.Get("Invoice")).HasRow(name));
        // Deleting the invoice frees the second project, so it is offered again as well.
        Assert.Contains($">{second}</option>", (await manager.Get("Invoice/Create")).Html);
    }

    [Fact]
    public async Task AnInvoiceIsOfferedOnlyForAProjectWithoutOneAndGoesWithItsProject()
    {
        var manager = await site.SignedIn("Manager");
        var name = Browser.Unique("Projekt s fakturou");
        var project = await manager.NewProject(name);
        Assert.Contains($">{name}</option>", (await manager.Get("Invoice/Create")).Html);
        var invoice = Browser.Unique("Jediná faktura");
        await manager.NewInvoice(invoice, project);
        // Once the project has an invoice, its option has to be gone from the create form.
        Assert.DoesNotContain($">{name}</option>", (await manager.Get("Invoice/Create")).Html);

        // Deleting the project must take its invoice with it.
        await manager.Post($"Project/Delete/{project}");
        Assert.False((await manager.Get("Invoice")).HasRow(invoice));
    }

    [Fact]
    public async Task InvoiceItemCategoriesShowTheirUsageAndCannotBeDeletedWhileUsed()
    {
        var manager = await site.SignedIn("Manager");
        var name = Browser.Unique("Materiál");
        var id = await manager.NewItemCategory(name);
        // A new category's row shows a usage count of 0. The spaces around it keep the match from
        // hitting a 0 inside another number.
        Assert.Contains(" 0 ", (await manager.Get("InvoiceItemCategory")).RowText(name));
        await manager.Post($"InvoiceItemCategory/Edit/{id}", ("Name", name + " stavební"), ("Description", "Cihly"));
        // The local name follows the rename, so that the later row lookups find the edited
        // category.
        name += " stavební";
        var invoice = await manager.NewInvoice(Browser.Unique("Faktura za materiál"), await manager.NewProject(Browser.Unique("Stavba")));
        var item = await manager.NewItem(Browser.Unique("Cihly"), invoice, id);
        // Once one item uses the category, its usage count reads 1.
        Assert.Contains("Cihly 1 ", (await manager.Get("InvoiceItemCategory")).RowText(name));

        // While the item exists, the delete POST answers 500 and the row stays.
        Assert.Equal(HttpStatusCode.InternalServerError, (await manager.Post($"InvoiceItemCategory/Delete/{id}")).Status);
        Assert.True((await manager.Get("InvoiceItemCategory")).HasRow(name));

        // Once the item is gone, the same delete answers 200 and the row disappears.
        await manager.Post($"InvoiceItem/Delete/{item}");
        Assert.Equal(HttpStatusCode.OK, (await manager.Post($"InvoiceItemCategory/Delete/{id}")).Status);
        Assert.False((await manager.Get("InvoiceItemCategory")).HasRow(name));
    }

    [Fact]
    public async Task AnySignedInUserListsCreatesEditsAndDeletesItemCategories()
    {
        // An Employee rather than a Manager does all four steps. A fresh Browser that has not
        // signed in is then sent to the sign-in page.
        var employee = await site.SignedIn("Employee");
        var name = Browser.Unique("Nářadí");
        await employee.Post("ItemCategory/Create", ("Name", name), ("Description", "Ruční"));
        // The list is read without a filter, so IdIn has to find the name among all item
        // categories.
        var id = (await employee.Get("ItemCategory")).IdIn(name, @"ItemCategory/Edit/(\d+)");
        await employee.Post($"ItemCategory/Edit/{id}", ("Name", name), ("Description", "Elektrické"));
        Assert.Contains("Elektrické", (await employee.Get("ItemCategory")).RowText(name));
        await employee.Post($"ItemCategory/Delete/{id}");
        Assert.False((await employee.Get("ItemCategory")).HasRow(name));
        Assert.Equal("/Account/Login", (await new Browser(site).Get("ItemCategory")).Url.AbsolutePath);
    }

    [Fact]
    public async Task InvoiceItemsAreListedShownCreatedEditedAndDeleted()
    {
        var manager = await site.SignedIn("Manager");
        var invoiceName = Browser.Unique("Faktura za položky");
        var invoice = await manager.NewInvoice(invoiceName, await manager.NewProject(Browser.Unique("Dodávka")));
        var categoryName = Browser.Unique("Služby");
        var name = Browser.Unique("Montáž");
        var id = await manager.NewItem(name, invoice, await manager.NewItemCategory(categoryName));
        // The list is filtered by invoice name. The row has to show invoice, category, count 3 and
        // price 250 in that order.
        Assert.Contains($"{invoiceName} {categoryName} 3 250", (await manager.Get("InvoiceItem?filterInvoiceName=" + Data.Escape(invoiceName))).RowText(name));
        Assert.Contains("Kód položky K-1", (await manager.Get($"InvoiceItem/Detail/{id}")).Text);

        var otherCategory = Browser.Unique("Doprava");
        var otherCategoryId = await manager.NewItemCategory(otherCategory);
        // Count is changed to 5 while the item moves to the other category, so the row has to show
        // the new category, 5 and the unchanged 250.
        await manager.Post($"InvoiceItem/Edit/{id}", Data.ItemForm(name, invoice.ToString(), otherCategoryId.ToString()).Select(f => f.Item1 == "Count" ? ("Count", "5") : f).ToArray());
        Assert.Contains($"{otherCategory} 5 250", (await manager.Get("InvoiceItem")).RowText(name));

        await manager.Post($"InvoiceItem/Delete/{id}");
        Assert.False((await manager.Get("InvoiceItem")).HasRow(name));
    }

    [Fact]
    public async Task FormsWithoutTheirProjectCustomerInvoiceOrCategoryAreRefusedWithTheControllersMessage()
    {
        // Each form is posted without its required parent, and the answer page has to carry the
        // controller's message; for the project the list must also lack the row.
        var manager = await site.SignedIn("Manager");
        var project = Browser.Unique("Bez zákazníka");
        Assert.Contains("Zadejte zákazníka", (await manager.Post("Project/CreateProject", Data.ProjectForm(project, ""))).Text);
        Assert.False((await manager.Get("Project")).HasRow(project));

        // Here the ProjectId field is left out entirely, while the invoice and item forms below
        // send their ids empty.
        Assert.Contains("Zadejte projekt", (await manager.Post("Finance/Create", FinanceForm("Bez projektu", 0, "1", false).Where(f => f.Item1 != "ProjectId").ToArray())).Text);
        Assert.Contains("Zadejte projekt", (await manager.Post("Invoice/Create", Data.InvoiceForm("Bez projektu", ""))).Text);

        // Both missing ids are reported together on one answer.
        var item = await manager.Post("InvoiceItem/Create", Data.ItemForm("Bez faktury", "", ""));
        Assert.Contains("Zadejte fakturu", item.Text);
        Assert.Contains("Zadejte kategorii", item.Text);

        var invoice = await manager.NewInvoice(Browser.Unique("Faktura k opravě"), await manager.NewProject(Browser.Unique("Oprava")));
        var category = await manager.NewItemCategory(Browser.Unique("Opravy"));
        var itemId = await manager.NewItem(Browser.Unique("Položka"), invoice, category);
        // An edit with an empty item name is refused, and the answer page shows the form again.
        var refused = await manager.Post($"InvoiceItem/Edit/{itemId}", Data.ItemForm("", invoice.ToString(), category.ToString()));
        Assert.Contains("Zadejte název položky", refused.Text);
        // Returns the value of the option marked selected inside the select named by list. The
        // tempered dot stops at the first </select>, so an option from a later list can't be
        // picked up, and (?s) lets the scan cross line breaks.
        string Chosen(string list) => System.Text.RegularExpressions.Regex.Match(refused.Html,
            $@"(?s)name=""{list}""(?:(?!</select>).)*<option selected=""selected"" value=""(\d+)""").Groups[1].Value;
        var corrected = Browser.Unique("Opravená položka");
        // The corrected item is posted to the refused page's own URL, using the invoice and
        // category that the redisplayed form kept selected.
        await manager.Post(refused.Url.PathAndQuery, Data.ItemForm(corrected, Chosen("InvoiceId"), Chosen("ItemCategoryId")));
        Assert.True((await manager.Get("InvoiceItem")).HasRow(corrected));
    }
}
