-- The tables and columns of the POS database that the SAF-T export reads. Records made on a
-- device are keyed by Id together with DeviceId.
CREATE TABLE Organization (Id INTEGER PRIMARY KEY, Name TEXT, BusinessName TEXT, TaxID TEXT, DecimalPlaces INTEGER, CashVatSchema BOOLEAN, AddressId INTEGER, AddressDeviceId INTEGER, ContactId INTEGER, ContactDeviceId INTEGER);
CREATE TABLE Contact (Id INTEGER, DeviceId INTEGER, Name TEXT, Email TEXT, Fax TEXT, MobilePhone TEXT, Telephone TEXT, Website TEXT, PRIMARY KEY (Id, DeviceId));
CREATE TABLE Address (Id INTEGER, DeviceId INTEGER, ZipCodeId INTEGER, CountryId INTEGER, BuildingNumber TEXT, FloorNumber TEXT, DetailAddress TEXT, PRIMARY KEY (Id, DeviceId));
CREATE TABLE ZipCode (Id INTEGER PRIMARY KEY, Code TEXT, ZipCodeExtension TEXT, Name TEXT, DetailAddress TEXT, ZipCodeDesignation TEXT, CountryId INTEGER, DistrictId INTEGER, CountyId INTEGER);
CREATE TABLE Country (Id INTEGER PRIMARY KEY, Code TEXT);
CREATE TABLE CountryRegion (Id INTEGER PRIMARY KEY, Region TEXT);
CREATE TABLE District (Id INTEGER PRIMARY KEY, CountryId INTEGER, Name TEXT);
CREATE TABLE County (Id INTEGER, DistrictId INTEGER, Name TEXT, PRIMARY KEY (Id, DistrictId));
CREATE TABLE User (Id INTEGER PRIMARY KEY, UserId TEXT);
CREATE TABLE Customer (Id INTEGER, DeviceId INTEGER, BillingAddressId INTEGER, BillingAddressDeviceId INTEGER, TaxRegistrationNumberCountryId INTEGER, PRIMARY KEY (Id, DeviceId));
CREATE TABLE Vat (Id INTEGER PRIMARY KEY, Code TEXT, RegionId INTEGER, Description TEXT);
CREATE TABLE VatHistory (Id INTEGER PRIMARY KEY, VatId INTEGER, ExemptionDetails TEXT, Tax NUMERIC);
CREATE TABLE StocksCategories (Id INTEGER PRIMARY KEY, Code TEXT);
CREATE TABLE ProductCategories (Id INTEGER, DeviceId INTEGER, TypeId INTEGER, PRIMARY KEY (Id, DeviceId));
CREATE TABLE Product (Id INTEGER, DeviceId INTEGER, Name TEXT, CategoryId INTEGER, CategoryDeviceId INTEGER, TypeId INTEGER, PRIMARY KEY (Id, DeviceId));
CREATE TABLE PaymentMechanism (Id INTEGER PRIMARY KEY, Code TEXT);
CREATE TABLE BillingDocumentType (Id INTEGER PRIMARY KEY, Code TEXT, Name TEXT, Description TEXT, IsActive BOOLEAN);
CREATE TABLE BillingNumber (Id INTEGER PRIMARY KEY, Code TEXT, SelfBillingIndicator BOOLEAN);
CREATE TABLE DocumentHeader (Id INTEGER, DeviceId INTEGER, TypeId INTEGER, BillingNumberId INTEGER, Number INTEGER, OrganizationId INTEGER, Status INTEGER, DocumentDate DATETIME, SystemHashDate DATETIME, SystemModifiedDate DATETIME, ATCUD TEXT, HashString TEXT, HashVersion TEXT, RevokeReason TEXT, EACCode TEXT, CustomerId INTEGER, CustomerDeviceId INTEGER, CustomerTaxID TEXT, CustomerName TEXT, IssuerUserId TEXT, CreatorUserId TEXT, IsTaxIncluded BOOLEAN, DecimalPlaces INTEGER, Total NUMERIC, AffectedValue NUMERIC, VATValue NUMERIC, PaymentMechanismCustomerId INTEGER, AssociatedDocumentCode TEXT, PRIMARY KEY (Id, DeviceId));
CREATE TABLE DocumentLine (Id INTEGER PRIMARY KEY, DocumentId INTEGER, DocumentDeviceId INTEGER, ProductId INTEGER, ProductDeviceId INTEGER, ProductCode TEXT, ProductName TEXT, Description TEXT, ProductSerialNumber TEXT, Quantity NUMERIC, UnitPrice NUMERIC, Discount NUMERIC, Discount2 NUMERIC, VATPercentage NUMERIC, VatsHistoryId INTEGER, VatExceptionReason TEXT, VatExceptionCode TEXT, LineDate DATETIME, Reason TEXT, AssociatedDocId INTEGER, AssociatedDocDeviceId INTEGER, ManualDocumentNumber TEXT, ManualDocumentDate DATETIME);
CREATE TABLE TransportDocument (Id INTEGER PRIMARY KEY, DocumentHeaderId INTEGER, DocumentHeaderDeviceId INTEGER, ShipToAddressId INTEGER, ShipToAddressDeviceId INTEGER, ShipFromAddressId INTEGER, ShipFromAddressDeviceId INTEGER, CargoDate DATETIME);
CREATE TABLE PendingDocumentHeader (Id INTEGER PRIMARY KEY, TypeId INTEGER, BillingNumberId INTEGER, Number INTEGER, DocumentDate DATETIME, AssociatedBillingDocId INTEGER, AssociatedBillingDocDeviceId INTEGER);
