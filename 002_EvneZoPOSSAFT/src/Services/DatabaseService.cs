/*
 * Reads a local SQLite database with Dapper and turns its organization, customers, products, tax
 * rates and sales and payment documents into the objects of a version 4 SAF-T audit file, with one
 * public method per section. Every public method opens its own connection through GetConnection
 * and disposes it before returning. GetConnection also registers the RoundAccounting SQL function
 * that the line queries call. SaftGetHeaderV4 stores the organization in a field that
 * SaftGetHeaderAddressV4 later reads, so the header must be fetched first. Headers, lines and
 * totals come from separate queries, each carrying the document Id and DeviceId; customer names
 * and tax IDs are decrypted with a per-device key.
 */
using Dapper;
using EvneZo.POS.SAFT.Infrastructure;
using EvneZo.POS.SAFT.Interfaces;
using EvneZo.POS.SAFT.Models;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO;
using System.Linq;

namespace EvneZo.POS.SAFT.Services
{
    /// <summary>
    /// Camada de serviços de acesso a dados.
    /// </summary>
    public class DatabaseService : IDatabaseService
    {
        /// <summary>
        /// String de Ligação à Base de Dados.
        /// </summary>
        private readonly string connectionString;

        /// <summary>
        /// Dispositivos.
        /// </summary>
        private readonly Dictionary<int, string> devices;

        /// <summary>
        /// Serviço de manipulação de logs.
        /// </summary>
        private readonly ILogService logService;

        /// <summary>
        /// Organização.
        /// </summary>
        private Organization organization;

        /// <summary>
        /// Construtor da classe.
        /// </summary>
        /// <param name="logService">Serviço de logs</param>
        /// <param name="devices">Dispositivos</param>
        public DatabaseService(ILogService logService, Dictionary<int, string> devices)
        {
            this.logService = logService;
            // Maps a device id to the key used to decrypt that device's customer names and tax IDs
            // in SaftGetCustomersV4. A DeviceId missing from it makes the dictionary lookup there
            // throw KeyNotFoundException.
            this.devices = devices;
            // The database file sits at a fixed relative path under the user's Personal folder.
            // Nothing is opened here; each query method opens and disposes its own connection.
            var path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), Path.Combine("EvneZo ERP", Path.Combine("SQLite", "evnezo.db")));
            this.connectionString = string.Format("Data Source={0}", path);
        }

        #region Init & Connection

        /// <summary>
        /// Inicia os serviços de ligação à base de dados.
        /// </summary>
        /// <param name="connection">Ligação</param>
        private void InitConnectionBindings(SQLiteConnection connection)
        {
            // GetConnection passes in a new, closed connection, and BindFunction needs it open.
            // The state check keeps the call harmless on a connection that is already open.
            if (connection.State != ConnectionState.Open)
                connection.Open();

            var round = new RoundAccounting();
            var att = round.GetType().GetCustomAttributes(typeof(SQLiteFunctionAttribute), true).Cast<SQLiteFunctionAttribute>().ToArray();
            // The invoice and payment line SQL calls RoundAccounting by name, so it must be bound
            // on every connection that runs those queries. Its name and kind come from the first
            // SQLiteFunctionAttribute on the type, and att[0] throws if the type carries none.
            connection.BindFunction(att[0], round);
        }

        /// <summary>
        /// Obtem a ligação com a base de dados.
        /// </summary>
        /// <returns>Ligação</returns>
        private SQLiteConnection GetConnection()
        {
            // Returns an open connection with RoundAccounting bound. The caller owns it and
            // disposes it with using.
            var connection = new SQLiteConnection(this.connectionString);
            InitConnectionBindings(connection);

            return connection;
        }

        #endregion Init & Connection

        #region V4

        /// <summary>
        /// Obtém o cabeçalho.
        /// </summary>
        /// <param name="start">Inicio</param>
        /// <param name="end">Fim</param>
        /// <returns>Cabeçalho</returns>
        public SaftV4.Header SaftGetHeaderV4(DateTime start, DateTime end)
        {
            // Keeps the organization in the field, with its Address and Contact already loaded.
            // SaftGetHeaderAddressV4 depends on this field, so it must be called after this
            // method.
            using (var connection = GetConnection())
                this.organization = GetOrganization(connection);

            // The header is built after the connection is disposed; only data already loaded into
            // the organization object is used.
            return SaftBaseGetHeaderV4(start, end, this.organization);
        }

        /// <summary>
        /// Obtem a morada do cabeçalho (empresa).
        /// </summary>
        /// <returns>Morada da empresa</returns>
        public SaftV4.AddressStructurePT SaftGetHeaderAddressV4()
        {
            using (var connection = GetConnection())
            {
                // Relies on the organization stored by SaftGetHeaderV4. AddressId and
                // AddressDeviceId must both have values, or .Value throws
                // InvalidOperationException.
                var address = GetAddress(this.organization.AddressId.Value, this.organization.AddressDeviceId.Value, connection);
                if (address != null && address.ZipCode != null)
                {
                    // District and county are looked up only for zip codes with Id above 1.
                    // GetAddressDescription treats Id 1 as having no usable postal data, so such
                    // addresses keep City and Region as 'Desconhecido'.
                    if (address.ZipCode.Id > 1)
                    {
                        address.ZipCode.District = GetDistrict(address.ZipCode.DistrictId, connection);
                        // County rows are keyed by Id together with DistrictId, so both ids from
                        // the zip code are passed.
                        address.ZipCode.County = GetCounty(address.ZipCode.CountyId, address.ZipCode.DistrictId, connection);
                    }

                    return SaftBaseGetHeaderAddressV4(address);
                }
            }

            // Returns null when the organization's address row is missing or has no zip code.
            return null;
        }

        /// <summary>
        /// Obtem os clientes.
        /// </summary>
        /// <param name="start">Inicio</param>
        /// <param name="end">Fim</param>
        /// <returns>Clientes</returns>
        public SaftV4.Customer[] SaftGetCustomersV4(DateTime start, DateTime end)
        {
            // Returns one row per distinct customer on non-self-billing documents dated in the
            // inclusive range [start, end]. CustomerID joins the two ids as text, so
            // CustomerDeviceId 3 and CustomerId 15 give '315', the same form the invoice and
            // payment queries build. Address fields are fixed to 'Desconhecido'. The country falls
            // back from the tax registration country to the billing address country, then to 'PT'.
            const string selectQuery = @"
SELECT DISTINCT
	dh.DeviceId,
	dh.CustomerDeviceId || dh.CustomerId AS 'CustomerID', 
	'Desconhecido' AS 'AccountID',
	dh.CustomerTaxID , 
	dh.CustomerName AS 'CompanyName',
	'Desconhecido' AS 'BillingAddressAddressDetail' ,
	'Desconhecido' AS 'BillingAddressCity',
	'Desconhecido' AS 'BillingAddressPostalCode' , 
	COALESCE(ctn.Code, ct.Code, 'PT') AS 'BillingAddressCountry', 
	'0' AS 'SelfBillingIndicator'
FROM DocumentHeader dh 
INNER JOIN BillingNumber bn ON bn.Id = dh.BillingNumberId 
LEFT OUTER JOIN Customer c ON c.Id = dh.CustomerId AND c.DeviceId = dh.CustomerDeviceId 
LEFT OUTER JOIN Address a ON a.Id = c.BillingAddressId AND a.DeviceId = c.BillingAddressDeviceId 
LEFT OUTER JOIN ZipCode z ON z.Id = a.ZipCodeId 
LEFT OUTER JOIN Country ct ON ct.Id = a.CountryId 
LEFT OUTER JOIN Country ctn ON ctn.Id = c.TaxRegistrationNumberCountryId
WHERE dh.DocumentDate BETWEEN @start AND @end
	AND bn.SelfBillingIndicator = 0;";

            using (var connection = GetConnection())
            {
                // DeviceId is selected so that each row can find its decryption key in devices.
                var data = connection.Query<SaftV4.Customer>(selectQuery, new { start = start, end = end });
                if (data != null && data.Any())
                {
                    foreach (var item in data)
                    {
                        // Names and tax IDs are stored encrypted per device, and each is decrypted
                        // with the key that devices holds for the row's DeviceId.
                        item.CompanyName = CryptoString.Decrypt(item.CompanyName, this.devices[item.DeviceId]);
                        item.CustomerTaxID = CryptoString.Decrypt(item.CustomerTaxID, this.devices[item.DeviceId]);
                    }
                }

                // Distinct is applied again here, this time over the objects after decryption.
                return data.Distinct().ToArray();
            }
        }

        /// <summary>
        /// Obtem os produtos.
        /// </summary>
        /// <param name="start">Inicio</param>
        /// <param name="end">Fim</param>
        /// <returns>Produtos</returns>
        public SaftV4.Product[] SaftGetProductsV4(DateTime start, DateTime end)
        {
            // Lists products sold in the period, taking only lines with a positive quantity on
            // non-self-billing documents. ProductTypeString uses the product's own stock category
            // code and falls back to its category's code. ProductCode is cut to 60 characters,
            // ProductGroup to 50 and the description to 200.
            const string selectQuery = @"
SELECT DISTINCT
	COALESCE(scp.Code, scc.Code) AS 'ProductTypeString', 
	substr(l.ProductCode, 1, 60) AS 'ProductCode',
	substr(l.ProductCode, 1, 50) AS 'ProductGroup',
	substr(p.Name, 1, 200) AS 'ProductDescription',
	substr(l.ProductCode, 1, 60) AS 'ProductNumberCode'
FROM DocumentHeader dh 
INNER JOIN BillingNumber bn ON bn.Id = dh.BillingNumberId 
INNER JOIN DocumentLine l ON l.DocumentId = dh.Id AND l.DocumentDeviceId = dh.DeviceId 
INNER JOIN Product p ON p.Id = l.ProductId AND p.DeviceId = l.ProductDeviceId 
INNER JOIN ProductCategories c on c.Id = p.CategoryId  AND c.DeviceId = p.CategoryDeviceId 
LEFT OUTER JOIN StocksCategories scc ON scc.Id = c.TypeId 
LEFT OUTER JOIN StocksCategories scp ON scp.Id = p.TypeId 
WHERE l.Quantity > 0
	AND dh.DocumentDate BETWEEN @start AND @end
	AND bn.SelfBillingIndicator = 0 ";

            using (var connection = GetConnection())
                return connection.Query<SaftV4.Product>(selectQuery, new { start = start, end = end }).ToArray();
        }

        /// <summary>
        /// Obtem as taxas.
        /// </summary>
        /// <returns>IVA</returns>
        public SaftV4.TaxTableEntry[] SaftGetTaxTableEntriesV4()
        {
            const string vatQuery = "SELECT Id,Code,RegionId,Description FROM Vat;";
            const string vatHistoryQuery = "SELECT Id,VatId,ExemptionDetails,Tax FROM VatHistory;";
            const string countryRegionQuery = "SELECT Id,Region FROM CountryRegion;";

            // The three tables are read whole and matched in memory below, instead of joined in
            // SQL.
            using (var connection = GetConnection())
            {
                var vats = connection.Query<Vat>(vatQuery);
                var taxHistories = connection.Query<VatHistory>(vatHistoryQuery);
                var regions = connection.Query<CountryRegion>(countryRegionQuery);

                var dataList = new List<SaftV4.TaxTableEntry>();
                // Builds one entry per VatHistory row, not per Vat, so each historical rate gets
                // its own TaxId. The line queries report dl.VatsHistoryId as TaxId, which points
                // at these same ids.
                foreach (var taxHistory in taxHistories)
                {
                    var tax = vats.Where(t => t.Id == taxHistory.VatId).FirstOrDefault();
                    // FirstOrDefault returns null when no row matches. A missing region falls back
                    // to 'PT' in TaxCountryRegion.
                    var region = regions.Where(r => r.Id == tax.RegionId).FirstOrDefault();
                    // A rate with exemption details is described as 'Isento de IVA' instead of the
                    // Vat description. TaxType is NS only for Vat code 'NS' and IVA for every
                    // other code. Item holds the percentage, as ItemElementName declares.
                    var entry = new SaftV4.TaxTableEntry
                    {
                        TaxType = tax.Code == "NS" ? SaftV4.TaxType.NS : SaftV4.TaxType.IVA,
                        TaxId = taxHistory.Id,
                        Description = !string.IsNullOrEmpty(taxHistory.ExemptionDetails) ? "Isento de IVA" : tax.Description,
                        Item = taxHistory.Tax,
                        TaxCode = tax.Code,
                        TaxCountryRegion = region != null ? region.Region : "PT",
                        ItemElementName = SaftV4.ItemChoiceType2.TaxPercentage
                    };

                    dataList.Add(entry);
                }

                return dataList.ToArray();
            }
        }

        /// <summary>
        /// Obtém as faturas.
        /// </summary>
        /// <param name="invoiceType">Tipo de Fatura</param>
        /// <param name="start">Inicio</param>
        /// <param name="end">Fim</param>
        /// <returns>Faturas</returns>
        public IEnumerable<SaftV4.SourceDocumentsSalesInvoicesInvoice> SaftGetSourceDocumentsSalesInvoicesInvoiceV4(SaftV4.InvoiceType invoiceType, DateTime start, DateTime end)
        {
            // Returns headers of one document type with Number above zero in the inclusive date
            // range, excluding self-billing series and ordered by series code, then number.
            // DocumentNo joins type code, series code and number: type 'FT', series 'A' and number
            // 7 give 'FT A/7'. Status 1 maps to 'N' and any other status to 'A'. Period is the
            // two-digit month. Ship-to and ship-from columns come only through outer joins, so
            // they are null when no transport document exists.
            const string selectQuery = @"
SELECT
	dh.Id,
	dh.DeviceId,
	dt.Code || ' ' || bn.Code || '/' || dh.Number AS 'DocumentNo' ,
	COALESCE(dh.ATCUD, '0') AS 'ATCUD' , 
	CASE WHEN dh.Status = 1 THEN 'N' ELSE 'A'END AS 'DocumentStatusString' , 
	strftime('%Y-%m-%dT%H:%M:%S', dh.DocumentDate) AS 'DocumentStatusDateString' , 
	substr(dh.RevokeReason, 1, 50) AS 'DocumentStatusReason' , 
	'P' AS 'SourceBilling' , 
	CAST(issuer.Id as text) AS 'DocumentStatusSourceID' , 
	dh.HashString AS 'Hash' , 
	dh.HashVersion AS 'HashControl' , 
	strftime('%m', dh.DocumentDate) AS 'Period' , 
	dh.DocumentDate AS 'DocumentDate' , 
	dt.Code AS 'DocumentTypeString' , 
	CAST(creator.Id as text) AS 'SourceID' , 
	dh.EACCode AS 'EACCode' , 
	strftime('%Y-%m-%dT%H:%M:%S', dh.SystemHashDate) AS 'SystemEntryDateString' , 
	dh.CustomerDeviceId || dh.CustomerId AS 'CustomerID' , 
	'0' AS 'SpecialRegimesSelfBillingIndicator' , 
	CAST(coalesce(o.CashVatSchema, '0') as text) AS 'SpecialRegimesCashVATSchemeIndicator' , 
	'0' AS 'SpecialRegimesThirdPartiesBillingIndicator' , 
	substr(zct.DetailAddress || COALESCE(', nº ' || shipTo.BuildingNumber, '') || COALESCE(' '||shipTo.FloorNumber, '') || ' ' || zct.ZipCodeDesignation, 1, 210) AS 'ShipToAddressDetail' , 
	zct.Code || '-' || zct.ZipCodeExtension AS 'ShipToPostalCode' , 
	substr(cityTo.Name, 1, 50) AS 'ShipToCity' , 
	countryTo.Code AS 'ShipToCountry' , 
	substr(zcf.DetailAddress || COALESCE(', nº ' || shipFrom.BuildingNumber,'') || COALESCE(' '|| shipFrom.FloorNumber,'') || ' ' || zcf.Code || '-' || zcf.ZipCodeExtension || ' ' || zcf.ZipCodeDesignation, 1, 210) AS 'ShipFromAddressDetail' , 
	zcf.Code || '-' || zcf.ZipCodeExtension AS 'ShipFromPostalCode' , 
	substr(cityFrom.Name, 1, 50) AS 'ShipFromCity' , 
	countryFrom.Code AS 'ShipFromCountry' , 
	strftime('%Y-%m-%dT%H:%M:%S', t.CargoDate) AS 'MovementStartTimeString'
FROM DocumentHeader dh 
INNER JOIN BillingNumber bn ON bn.Id = dh.BillingNumberId 
INNER JOIN BillingDocumentType dt ON dt.Id = dh.TypeId 
INNER JOIN Organization o on o.Id = dh.OrganizationId
LEFT OUTER JOIN User issuer ON issuer.UserId = dh.IssuerUserId
LEFT OUTER JOIN User creator ON creator.UserId = dh.CreatorUserId
LEFT OUTER JOIN TransportDocument td ON td.DocumentHeaderId = dh.Id AND td.DocumentHeaderDeviceId = dh.DeviceId 
LEFT OUTER JOIN Address shipTo ON shipTo.Id = td.ShipToAddressId AND shipTo.DeviceId = td.ShipToAddressDeviceId 
LEFT OUTER JOIN Address shipFrom ON shipFrom.Id = td.ShipFromAddressId AND shipFrom.DeviceId = td.ShipFromAddressDeviceId 
LEFT OUTER JOIN ZipCode zct ON zct.Id = shipTo.ZipCodeId 
LEFT OUTER JOIN ZipCode zcf ON zcf.Id = shipFrom.ZipCodeId 
LEFT OUTER JOIN County cityTo ON cityTo.Id = zct.CountyId AND cityTo.DistrictId = zct.DistrictId 
LEFT OUTER JOIN County cityFrom ON cityFrom.Id = zcf.CountyId AND cityFrom.DistrictId = zcf.DistrictId 
LEFT OUTER JOIN Country countryTo ON countryTo.Id = zct.CountryId 
LEFT OUTER JOIN Country countryFrom ON countryFrom.Id = zcf.CountryId 
LEFT OUTER JOIN TransportDocument t on t.DocumentHeaderId = dh.Id AND t.DocumentHeaderDeviceId = dh.DeviceId
WHERE dh.Number > 0 
	AND dh.TypeId = @documentType 
	AND dh.DocumentDate BETWEEN @start AND @end 
	AND bn.SelfBillingIndicator = 0 
ORDER BY bn.Code,dh.Number;";

            // Brings BillingDocumentType in line with the standard list first. The query
            // inner-joins that table, so a document whose type row is missing would otherwise be
            // dropped.
            InitBillingDocumentTypes();
            // Dapper's Query buffers results by default, so all rows are read before the
            // connection is disposed.
            using (var connection = GetConnection())
                return connection.Query<SaftV4.SourceDocumentsSalesInvoicesInvoice>(selectQuery,
                    new { documentType = invoiceType, start = start, end = end });
        }

        /// <summary>
        /// Obtem as linhas das faturas.
        /// </summary>
        /// <param name="invoiceType">Tipo de Faturas</param>
        /// <param name="start">Inicio</param>
        /// <param name="end">Fim</param>
        /// <returns>Linha de Faturas</returns>
        public IEnumerable<SaftV4.SourceDocumentsSalesInvoicesInvoiceLine> SaftGetSourceDocumentsSalesInvoicesInvoiceLineV4(SaftV4.InvoiceType invoiceType, DateTime start, DateTime end)
        {
            using (var connection = GetConnection())
            {
                // Both discounts are applied in sequence. Take UnitPrice 10, Discount 10,
                // Discount2 5 and Quantity 2. Tax-exclusive documents give UnitPrice
                // RoundAccounting(10×0.9×0.95) = 8.55 and Item 17.10; SettlementAmountValue is
                // 10×0.10 + 10×0.05 = 1.50 per unit. Tax-inclusive documents divide by 1 +
                // VAT/100, so at 23% UnitPrice is 8.55/1.23 ≈ 6.95 (unrounded) and Item is
                // RoundAccounting(17.10)/1.23 ≈ 13.90; SettlementAmountValue is (10 − 8.55)×2 =
                // 2.90.
                const string selectQuery = @"
SELECT
	dl.DocumentId,
	dl.DocumentDeviceId , 
	substr(dl.ProductCode, 1, 60) AS 'ProductCode' , 
	substr(dl.ProductName, 1, 200) AS 'ProductDescription' , 
	dl.Quantity AS 'Quantity' , 
	'EUR' AS 'UnitOfMeasure' , 
	CASE WHEN dh.IsTaxIncluded = 0 
        THEN RoundAccounting(dl.UnitPrice * (1.0 - dl.Discount * 0.01)*(1.0 - COALESCE(dl.Discount2,0) * 0.01), dh.DecimalPlaces) 
        ELSE dl.UnitPrice * (1 - dl.Discount * 0.01)*(1.0 - COALESCE(dl.Discount2,0) * 0.01) / (1.0 + dl.VATPercentage * 0.01) END AS 'UnitPrice' , 
    CASE WHEN dh.IsTaxIncluded = 0 
        THEN RoundAccounting(dl.UnitPrice * dl.Discount * 0.01  + dl.UnitPrice * COALESCE(dl.Discount2,0) * 0.01, dh.DecimalPlaces) 
        ELSE (dl.UnitPrice - dl.UnitPrice * (1.0 - dl.Discount * 0.01)*(1.0 - COALESCE(dl.Discount2,0) * 0.01)) * dl.Quantity END AS 'SettlementAmountValue' , 
	dl.LineDate AS 'TaxPointDate' , 
	substr(coalesce(dl.Description, dl.ProductName), 1, 200) AS 'Description' , 
	substr(dl.ProductSerialNumber, 1, 100) AS 'SerialNumberString' , 
	CASE WHEN dh.IsTaxIncluded = 0 
        THEN RoundAccounting(dl.UnitPrice * dl.Quantity * (1.0 - dl.Discount * 0.01) * (1.0 - COALESCE(dl.Discount2,0) * 0.01), dh.DecimalPlaces) 
        ELSE RoundAccounting(dl.UnitPrice * (1 - dl.Discount * 0.01) * (1.0 - COALESCE(dl.Discount2,0) * 0.01) * dl.Quantity, dh.DecimalPlaces)  / (1.0 + dl.VATPercentage * 0.01) END AS 'Item' , 
	CASE WHEN dh.TypeId != 5 AND dh.TypeId != 11 THEN 'CreditAmount' ELSE 'DebitAmount'END AS 'ItemChoiceString' , 
	dl.VATPercentage AS 'VATPercentage' , 
	coalesce(dl.VatsHistoryId, 0) AS 'TaxId' , 
	substr(dl.VatExceptionReason, 1, 60) AS 'TaxExemptionReason' , 
	substr(dl.VatExceptionCode, 1, 3) AS 'TaxExemptionCode' , 
	CASE WHEN dh.TypeId >= 4 AND dh.TypeId <= 5 THEN COALESCE(bdt.Code || ' ' || abn.Code || '/' || CAST(adh.Number as text), dh.AssociatedDocumentCode, dl.ManualDocumentNumber) ELSE '' END AS 'ReferenceString' , 
	CASE WHEN dh.TypeId >= 4 AND dh.TypeId <= 5 THEN strftime('%Y-%m-%d %H:%M:%S', COALESCE(adh.DocumentDate, dl.ManualDocumentDate, dh.DocumentDate) ) ELSE '' END AS 'ReferenceDateString' , 
	dl.Reason AS 'ReferenceReasonString' ,
	CASE WHEN dh.TypeId <> 4 AND dh.TypeId <> 5 THEN COALESCE(bdt.Code  || ' ' || abn.Code || '/' || CAST(adh.Number as text), wbdt.Code  || ' ' || wbn.Code || '/' || CAST(wdh.Number as text), dh.AssociatedDocumentCode, dl.ManualDocumentNumber) ELSE '' END AS 'OriginatingOnString' , 
	CASE WHEN dh.TypeId <> 4 AND dh.TypeId <> 5 THEN strftime('%Y-%m-%d %H:%M:%S', COALESCE(adh.DocumentDate, wdh.DocumentDate, dl.ManualDocumentDate) ) ELSE '' END AS 'OrderDateString'
FROM DocumentLine dl 
INNER JOIN DocumentHeader dh ON dh.Id = dl.DocumentId AND dl.DocumentDeviceId = dh.DeviceId
INNER JOIN BillingNumber bn ON bn.Id = dh.BillingNumberId 
LEFT OUTER JOIN DocumentHeader adh ON adh.Id = dl.AssociatedDocId AND adh.DeviceId = dl.AssociatedDocDeviceId 
LEFT OUTER JOIN BillingNumber abn ON abn.Id = adh.BillingNumberId 
LEFT OUTER JOIN BillingDocumentType bdt ON bdt.Id = adh.TypeId
LEFT OUTER JOIN PendingDocumentHeader wdh ON wdh.AssociatedBillingDocId = dh.Id AND wdh.AssociatedBillingDocDeviceId = dh.DeviceId
LEFT OUTER JOIN BillingDocumentType wbdt ON wbdt.Id = wdh.TypeId
LEFT OUTER JOIN BillingNumber wbn ON wbn.Id = wdh.BillingNumberId 
WHERE dh.Number > 0 
	AND dh.TypeId = @documentType 
	AND dh.DocumentDate BETWEEN @start AND @end
	AND bn.SelfBillingIndicator = 0;";

                // Type ids 5 and 11 give DebitAmount and every other type gives CreditAmount.
                // Types 4 and 5 fill ReferenceString from the associated document, then the
                // header's AssociatedDocumentCode, then the manual number. Other types fill
                // OriginatingOnString the same way, with a pending document linked to this header
                // tried second. The side not used is ''.
                return connection.Query<SaftV4.SourceDocumentsSalesInvoicesInvoiceLine>(
                    selectQuery, new { documentType = invoiceType, start = start, end = end });
            }
        }

        /// <summary>
        /// Obtem os totais dos documentos de faturas.
        /// </summary>
        /// <param name="start">Inicio</param>
        /// <param name="end">Fim</param>
        /// <returns>Total das faturas</returns>
        public SaftV4.SourceDocumentsSalesInvoicesInvoiceDocumentTotals[] SaftGetSourceDocumentsSalesInvoicesInvoiceDocumentTotalsV4(DateTime start, DateTime end)
        {
            // Fetches totals for every type with TypeId up to 5 at once rather than per type,
            // keyed by DocumentId and DocumentDeviceId. PaymentMechanismString is null when the
            // header has no matching PaymentMechanism row.
            const string selectQuery = @"
SELECT
	dh.Id AS 'DocumentId',
	dh.DeviceId AS 'DocumentDeviceId',
	dh.Total AS 'GrossTotal' , 
	dh.AffectedValue AS 'NetTotal' , 
	dh.VATValue AS 'TaxPayable' , 
	pm.Code AS 'PaymentMechanismString' , 
	strftime('%Y-%m-%dT%H:%M:%S', dh.DocumentDate) AS 'PaymentDateString'
FROM DocumentHeader dh 
INNER JOIN BillingNumber bn ON bn.Id = dh.BillingNumberId 
LEFT OUTER JOIN PaymentMechanism pm ON pm.Id = dh.PaymentMechanismCustomerId 
WHERE dh.Number > 0 
	AND dh.TypeId <= 5 
	AND dh.DocumentDate BETWEEN @start AND @end
	AND bn.SelfBillingIndicator = 0;";

            using (var connection = GetConnection())
                return connection.Query<SaftV4.SourceDocumentsSalesInvoicesInvoiceDocumentTotals>(selectQuery, new { start = start, end = end }).ToArray();
        }

        /// <summary>
        /// Obtem os totais dos documentos de pagamentos.
        /// </summary>
        /// <param name="start">Inicio</param>
        /// <param name="end">Fim</param>
        /// <returns>Total dos pagamentos</returns>
        public SaftV4.SourceDocumentsPaymentsPaymentDocumentTotals[] SaftGetSourceDocumentsPaymentsPaymentDocumentTotalsV4(DateTime start, DateTime end)
        {
            // Covers only type 12 documents. Unlike the invoice queries there is no BillingNumber
            // join, so no self-billing filter is applied.
            const string selectQuery = @"
SELECT 
	dh.Id AS 'DocumentId',
	dh.DeviceId AS 'DocumentDeviceId',
	CAST(dh.Total AS DECIMAL(18, 2)) AS 'GrossTotal' , 
	CAST(dh.AffectedValue AS DECIMAL(18, 2)) AS 'NetTotal' , 
	CAST(dh.VATValue AS DECIMAL(18, 2)) AS 'TaxPayable' 
FROM DocumentHeader dh 
WHERE dh.Number > 0 
	AND dh.TypeId = 12
	AND dh.DocumentDate BETWEEN @start AND @end;";

            using (var connection = GetConnection())
                return connection.Query<SaftV4.SourceDocumentsPaymentsPaymentDocumentTotals>(selectQuery, new { start = start, end = end }).ToArray();
        }

        /// <summary>
        /// Obtem os pagamentos.
        /// </summary>
        /// <param name="start">Inicio</param>
        /// <param name="end">Fim</param>
        /// <returns>Pagamentos</returns>
        public IEnumerable<SaftV4.SourceDocumentsPaymentsPayment> SaftGetSourceDocumentsPaymentsPaymentV4(DateTime start, DateTime end)
        {
            using (var connection = GetConnection())
            {
                // Returns type 12 headers in the date range, ordered by series and number.
                // DocumentTypeString is 'RG' when the organization has no cash VAT scheme (null
                // counts as 0), otherwise the document type's own code. The status date comes from
                // SystemModifiedDate rather than DocumentDate. The status reason is not truncated,
                // and PaymentDateString carries only the date.
                const string selectQuery = @"
SELECT
	dh.Id,
	dh.DeviceId ,
	dt.Code || ' ' || bn.Code || '/' || CAST(dh.Number as text) AS 'DocumentNo' ,
	COALESCE(dh.ATCUD, '0') AS 'ATCUD' , 
	CASE WHEN dh.Status = 1 THEN 'N' ELSE 'A' END AS 'DocumentStatusString' , 
	strftime('%Y-%m-%dT%H:%M:%S', dh.SystemModifiedDate) AS 'DocumentStatusDateString' , 
	dh.RevokeReason AS 'DocumentStatusReason' , 
	'P' AS 'SourceBilling' ,
	CAST(issuer.Id as text) AS 'DocumentStatusSourceID' , 
	dh.HashString AS 'Hash' , 
	dh.HashVersion AS 'HashControl' , 
	strftime('%m', dh.DocumentDate) AS 'Period' , 
	dh.DocumentDate AS 'DocumentDate' , 
	CASE WHEN COALESCE(o.CashVatSchema, 0) = 0 THEN 'RG' ELSE dt.Code END AS 'DocumentTypeString' ,
	CAST(creator.Id as text) AS 'SourceID' ,
	strftime('%Y-%m-%dT%H:%M:%S', dh.SystemHashDate) AS 'SystemEntryDateString' , 
	CAST(dh.CustomerDeviceId || dh.CustomerId as text) AS 'CustomerID' , 
	pm.Code AS 'PaymentMechanism' , 
	dh.Total AS 'PaymentAmount' ,
	strftime('%Y-%m-%d', dh.DocumentDate) AS 'PaymentDateString'
FROM DocumentHeader dh 
INNER JOIN BillingNumber bn ON bn.Id = dh.BillingNumberId 
INNER JOIN BillingDocumentType dt ON dt.Id = dh.TypeId 
INNER JOIN Organization o on o.Id = dh.OrganizationId
LEFT OUTER JOIN PaymentMechanism pm ON pm.Id = dh.PaymentMechanismCustomerId 
LEFT OUTER JOIN User issuer ON issuer.UserId = dh.IssuerUserId
LEFT OUTER JOIN User creator ON creator.UserId = dh.CreatorUserId
WHERE dh.Number > 0 
	AND dh.TypeId = 12 
	AND dh.DocumentDate BETWEEN @start AND @end 
ORDER BY bn.Code,dh.Number;";

                return connection.Query<SaftV4.SourceDocumentsPaymentsPayment>(
                    selectQuery, new { start = start, end = end });
            }
        }

        /// <summary>
        /// Obtem as linhas de pagamentos.
        /// </summary>
        /// <param name="start">Inicio</param>
        /// <param name="end">Fim</param>
        /// <returns>Linhas dos pagamentos</returns>
        public IEnumerable<SaftV4.SourceDocumentsPaymentsPaymentLine> SaftGetSourceDocumentsPaymentsPaymentLineV4(DateTime start, DateTime end)
        {
            using (var connection = GetConnection())
            {
                // Uses the same columns and price formulas as the invoice line query, restricted
                // to type 12. Because 12 is neither 4 nor 5, ReferenceString is always '' while
                // OriginatingOnString is filled. Because 12 is neither 5 nor 11, ItemChoiceString
                // is always CreditAmount.
                const string selectQuery = @"
SELECT
	dl.DocumentId,
	dl.DocumentDeviceId , 
	substr(dl.ProductCode, 1, 60) AS 'ProductCode' , 
	substr(dl.ProductName, 1, 200) AS 'ProductDescription' , 
	dl.Quantity AS 'Quantity' , 
	'EUR' AS 'UnitOfMeasure' , 
	CASE WHEN dh.IsTaxIncluded = 0 
        THEN RoundAccounting(dl.UnitPrice * (1.0 - dl.Discount * 0.01)*(1.0 - COALESCE(dl.Discount2,0) * 0.01), dh.DecimalPlaces) 
        ELSE dl.UnitPrice * (1 - dl.Discount * 0.01)*(1.0 - COALESCE(dl.Discount2,0) * 0.01) / (1.0 + dl.VATPercentage * 0.01) END AS 'UnitPrice' , 
    CASE WHEN dh.IsTaxIncluded = 0 
        THEN RoundAccounting(dl.UnitPrice * dl.Discount * 0.01 + dl.UnitPrice * COALESCE(dl.Discount2,0) * 0.01, dh.DecimalPlaces) 
        ELSE (dl.UnitPrice - dl.UnitPrice * (1.0 - dl.Discount * 0.01)*(1.0 - COALESCE(dl.Discount2,0) * 0.01)) * dl.Quantity END AS 'SettlementAmountValue' , 
	dl.LineDate AS 'TaxPointDate' , 
	substr(coalesce(dl.Description, dl.ProductName), 1, 200) AS 'Description' , 
	substr(dl.ProductSerialNumber, 1, 100) AS 'SerialNumberString' , 
	CASE WHEN dh.IsTaxIncluded = 0 
        THEN RoundAccounting(dl.UnitPrice * dl.Quantity * (1.0 - dl.Discount * 0.01) * (1.0 - COALESCE(dl.Discount2,0) * 0.01), dh.DecimalPlaces) 
        ELSE RoundAccounting(dl.UnitPrice * (1 - dl.Discount * 0.01) * (1.0 - COALESCE(dl.Discount2,0) * 0.01) * dl.Quantity, dh.DecimalPlaces)  / (1.0 + dl.VATPercentage * 0.01) END AS 'Item' , 
	CASE WHEN dh.TypeId != 5 AND dh.TypeId != 11 THEN 'CreditAmount' ELSE 'DebitAmount'END AS 'ItemChoiceString' , 
	dl.VATPercentage AS 'VATPercentage' , 
	coalesce(dl.VatsHistoryId, 0) AS 'TaxId' , 
	substr(dl.VatExceptionReason, 1, 60) AS 'TaxExemptionReason' , 
	substr(dl.VatExceptionCode, 1, 3) AS 'TaxExemptionCode' , 
	CASE WHEN dh.TypeId >= 4 AND dh.TypeId <= 5 THEN COALESCE(bdt.Code || ' ' || abn.Code || '/' || CAST(adh.Number as text), dh.AssociatedDocumentCode, dl.ManualDocumentNumber) ELSE '' END AS 'ReferenceString' , 
	CASE WHEN dh.TypeId >= 4 AND dh.TypeId <= 5 THEN strftime('%Y-%m-%d %H:%M:%S', COALESCE(adh.DocumentDate, dl.ManualDocumentDate, dh.DocumentDate ) ) ELSE '' END AS 'ReferenceDateString' , 
	dl.Reason AS 'ReferenceReasonString' ,
	CASE WHEN dh.TypeId <> 4 AND dh.TypeId <> 5 THEN COALESCE(bdt.Code  || ' ' || abn.Code || '/' || CAST(adh.Number as text), wbdt.Code  || ' ' || wbn.Code || '/' || CAST(wdh.Number as text), dh.AssociatedDocumentCode, dl.ManualDocumentNumber) ELSE '' END AS 'OriginatingOnString' , 
	CASE WHEN dh.TypeId <> 4 AND dh.TypeId <> 5 THEN strftime('%Y-%m-%d %H:%M:%S', COALESCE(adh.DocumentDate, wdh.DocumentDate, dl.ManualDocumentDate ) ) ELSE '' END AS 'OrderDateString'
FROM DocumentLine dl 
INNER JOIN DocumentHeader dh ON dh.Id = dl.DocumentId AND dl.DocumentDeviceId = dh.DeviceId 
INNER JOIN BillingNumber bn ON bn.Id = dh.BillingNumberId 
LEFT OUTER JOIN DocumentHeader adh ON adh.Id = dl.AssociatedDocId AND adh.DeviceId = dl.AssociatedDocDeviceId 
LEFT OUTER JOIN BillingNumber abn ON abn.Id = adh.BillingNumberId 
LEFT OUTER JOIN BillingDocumentType bdt ON bdt.Id = adh.TypeId 
LEFT OUTER JOIN PendingDocumentHeader wdh ON wdh.AssociatedBillingDocId = dh.Id AND wdh.AssociatedBillingDocDeviceId = dh.DeviceId 
LEFT OUTER JOIN BillingDocumentType wbdt ON wbdt.Id = wdh.TypeId 
LEFT OUTER JOIN BillingNumber wbn ON wbn.Id = wdh.BillingNumberId 
WHERE dh.Number > 0 
	AND dh.TypeId = 12 
	AND dh.DocumentDate BETWEEN @start AND @end
	AND bn.SelfBillingIndicator = 0;";

                return connection.Query<SaftV4.SourceDocumentsPaymentsPaymentLine>(selectQuery, new { start = start, end = end });
            }
        }

        /// <summary>
        /// Efetua a query de obtenção do cabeçalho.
        /// </summary>
        /// <param name="start">Inicio</param>
        /// <param name="end">Fim</param>
        /// <param name="organization">Organização</param>
        /// <returns>Cabeçalho</returns>
        private SaftV4.Header SaftBaseGetHeaderV4(DateTime start, DateTime end, Organization organization)
        {
            // FiscalYear comes from start alone, so a range that crosses a year boundary reports
            // the start year. TaxEntity is the organization name cut to its first 20 characters.
            // DateCreated is the local time of the call. The organization must not be null.
            var data = new SaftV4.Header
            {
                AuditFileVersion = "1.04_01",
                CompanyID = organization.TaxID ,
                TaxRegistrationNumber = organization.TaxID ,
                CompanyName = organization.Name,
                TaxAccountingBasis = SaftV4.TaxAccountingBasis.F ,
                FiscalYear = start.Year.ToString() ,
                StartDate = start ,
                EndDate = end ,
                CurrencyCode = "EUR" ,
                DateCreated = DateTime.Now ,
                TaxEntity = organization.Name.Substring(0, Math.Min(20, organization.Name.Length)) ,
                ProductCompanyTaxID = "510958362" ,
                SoftwareCertificateNumber = "2340" ,
                ProductID = "EvneZo ERP/EvneZo Software Solutions LDA" ,
                ProductVersion = "1.0.0.0"
            };

            // Telephone and Website stay unset when the organization has no contact, either
            // because ContactId is not positive or because no row matched.
            if (organization.Contact != null)
            {
                data.Telephone = organization.Contact.Telephone;
                data.Website = organization.Contact.Website;
            }

            // Address is loaded by GetOrganization only when AddressId is positive, so without one,
            // or without its zip code, the header has no CompanyAddress.
            if (organization.Address != null && organization.Address.ZipCode != null)
                data.CompanyAddress = this.SaftBaseGetHeaderAddressV4(organization.Address);

            return data;
        }

        /// <summary>
        /// Obtém a decrição da morada.
        /// </summary>
        /// <param name="address">Morada</param>
        /// <param name="formatForPrinting">Formatar para impressão</param>
        /// <returns>Descrição da Morada</returns>
        public string GetAddressDescription(Address address, bool formatForPrinting = false)
        {
            // The checks run from least to most data. No address gives 'Desconhecido'; no zip code
            // gives the address's own DetailAddress, which may be null.
            if (address == null)
                return "Desconhecido";

            if (address.ZipCode == null)
                return address.DetailAddress;

            // Zip code Id 1 is treated as having no postal data. The address's own detail is used
            // instead, or 'Desconhecido' when that is empty.
            if (address.ZipCode.Id == 1)
                return string.IsNullOrEmpty(address.DetailAddress) ? "Desconhecido" : address.DetailAddress;

            // Builds a single line from the zip code's street. DetailAddress 'Rua X', building
            // '12', floor '2', code '1000', extension '100' and designation 'Lisboa' give 'Rua X
            // nº 12 2, 1000-100 Lisboa'. Empty building or floor values add nothing.
            if (!formatForPrinting)
                return string.Format("{0}{4}{5}, {1}-{2} {3}",
                    address.ZipCode.DetailAddress,
                    address.ZipCode.Code,
                    address.ZipCode.ZipCodeExtension,
                    address.ZipCode.ZipCodeDesignation,
                    string.IsNullOrEmpty(address.BuildingNumber) ? "" : string.Format(" nº {0}", address.BuildingNumber),
                    string.IsNullOrEmpty(address.FloorNumber) ? "" : string.Format(" {0}", address.FloorNumber),
                    address.ZipCode.Country == null ? "" : Environment.NewLine + address.ZipCode.Country.Name
                );

            // The printing form moves the postal line onto its own line and appends the country
            // name on a further line when ZipCode.Country is set. The same example gives 'Rua X nº
            // 12 2', then a newline, then '1000-100 Lisboa'.
            return string.Format("{1}{5}{6}{0}{2}-{3} {4}{7}",
                Environment.NewLine,
                address.ZipCode.DetailAddress,
                address.ZipCode.Code,
                address.ZipCode.ZipCodeExtension,
                address.ZipCode.ZipCodeDesignation,
                string.IsNullOrEmpty(address.BuildingNumber) ? "" : string.Format(" nº {0}", address.BuildingNumber),
                string.IsNullOrEmpty(address.FloorNumber) ? "" : string.Format(" {0}", address.FloorNumber),
                address.ZipCode.Country == null ? "" : Environment.NewLine + address.ZipCode.Country.Name
            );
        }

        /// <summary>
        /// Obtém a estrutura da morada nacional.
        /// </summary>
        /// <param name="address">Morada</param>
        /// <returns>Morada</returns>
        private SaftV4.AddressStructurePT SaftBaseGetHeaderAddressV4(Address address)
        {
            // AddressDetail reuses the single-line description cut to 210 characters. StreetName
            // is the zip code's street cut to 200, or null when that street is null. Requires
            // address.ZipCode, which both callers check first. Country is always 'PT'.
            var addressDetail = this.GetAddressDescription(address);

            return new SaftV4.AddressStructurePT
            {
                AddressDetail = addressDetail.Substring(0, Math.Min(210, addressDetail.Length)),
                BuildingNumber = address.BuildingNumber,
                PostalCode = string.Format("{0}-{1}", address.ZipCode.Code, address.ZipCode.ZipCodeExtension),
                StreetName = address.ZipCode.DetailAddress?.Substring(0, Math.Min(200, address.ZipCode.DetailAddress.Length)),
                City = address.ZipCode.County != null ? address.ZipCode.County.Name : "Desconhecido",
                Region = address.ZipCode.District != null ? address.ZipCode.District.Name : "Desconhecido",
                Country = "PT"
            };
        }

        /// <summary>
        /// Obtém um distrito.
        /// </summary>
        /// <param name="id">Identificador</param>
        /// <param name="connection">Ligação</param>
        /// <returns>Distrito</returns>
        private District GetDistrict(int id, SQLiteConnection connection)
        {
            // Returns null when no district has this id; only CountryId and Name are read.
            return connection.Query<District>(
                "SELECT CountryId,Name FROM District WHERE Id = @id;", new { id = id }).FirstOrDefault();
        }

        /// <summary>
        /// Obtém um concelho.
        /// </summary>
        /// <param name="id">Identificador</param>
        /// <param name="districtId">Identificador do Distrito</param>
        /// <param name="connection">Ligação</param>
        /// <returns>Concelho</returns>
        private County GetCounty(int id, int districtId, SQLiteConnection connection)
        {
            // Matches on the Id and DistrictId pair and returns null when no county has it.
            return connection.Query<County>(
                "SELECT Name FROM County WHERE Id = @id AND DistrictId = @districtId;", new { id = id, districtId = districtId }).FirstOrDefault();
        }

        /// <summary>
        /// Obtém a organização.
        /// </summary>
        /// <param name="connection">Ligação</param>
        /// <returns>Organização</returns>
        public Organization GetOrganization(SQLiteConnection connection)
        {
            // Takes the first Organization row. It is null when the table is empty, and then
            // address and contact loading is skipped.
            var organization = connection.Query<Organization>(
                "SELECT Id,BusinessName,Name,TaxID,AddressId,AddressDeviceId,DecimalPlaces,ContactId,ContactDeviceId FROM Organization;").FirstOrDefault();
            
            // A null or non-positive AddressId means the organization has no address. A null
            // device id is passed on as 0.
            if (organization != null)
                if (organization.AddressId.GetValueOrDefault(0) > 0)
                    organization.Address = GetAddress(organization.AddressId.GetValueOrDefault(0), organization.AddressDeviceId.GetValueOrDefault(0), connection);

            // The contact follows the same rule: it is loaded only for a positive ContactId, with
            // a null device id passed as 0.
            if (organization != null)
                if (organization.ContactId.GetValueOrDefault(0) > 0)
                    organization.Contact = GetContact(organization.ContactId.GetValueOrDefault(0), organization.ContactDeviceId.GetValueOrDefault(0), connection);

            return organization;
        }

        /// <summary>
        /// Obtem um contato.
        /// </summary>
        /// <param name="id">ID do Contato</param>
        /// <param name="deviceId">Id do Dispositivo do Contato</param>
        /// <param name="connection">Ligação</param>
        /// <returns>Contato</returns>
        private Contact GetContact(int id, int deviceId, SQLiteConnection connection)
        {
            // Contacts, like addresses, are identified by Id plus DeviceId. Returns null when no
            // row matches.
            return connection.Query<Contact>(
                    "SELECT Id, DeviceId, Email, Fax, MobilePhone, Name, Telephone, Website FROM Contact WHERE Id = @id AND DeviceId = @deviceId;", new { id = id, deviceId = deviceId }).FirstOrDefault();
        }

        /// <summary>
        /// Obtem uma morada.
        /// </summary>
        /// <param name="id">ID da Morada</param>
        /// <param name="deviceId">ID do Dispositivo da Morada</param>
        /// <param name="connection">Ligação</param>
        /// <returns>Morada</returns>
        private Address GetAddress(int id, int deviceId, SQLiteConnection connection)
        {
            // Returns null when no address row matches both Id and DeviceId.
            var address = connection.Query<Address>(
                "SELECT Id,DeviceId,BuildingNumber,CountryId,DetailAddress,FloorNumber,ZipCodeId FROM Address WHERE Id = @id AND DeviceId = @deviceId;", new { id = id, deviceId = deviceId }).FirstOrDefault();
            
            // ZipCode stays null when ZipCodeId is not positive, and callers then skip all postal
            // data.
            if (address != null && address.ZipCodeId > 0)
                address.ZipCode = GetZipCode(address.ZipCodeId, connection);

            return address;
        }

        /// <summary>
        /// Obtem o código postal
        /// </summary>
        /// <param name="id">Identificador</param>
        /// <param name="connection">Ligação</param>
        /// <returns>Código postal</returns>
        private ZipCode GetZipCode(int id, SQLiteConnection connection)
        {
            // Loads the district and county ids but not the District or County objects, which
            // SaftGetHeaderAddressV4 fills in separately.
            return connection.Query<ZipCode>(
                "SELECT Id,Code,ZipCodeExtension,Name,DetailAddress,ZipCodeDesignation,DistrictId,CountyId FROM ZipCode WHERE Id = @id;", new { id = id }).FirstOrDefault();
        }

        /// <summary>
        /// Inicializa os tipos de faturas.
        /// </summary>
        private void InitBillingDocumentTypes()
        {
            // Opens its own connection, separate from the one the invoice query uses afterwards.
            using (var connection = GetConnection())
            {
                var current = connection.Query<BillingDocumentType>("SELECT Id,Code,IsActive,Name,Description FROM BillingDocumentType;");
                var standard = BillingDocumentType.GenerateData();

                // Reconciliation runs only when the row counts differ. A table with the right
                // count but changed names or flags is left as it is.
                if (current.Count() != standard.Count())
                {
                    var collectionInsert = new List<BillingDocumentType>();
                    var collectionUpdate = new List<BillingDocumentType>();
                    foreach (var item in standard)
                    {
                        // Rows are matched by Id. Only Description, IsActive and Name are
                        // compared, although the UPDATE also writes Code.
                        var exists = current.Where(c => c.Id == item.Id).FirstOrDefault();
                        if (exists != null)
                        {
                            if (exists.Description != item.Description || exists.IsActive != item.IsActive || exists.Name != item.Name)
                                collectionUpdate.Add(item);
                        }
                        else
                        {
                            collectionInsert.Add(item);
                        }
                    }

                    // Dapper runs the statement once for each item of the list. Table rows that
                    // are not in the standard list are neither updated nor deleted.
                    if (collectionUpdate.Count > 0)
                        connection.Execute("UPDATE BillingDocumentType SET Code=@Code,IsActive=@IsActive,Name=@Name,Description=@Description WHERE Id = @Id;", collectionUpdate);

                    // Missing rows are inserted with their standard Id, so documents whose TypeId
                    // points to them match in the invoice query's inner join again.
                    if (collectionInsert.Count > 0)
                        connection.Execute("INSERT INTO BillingDocumentType (Id,Code,IsActive,Name,Description) VALUES (@Id,@Code,@IsActive,@Name,@Description);", collectionInsert);
                }
            }
        }

        #endregion V4
    }
}
