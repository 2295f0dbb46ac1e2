-- The database of DataContext and of the Identity stand-in, for SQLite (the stand-in for SQL
-- Server here). Global.asax runs it when App_Data/Bakalarka.db is missing. Foreign keys cascade
-- where EF6's conventions would (required relationships), except Employee.CustomerId and
-- Message.AuthorId, which the mappings turn off.

CREATE TABLE "Address" (
    "AddressId" integer PRIMARY KEY AUTOINCREMENT NOT NULL,
    "City" nvarchar NOT NULL,
    "Country" nvarchar NOT NULL,
    "Street" nvarchar NOT NULL,
    "Zip" int NOT NULL,
    "NumberOfDescriptive" int NOT NULL
);

CREATE TABLE "DegreeOfCustomer" (
    "DegreeOfCustomerId" integer PRIMARY KEY AUTOINCREMENT NOT NULL,
    "Name" nvarchar NOT NULL,
    "Description" nvarchar
);

CREATE TABLE "Customer" (
    "CustomerId" integer PRIMARY KEY AUTOINCREMENT NOT NULL,
    "Name" nvarchar NOT NULL,
    "FormalName" nvarchar NOT NULL,
    "Description" nvarchar,
    "PhoneNumber" nvarchar,
    "Type" nvarchar,
    "Ic" int NOT NULL,
    "Dic" int,
    "Vat" bit NOT NULL,
    "DegreeOfCustomerId" int NOT NULL REFERENCES "DegreeOfCustomer" ("DegreeOfCustomerId") ON DELETE CASCADE,
    "AddressId" int NOT NULL REFERENCES "Address" ("AddressId") ON DELETE CASCADE
);

CREATE TABLE "Division" (
    "DivisionId" integer PRIMARY KEY AUTOINCREMENT NOT NULL,
    "Name" nvarchar NOT NULL,
    "Description" nvarchar
);

CREATE TABLE "Employee" (
    "EmployeeId" integer PRIMARY KEY AUTOINCREMENT NOT NULL,
    "FirstName" nvarchar NOT NULL,
    "LastName" nvarchar NOT NULL,
    "Email" nvarchar NOT NULL,
    "Phone" nvarchar NOT NULL,
    "Function" nvarchar,
    "Rights" nvarchar,
    "AddressId" int NOT NULL REFERENCES "Address" ("AddressId") ON DELETE CASCADE,
    "CustomerId" int NOT NULL REFERENCES "Customer" ("CustomerId")
);

CREATE TABLE "EmploymentType" (
    "EmploymentTypeId" integer PRIMARY KEY AUTOINCREMENT NOT NULL,
    "Name" nvarchar NOT NULL,
    "StartDate" datetime NOT NULL,
    "EndDate" datetime NOT NULL
);

CREATE TABLE "Invoice" (
    "InvoiceId" integer PRIMARY KEY AUTOINCREMENT NOT NULL,
    "Name" nvarchar NOT NULL,
    "DateOfIssue" datetime NOT NULL,
    "DueDate" datetime NOT NULL,
    "Paid" decimal(18, 2) NOT NULL,
    "PaymentMethod" nvarchar NOT NULL
);

CREATE TABLE "Project" (
    "ProjectId" integer PRIMARY KEY AUTOINCREMENT NOT NULL,
    "ProjectNumber" nvarchar NOT NULL,
    "Name" nvarchar NOT NULL,
    "Description" nvarchar NOT NULL,
    "Task" nvarchar,
    "DealerNote" nvarchar,
    "BusinessMethods" nvarchar,
    "RatingPersonResponsible" nvarchar,
    "RatingPersonSupervising" nvarchar,
    "CreationDate" datetime NOT NULL,
    "EndDate" datetime NOT NULL,
    "DateOfAddressing" datetime NOT NULL,
    "DateOfSubmission" datetime NOT NULL,
    "DateOfCustomerReplies" datetime NOT NULL,
    "CustomerFeedback" nvarchar,
    "DivisionId" int REFERENCES "Division" ("DivisionId"),
    "InvoiceId" int REFERENCES "Invoice" ("InvoiceId"),
    "CustomerId" int NOT NULL REFERENCES "Customer" ("CustomerId") ON DELETE CASCADE
);

CREATE TABLE "Finance" (
    "FinanceId" integer PRIMARY KEY AUTOINCREMENT NOT NULL,
    "Name" nvarchar NOT NULL,
    "Income" bit NOT NULL,
    "Date" datetime NOT NULL,
    "DocumentNumber" nvarchar NOT NULL,
    "Amount" decimal(18, 2) NOT NULL,
    "PayVat" bit NOT NULL,
    "Vat" float NOT NULL,
    "AmountSum" decimal(18, 2) NOT NULL,
    "ProjectId" int NOT NULL REFERENCES "Project" ("ProjectId") ON DELETE CASCADE
);

CREATE TABLE "ItemCategory" (
    "ItemCategoryId" integer PRIMARY KEY AUTOINCREMENT NOT NULL,
    "Name" nvarchar NOT NULL,
    "Description" nvarchar
);

CREATE TABLE "InvoicedItem" (
    "InvoicedItemId" integer PRIMARY KEY AUTOINCREMENT NOT NULL,
    "Name" nvarchar NOT NULL,
    "Description" nvarchar,
    "Count" int NOT NULL,
    "Prize" decimal(18, 2) NOT NULL,
    "CompanyId" nvarchar NOT NULL,
    "InvoiceId" int NOT NULL REFERENCES "Invoice" ("InvoiceId") ON DELETE CASCADE,
    "ItemCategoryId" int NOT NULL REFERENCES "ItemCategory" ("ItemCategoryId") ON DELETE CASCADE
);

CREATE TABLE "UserData" (
    "UserDataId" integer PRIMARY KEY AUTOINCREMENT NOT NULL,
    "UserName" nvarchar(256) NOT NULL,
    "UserId" nvarchar(256) NOT NULL,
    "Email" nvarchar NOT NULL,
    "FirstName" nvarchar NOT NULL,
    "LastName" nvarchar NOT NULL,
    "PhoneNumber" nvarchar NOT NULL,
    "Description" nvarchar,
    "DivisionId" int REFERENCES "Division" ("DivisionId")
);

CREATE TABLE "Message" (
    "MessageId" integer PRIMARY KEY AUTOINCREMENT NOT NULL,
    "Subject" nvarchar NOT NULL,
    "Date" datetime NOT NULL,
    "Text" nvarchar NOT NULL,
    "Readed" bit NOT NULL,
    "UserDataId" int NOT NULL REFERENCES "UserData" ("UserDataId") ON DELETE CASCADE,
    "AuthorName" nvarchar NOT NULL,
    "AuthorId" int NOT NULL REFERENCES "UserData" ("UserDataId")
);

CREATE TABLE "OtherActivities" (
    "OtherActivitiesId" integer PRIMARY KEY AUTOINCREMENT NOT NULL,
    "Name" nvarchar NOT NULL,
    "Description" nvarchar,
    "Done" bit NOT NULL,
    "Estimate" int NOT NULL,
    "ProjectId" int NOT NULL REFERENCES "Project" ("ProjectId") ON DELETE CASCADE,
    "UserDataId" int REFERENCES "UserData" ("UserDataId")
);

CREATE TABLE "OtherTerms" (
    "OtherTermsId" integer PRIMARY KEY AUTOINCREMENT NOT NULL,
    "Name" nvarchar NOT NULL,
    "Description" nvarchar,
    "Date" datetime NOT NULL,
    "ProjectId" int NOT NULL REFERENCES "Project" ("ProjectId") ON DELETE CASCADE,
    "UserDataId" int REFERENCES "UserData" ("UserDataId")
);

CREATE TABLE "AspNetRoles" (
    "Id" nvarchar(128) PRIMARY KEY NOT NULL,
    "Name" nvarchar NOT NULL
);

CREATE TABLE "AspNetUsers" (
    "Id" nvarchar(128) PRIMARY KEY NOT NULL,
    "UserName" nvarchar NOT NULL,
    "PasswordHash" nvarchar,
    "SecurityStamp" nvarchar
);

CREATE TABLE "AspNetUserRoles" (
    "UserId" nvarchar(128) NOT NULL REFERENCES "AspNetUsers" ("Id") ON DELETE CASCADE,
    "RoleId" nvarchar(128) NOT NULL REFERENCES "AspNetRoles" ("Id") ON DELETE CASCADE,
    PRIMARY KEY ("UserId", "RoleId")
);

CREATE TABLE "AspNetUserClaims" (
    "Id" integer PRIMARY KEY AUTOINCREMENT NOT NULL,
    "UserId" nvarchar(128) NOT NULL REFERENCES "AspNetUsers" ("Id") ON DELETE CASCADE,
    "ClaimType" nvarchar,
    "ClaimValue" nvarchar
);

CREATE TABLE "AspNetUserLogins" (
    "LoginProvider" nvarchar(128) NOT NULL,
    "ProviderKey" nvarchar(128) NOT NULL,
    "UserId" nvarchar(128) NOT NULL REFERENCES "AspNetUsers" ("Id") ON DELETE CASCADE,
    PRIMARY KEY ("LoginProvider", "ProviderKey", "UserId")
);
