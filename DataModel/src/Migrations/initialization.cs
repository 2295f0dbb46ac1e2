/*
 * Defines the first Entity Framework 6 schema migration: Up builds fifteen tables in the dbo
 * schema, and Down removes them again. Each table gets a database-generated integer identity key
 * as its clustered primary key. Each foreign key gets a matching index on its column. Some foreign
 * keys cascade deletes and others do not, and that choice decides which deletes the database
 * accepts. Down undoes the work in three phases, foreign keys, then indexes, then tables, so that
 * no table is dropped while a constraint still points at it. The migration's Id and Target come
 * from its paired designer partial class, not from this file.
 */
namespace DataModel.Migrations
{
    using System;
    using System.Data.Entity.Migrations;
    
    public partial class initialization : DbMigration
    {
        /// <summary>
        /// Declares every table together with its columns, keys, foreign keys and indexes. Columns
        /// declared with nullable: false become NOT NULL in the database. Plain c.String() with no
        /// length maps to nvarchar(max) on SQL Server. Because each key column uses identity: true,
        /// inserts must leave it out, and the database hands out the next value.
        /// </summary>
        public override void Up()
        {
            // Both coordinates are stored as NOT NULL int columns, so a fractional value cannot be
            // kept as-is. Customer and Employee rows point here with cascading foreign keys, so
            // deleting an Address also deletes the customers and employees that use it.
            CreateTable(
                "dbo.Address",
                c => new
                    {
                        AddressId = c.Int(nullable: false, identity: true),
                        Number = c.String(nullable: false),
                        City = c.String(nullable: false),
                        Road = c.String(nullable: false),
                        GPS_Lattitude = c.Int(nullable: false),
                        GPS_Longitude = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.AddressId, clustered: true);
            
            // The two cascading links mean that deleting an Address or a DegreeOfCustomer removes
            // the matching customers, and from there their projects. ManagerId,
            // BankIdentificationNumber, Fax and Type may be null. ManagerId has no foreign key, so
            // the database does not check its value against any table.
            CreateTable(
                "dbo.Customer",
                c => new
                    {
                        CustomerId = c.Int(nullable: false, identity: true),
                        Name = c.String(nullable: false),
                        Phone = c.String(nullable: false),
                        Fax = c.String(),
                        BankIdentificationNumber = c.Int(),
                        Type = c.String(),
                        TaxNumber = c.Int(nullable: false),
                        ManagerId = c.Int(),
                        IsSubcontractor = c.Boolean(nullable: false),
                        AddressId = c.Int(nullable: false),
                        DegreeOfCustomerId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.CustomerId, clustered: true)
                .ForeignKey("dbo.Address", t => t.AddressId, cascadeDelete: true)
                .ForeignKey("dbo.DegreeOfCustomer", t => t.DegreeOfCustomerId, cascadeDelete: true)
                .Index(t => t.AddressId)
                .Index(t => t.DegreeOfCustomerId);
            
            // Lookup table that Customer.DegreeOfCustomerId points to with cascade delete, so
            // removing one row here deletes every customer of that degree.
            CreateTable(
                "dbo.DegreeOfCustomer",
                c => new
                    {
                        DegreeOfCustomerId = c.Int(nullable: false, identity: true),
                        Name = c.String(nullable: false),
                        Description = c.String(),
                    })
                .PrimaryKey(t => t.DegreeOfCustomerId, clustered: true);
            
            // CustomerId is required but its foreign key does not cascade. A delete of a Customer
            // that still has Employee rows is therefore rejected, and so is any cascade that
            // reaches such a customer, until those employees are moved or removed. The Address
            // link does cascade.
            CreateTable(
                "dbo.Employee",
                c => new
                    {
                        EmployeeId = c.Int(nullable: false, identity: true),
                        Name = c.String(nullable: false),
                        Surname = c.String(nullable: false),
                        PhoneNumber = c.String(nullable: false),
                        Rate = c.Int(nullable: false),
                        NorwegianSSN = c.String(),
                        Email = c.String(),
                        AddressId = c.Int(nullable: false),
                        CustomerId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.EmployeeId, clustered: true)
                .ForeignKey("dbo.Address", t => t.AddressId, cascadeDelete: true)
                .ForeignKey("dbo.Customer", t => t.CustomerId)
                .Index(t => t.AddressId)
                .Index(t => t.CustomerId);
            
            // All five date columns are NOT NULL, so every project must carry a value for each one
            // even before it happens. CustomerId is nullable and cascades: projects with a null
            // CustomerId are untouched by customer deletes. InvoiceId is required but not
            // cascading, so an Invoice still used by a project cannot be deleted. Deleting a
            // project cascades on to its Finance, OtherActivities and OtherTerms rows.
            CreateTable(
                "dbo.Project",
                c => new
                    {
                        ProjectId = c.Int(nullable: false, identity: true),
                        ProjectStatus = c.String(nullable: false),
                        Name = c.String(nullable: false),
                        Shortcut = c.String(nullable: false),
                        QuoteNumber = c.String(),
                        InvoiceReference = c.String(),
                        ExternalCustomerReference = c.String(),
                        InternalCustomerReference = c.String(),
                        Description = c.String(),
                        Note = c.String(),
                        ArrivalDate = c.DateTime(nullable: false),
                        StartDate = c.DateTime(nullable: false),
                        FinishDate = c.DateTime(nullable: false),
                        CompletionDate = c.DateTime(nullable: false),
                        InvoiceDate = c.DateTime(nullable: false),
                        DivisionId = c.Int(),
                        CustomerId = c.Int(),
                        InvoiceId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.ProjectId, clustered: true)
                .ForeignKey("dbo.Customer", t => t.CustomerId, cascadeDelete: true)
                .ForeignKey("dbo.Division", t => t.DivisionId)
                .ForeignKey("dbo.Invoice", t => t.InvoiceId)
                .Index(t => t.CustomerId)
                .Index(t => t.DivisionId)
                .Index(t => t.InvoiceId);
            
            // Referenced by Project and UserData through nullable, non-cascading keys, so a
            // division still in use cannot be deleted until those references are cleared.
            CreateTable(
                "dbo.Division",
                c => new
                    {
                        DivisionId = c.Int(nullable: false, identity: true),
                        Name = c.String(nullable: false),
                        Area = c.String(),
                    })
                .PrimaryKey(t => t.DivisionId, clustered: true);
            
            // FirstName and LastName are the only columns in this migration with a maxLength. They
            // become nvarchar(256), so longer values are rejected by the database. The other
            // strings are unbounded. DivisionId is optional.
            CreateTable(
                "dbo.UserData",
                c => new
                    {
                        UserDataId = c.Int(nullable: false, identity: true),
                        FirstName = c.String(nullable: false, maxLength: 256),
                        LastName = c.String(nullable: false, maxLength: 256),
                        AboutMeShortDesc = c.String(nullable: false),
                        Email = c.String(nullable: false),
                        Role = c.String(nullable: false),
                        IsLocationWhere = c.Int(nullable: false),
                        AvatarThumbnail = c.String(),
                        DivisionId = c.Int(),
                    })
                .PrimaryKey(t => t.UserDataId, clustered: true)
                .ForeignKey("dbo.Division", t => t.DivisionId)
                .Index(t => t.DivisionId);
            
            // Two foreign keys point at UserData, and only the UserDataId one cascades. If
            // AuthorId also cascaded, SQL Server would reject the table because of two cascade
            // paths between the same pair of tables. As it stands, deleting a user removes
            // messages addressed to them but fails while they are still the author of any message.
            CreateTable(
                "dbo.Message",
                c => new
                    {
                        MessageId = c.Int(nullable: false, identity: true),
                        Title = c.String(nullable: false),
                        Time = c.DateTime(nullable: false),
                        MessageText = c.String(nullable: false),
                        IsRead = c.Boolean(nullable: false),
                        UserDataId = c.Int(nullable: false),
                        Category = c.String(nullable: false),
                        AuthorId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.MessageId, clustered: true)
                .ForeignKey("dbo.UserData", t => t.UserDataId, cascadeDelete: true)
                .ForeignKey("dbo.UserData", t => t.AuthorId)
                .Index(t => t.UserDataId)
                .Index(t => t.AuthorId);
            
            // Rows are deleted with their Project, but the required UserDataId link does not
            // cascade. A UserData row that still has activities therefore blocks its own deletion.
            // TimeInMinutes is optional.
            CreateTable(
                "dbo.OtherActivities",
                c => new
                    {
                        OtherActivitiesId = c.Int(nullable: false, identity: true),
                        Action = c.String(nullable: false),
                        Note = c.String(),
                        IsDone = c.Boolean(nullable: false),
                        ProjectId = c.Int(nullable: false),
                        UserDataId = c.Int(nullable: false),
                        TimeInMinutes = c.Int(),
                    })
                .PrimaryKey(t => t.OtherActivitiesId, clustered: true)
                .ForeignKey("dbo.Project", t => t.ProjectId, cascadeDelete: true)
                .ForeignKey("dbo.UserData", t => t.UserDataId)
                .Index(t => t.ProjectId)
                .Index(t => t.UserDataId);
            
            // Like OtherActivities, rows cascade from Project. Here UserDataId is nullable, so a
            // term does not need a user, and the non-cascading link only blocks deleting a user
            // who is still assigned.
            CreateTable(
                "dbo.OtherTerms",
                c => new
                    {
                        OtherTermsId = c.Int(nullable: false, identity: true),
                        PaymentType = c.String(nullable: false),
                        Note = c.String(),
                        Deadline = c.DateTime(nullable: false),
                        ProjectId = c.Int(nullable: false),
                        UserDataId = c.Int(),
                    })
                .PrimaryKey(t => t.OtherTermsId, clustered: true)
                .ForeignKey("dbo.Project", t => t.ProjectId, cascadeDelete: true)
                .ForeignKey("dbo.UserData", t => t.UserDataId)
                .Index(t => t.ProjectId)
                .Index(t => t.UserDataId);
            
            // The money columns are decimal(18,2): 18 digits in total, 2 after the point, leaving
            // 16 before it. ManHoursPayInPrice is a double, so it is stored as a float column and
            // not as an exact decimal. Rows cascade from Project.
            CreateTable(
                "dbo.Finance",
                c => new
                    {
                        FinanceId = c.Int(nullable: false, identity: true),
                        Commentary = c.String(nullable: false),
                        IsInvoiced = c.Boolean(nullable: false),
                        Deadline = c.DateTime(nullable: false),
                        PayInStatus = c.String(nullable: false),
                        PayInMoney = c.Decimal(nullable: false, precision: 18, scale: 2),
                        IsOutNecassary = c.Boolean(nullable: false),
                        ManHoursPayInPrice = c.Double(nullable: false),
                        PayOutMoney = c.Decimal(nullable: false, precision: 18, scale: 2),
                        ProjectId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.FinanceId, clustered: true)
                .ForeignKey("dbo.Project", t => t.ProjectId, cascadeDelete: true)
                .Index(t => t.ProjectId);
            
            // TotalCost uses the same decimal(18,2) form as the Finance amounts. Incoming is a
            // required string column, not a flag.
            CreateTable(
                "dbo.Invoice",
                c => new
                    {
                        InvoiceId = c.Int(nullable: false, identity: true),
                        Incoming = c.String(nullable: false),
                        Date = c.DateTime(nullable: false),
                        DueDate = c.DateTime(nullable: false),
                        TotalCost = c.Decimal(nullable: false, precision: 18, scale: 2),
                        Comment = c.String(nullable: false),
                    })
                .PrimaryKey(t => t.InvoiceId, clustered: true);
            
            // Both foreign keys cascade. Deleting an Invoice removes its line items, and deleting
            // an ItemCategory removes every item in it, even items on invoices that remain.
            CreateTable(
                "dbo.InvoicedItem",
                c => new
                    {
                        InvoicedItemId = c.Int(nullable: false, identity: true),
                        Name = c.String(nullable: false),
                        Note = c.String(),
                        ManHoursUsed = c.Int(nullable: false),
                        CostPerItem = c.Decimal(nullable: false, precision: 18, scale: 2),
                        SerialNumberOfItem = c.String(nullable: false),
                        InvoiceId = c.Int(nullable: false),
                        ItemCategoryId = c.Int(nullable: false),
                    })
                .PrimaryKey(t => t.InvoicedItemId, clustered: true)
                .ForeignKey("dbo.Invoice", t => t.InvoiceId, cascadeDelete: true)
                .ForeignKey("dbo.ItemCategory", t => t.ItemCategoryId, cascadeDelete: true)
                .Index(t => t.InvoiceId)
                .Index(t => t.ItemCategoryId);
            
            // Lookup table for InvoicedItem. Because that link cascades, deleting a category here
            // deletes data on invoices too.
            CreateTable(
                "dbo.ItemCategory",
                c => new
                    {
                        ItemCategoryId = c.Int(nullable: false, identity: true),
                        Name = c.String(nullable: false),
                        Description = c.String(),
                    })
                .PrimaryKey(t => t.ItemCategoryId, clustered: true);
            
            // Stands alone with no foreign keys in either direction, and both dates are required.
            CreateTable(
                "dbo.EmploymentType",
                c => new
                    {
                        EmploymentTypeId = c.Int(nullable: false, identity: true),
                        Name = c.String(nullable: false),
                        StartDate = c.DateTime(nullable: false),
                        EndDate = c.DateTime(nullable: false),
                    })
                .PrimaryKey(t => t.EmploymentTypeId, clustered: true);
            
        }
        
        /// <summary>
        /// Reverses Up. The order of the three phases matters: SQL Server refuses to drop a table
        /// that a foreign key still references, so every constraint goes first, and after that the
        /// tables can be dropped in any order.
        /// </summary>
        public override void Down()
        {
            // Each call names the dependent table, its column and the referenced table, and must
            // match a foreign key declared in Up. Together these calls cover every foreign key
            // that Up creates.
            DropForeignKey("dbo.Project", "InvoiceId", "dbo.Invoice");
            DropForeignKey("dbo.InvoicedItem", "ItemCategoryId", "dbo.ItemCategory");
            DropForeignKey("dbo.InvoicedItem", "InvoiceId", "dbo.Invoice");
            DropForeignKey("dbo.Finance", "ProjectId", "dbo.Project");
            DropForeignKey("dbo.Project", "DivisionId", "dbo.Division");
            DropForeignKey("dbo.Message", "AuthorId", "dbo.UserData");
            DropForeignKey("dbo.OtherTerms", "UserDataId", "dbo.UserData");
            DropForeignKey("dbo.OtherTerms", "ProjectId", "dbo.Project");
            DropForeignKey("dbo.OtherActivities", "UserDataId", "dbo.UserData");
            DropForeignKey("dbo.OtherActivities", "ProjectId", "dbo.Project");
            DropForeignKey("dbo.Message", "UserDataId", "dbo.UserData");
            DropForeignKey("dbo.UserData", "DivisionId", "dbo.Division");
            DropForeignKey("dbo.Project", "CustomerId", "dbo.Customer");
            DropForeignKey("dbo.Employee", "CustomerId", "dbo.Customer");
            DropForeignKey("dbo.Employee", "AddressId", "dbo.Address");
            DropForeignKey("dbo.Customer", "DegreeOfCustomerId", "dbo.DegreeOfCustomer");
            DropForeignKey("dbo.Customer", "AddressId", "dbo.Address");
            // Entity Framework derives index names from the column list, so the same column arrays
            // given to Index in Up, for example IX_InvoiceId on Project, find the indexes to
            // remove.
            DropIndex("dbo.Project", new[] { "InvoiceId" });
            DropIndex("dbo.InvoicedItem", new[] { "ItemCategoryId" });
            DropIndex("dbo.InvoicedItem", new[] { "InvoiceId" });
            DropIndex("dbo.Finance", new[] { "ProjectId" });
            DropIndex("dbo.Project", new[] { "DivisionId" });
            DropIndex("dbo.Message", new[] { "AuthorId" });
            DropIndex("dbo.OtherTerms", new[] { "UserDataId" });
            DropIndex("dbo.OtherTerms", new[] { "ProjectId" });
            DropIndex("dbo.OtherActivities", new[] { "UserDataId" });
            DropIndex("dbo.OtherActivities", new[] { "ProjectId" });
            DropIndex("dbo.Message", new[] { "UserDataId" });
            DropIndex("dbo.UserData", new[] { "DivisionId" });
            DropIndex("dbo.Project", new[] { "CustomerId" });
            DropIndex("dbo.Employee", new[] { "CustomerId" });
            DropIndex("dbo.Employee", new[] { "AddressId" });
            DropIndex("dbo.Customer", new[] { "DegreeOfCustomerId" });
            DropIndex("dbo.Customer", new[] { "AddressId" });
            // With all constraints gone, dropping in this order succeeds, even though Customer is
            // dropped after DegreeOfCustomer, which it used to reference.
            DropTable("dbo.EmploymentType");
            DropTable("dbo.ItemCategory");
            DropTable("dbo.InvoicedItem");
            DropTable("dbo.Invoice");
            DropTable("dbo.Finance");
            DropTable("dbo.OtherTerms");
            DropTable("dbo.OtherActivities");
            DropTable("dbo.Message");
            DropTable("dbo.UserData");
            DropTable("dbo.Division");
            DropTable("dbo.Project");
            DropTable("dbo.Employee");
            DropTable("dbo.DegreeOfCustomer");
            DropTable("dbo.Customer");
            DropTable("dbo.Address");
        }
    }
}
