/*
 * Drives the site over HTTP as a signed-in Manager for divisions, customer tiers, customers and
 * contact persons. Each test creates its own records under Browser.Unique names, so tests sharing
 * the "site" collection never meet each other's rows. Each test then reads the list or detail
 * pages back through Page's row lookup, which matches a cell's whole text. Posts follow redirects,
 * so a status checked here is that of the final page.
 */
using System.Net;
using Xunit;

namespace Tests;

/// <summary>Jobs 6-9: divisions, customer tiers, customers and their contact persons.</summary>
[Collection("site")]
public class CustomerTests(Site site)
{
    [Fact]
    public async Task DivisionsAreListedCreatedEditedAndDeleted()
    {
        var manager = await site.SignedIn("Manager");
        // Unique adds a counter shared by all tests in the run, giving names such as "Vývoj 3".
        var name = Browser.Unique("Vývoj");
        await manager.Post("Division/CreateDivision", ("Name", name), ("Description", "Programátoři"));
        var list = await manager.Get("Division");
        // RowText finds the row whose cell equals the name exactly, so the description is checked
        // in that same row.
        Assert.Contains("Programátoři", list.RowText(name));
        // The pattern's group captures the number from the row's Edit link.
        var id = list.IdIn(name, @"Division/Edit/(\d+)");

        var renamed = name + " a testy";
        await manager.Post($"Division/Edit/{id}", ("Name", renamed), ("Description", "Programátoři a testeři"));
        Assert.Contains("Programátoři a testeři", (await manager.Get("Division")).RowText(renamed));

        Assert.Equal(HttpStatusCode.OK, (await manager.Post($"Division/Delete/{id}")).Status);
        Assert.False((await manager.Get("Division")).HasRow(renamed));
    }

    [Fact]
    public async Task TiersAreListedWithTheirUsageAndCreatedEditedAndDeleted()
    {
        var manager = await site.SignedIn("Manager");
        var name = Browser.Unique("Zlatý");
        var id = await manager.NewTier(name);
        // The 0 is the tier's usage, which ATierInUseCannotBeDeleted sees turn to 1 once a
        // customer has the tier.
        Assert.Equal($"{name} Stupeň 0 Upravit | Smazat", (await manager.Get("DegreeOfCustomer")).RowText(name).Trim());

        await manager.Post($"DegreeOfCustomer/Edit/{id}", ("Name", name + " plus"), ("Description", "Nejlepší"));
        Assert.Contains("Nejlepší", (await manager.Get("DegreeOfCustomer")).RowText(name + " plus"));

        await manager.Post($"DegreeOfCustomer/Delete/{id}");
        Assert.False((await manager.Get("DegreeOfCustomer")).HasRow(name + " plus"));
    }

    [Fact]
    public async Task ATierInUseCannotBeDeleted()
    {
        var manager = await site.SignedIn("Manager");
        var name = Browser.Unique("Stříbrný");
        var tier = await manager.NewTier(name);
        await manager.NewCustomer(Browser.Unique("Odběratel"), tier);
        // The spaces around 1 stop it from matching a digit inside the unique name itself, such as
        // "Stříbrný 12".
        Assert.Contains(" 1 ", (await manager.Get("DegreeOfCustomer")).RowText(name));

        // A tier still in use makes the delete fail with status 500, and its row remains.
        Assert.Equal(HttpStatusCode.InternalServerError, (await manager.Post($"DegreeOfCustomer/Delete/{tier}")).Status);
        Assert.True((await manager.Get("DegreeOfCustomer")).HasRow(name));
    }

    [Fact]
    public async Task CustomersAreListedShownCreatedEditedAndDeleted()
    {
        var manager = await site.SignedIn("Manager");
        var tierName = Browser.Unique("Bronzový");
        var tier = await manager.NewTier(tierName);
        var name = Browser.Unique("Pekárna");
        var id = await manager.NewCustomer(name, tier);
        // The rest of the expected row text comes from the fields that Data.CustomerForm fills.
        Assert.Contains($"{name} s.r.o. 12345678", (await manager.Get("Customer")).RowText(name));
        var detail = await manager.Get($"Customer/Detail/{id}");
        Assert.Contains($"Stupeň zákazníka {tierName}", detail.Text);
        Assert.Contains("Adresa Dlouhá 12, 60200 Brno, Česko", detail.Text);

        // Keeps every field of the form but swaps in a new name, city and phone number.
        var form = Data.CustomerForm(name + " Nová", tier.ToString())
            .Select(f => f.Item1 == "City" ? ("City", "Praha") : f.Item1 == "PhoneNumber" ? ("PhoneNumber", "+420777888999") : f).ToArray();
        await manager.Post($"Customer/Edit/{id}", form);
        detail = await manager.Get($"Customer/Detail/{id}");
        Assert.Contains("Dlouhá 12, 60200 Praha", detail.Text);
        Assert.Contains("Telefon +420777888999", detail.Text);
        Assert.Contains($"value=\"{name} Nová\"", (await manager.Get($"Customer/Edit/{id}")).Html);

        // A GET to Delete finds nothing, so only a POST deletes.
        Assert.Equal(HttpStatusCode.NotFound, (await manager.Get($"Customer/Delete/{id}")).Status);
        Assert.Equal(HttpStatusCode.OK, (await manager.Post($"Customer/Delete/{id}")).Status);
        Assert.False((await manager.Get("Customer")).HasRow(name + " Nová"));
    }

    [Fact]
    public async Task DeletingACustomerDeletesItsProjectsTheirInvoicesAndItsContacts()
    {
        var manager = await site.SignedIn("Manager");
        var customer = await manager.NewCustomer(Browser.Unique("Rušený zákazník"));
        var project = Browser.Unique("Projekt rušeného");
        var invoice = Browser.Unique("Faktura rušeného");
        var contact = Browser.Unique("Kontaktní");
        await manager.NewInvoice(invoice, await manager.NewProject(project, customer));
        await manager.NewContact(contact, customer);

        await manager.Post($"Customer/Delete/{customer}");

        Assert.False((await manager.Get("Project")).HasRow(project));
        Assert.False((await manager.Get("Invoice")).HasRow(invoice));
        // Contact persons are listed under Employe.
        Assert.False((await manager.Get("Employe")).HasRow(contact));
    }

    [Fact]
    public async Task ACustomerWithoutATierOrWithARequiredFieldEmptyIsRefusedWithTheModelsMessage()
    {
        var manager = await site.SignedIn("Manager");
        var tier = await manager.NewTier(Browser.Unique("Stupeň"));
        var name = Browser.Unique("Odmítnutý");

        // An empty tier value brings two different messages.
        var withoutTier = await manager.Post("Customer/Create", Data.CustomerForm(name, ""));
        Assert.Contains("Vyberte stupeň zákazníka", withoutTier.Text);
        Assert.Contains("Zadejte stupeň zákazníka", withoutTier.Text);

        // Here the City field is left out entirely. The form shown again still carries the name
        // that was typed.
        var withoutCity = await manager.Post("Customer/Create", Data.CustomerForm(name, tier.ToString()).Where(f => f.Item1 != "City").ToArray());
        Assert.Contains("Zadejte město", withoutCity.Text);
        Assert.Contains($"value=\"{name}\"", withoutCity.Html);

        // Neither refused post may have created a row.
        Assert.False((await manager.Get("Customer")).HasRow(name));
    }

    [Fact]
    public async Task AListFilterMatchesTheWholeNameOnly()
    {
        var manager = await site.SignedIn("Manager");
        var name = Browser.Unique("Platinový");
        await manager.NewTier(name);
        Assert.True((await manager.Get("DegreeOfCustomer?filterName=" + Data.Escape(name))).HasRow(name));
        // The bare prefix is shared by every tier this test creates, yet it matches none of them,
        // so the filter compares whole names.
        Assert.False((await manager.Get("DegreeOfCustomer?filterName=Platinový")).HasRow(name));
    }

    [Fact]
    public async Task ContactPersonsAreListedShownCreatedEditedAndDeleted()
    {
        var manager = await site.SignedIn("Manager");
        var customerName = Browser.Unique("Truhlářství");
        var customer = await manager.NewCustomer(customerName);
        var lastName = Browser.Unique("Dvořáková");
        var id = await manager.NewContact(lastName, customer);
        Assert.Contains("Eva", (await manager.Get("Employe")).RowText(lastName));
        var detail = await manager.Get($"Employe/Detail/{id}");
        Assert.Contains($"Zákazník {customerName}", detail.Text);
        Assert.Contains("Krátká 3, 77900 Olomouc", detail.Text);

        // An empty first name is refused, and the form shown again keeps the customer selected.
        var refused = await manager.Post($"Employe/Edit/{id}", Data.ContactForm("", lastName, customer.ToString()));
        Assert.Contains($"<option selected=\"selected\" value=\"{customer}\">{customerName}</option>", refused.Html);
        var form = Data.ContactForm("Jana", lastName, customer.ToString()).Select(f => f.Item1 == "Phone" ? ("Phone", "0601234567") : f).ToArray();
        // Posts the corrected form to the URL where the refused form ended up after redirects.
        await manager.Post(refused.Url.PathAndQuery, form);
        Assert.Contains("Jana", (await manager.Get("Employe?filterFirstName=Jana")).RowText(lastName));
        Assert.Contains("0601234567", (await manager.Get("Employe")).RowText(lastName));

        await manager.Post($"Employe/Delete/{id}");
        Assert.False((await manager.Get("Employe")).HasRow(lastName));
    }
}
