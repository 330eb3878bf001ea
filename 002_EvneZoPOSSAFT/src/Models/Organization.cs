using System;

namespace EvneZo.POS.SAFT.Models
{
    /// <summary>
    /// The company issuing documents, with tax identity, registry data, address and contact.
    /// </summary>
    public class Organization
    {
        public int Id { get; set; }
        public int DeviceId { get; set; }
        public string Name { get; set; }
        public string BusinessName { get; set; }
        public string TaxID { get; set; }

        /// <summary>
        /// Numero de casas decimais usadas na casa
        /// </summary>
        public int DecimalPlaces { get; set; }

        /// <summary>
        /// Data da ultima atualizacao
        /// </summary>
        public DateTime? LastUpdateDate { get; set; }

        /// <summary>
        /// Data da ultima atualizacao dos clientes
        /// </summary>
        public DateTime? LastUpdateCustomerDate { get; set; }

        /// <summary>
        /// Data da ultima atualizacao dos relatorios
        /// </summary>
        public DateTime? LastUpdateReportsDate { get; set; }

        /// <summary>
        /// Data da ultima atualizacao dos produtos
        /// </summary>
        public DateTime? LastUpdateProductsDate { get; set; }

        /// <summary>
        /// Data da ultima atualizacao da faturacao
        /// </summary>
        public DateTime? LastUpdateBillingDate { get; set; }

        /// <summary>
        /// Data da ultima atualizacao da integração da faturacao
        /// </summary>
        public DateTime? LastBillingIntegrationDate { get; set; }

        /// <summary>
        /// Optional links to the address and contact, each keyed by an id and a device id pair.
        /// </summary>
        public int? AddressId { get; set; }
        public int? AddressDeviceId { get; set; }
        public int? ContactId { get; set; }
        public int? ContactDeviceId { get; set; }
        public byte[] BillingLogo { get; set; }

        /// <summary>
        /// Null means the setting was never stored, which differs from an explicit false.
        /// </summary>
        public bool? CashVatSchema { get; set; }
        public bool? UseWithHoldingTax { get; set; }

        public int CountryId { get; set; }
        /// <summary>
        /// One principal activity code and up to three secondary ones; unused slots may be null.
        /// </summary>
        public string EacCodePrincipal { get; set; }
        public string EacCodeSecondary1 { get; set; }
        public string EacCodeSecondary2 { get; set; }
        public string EacCodeSecondary3 { get; set; }

        /// <summary>
        /// Flag que indica se a empresa nao usa conexao com a internet (faturacao offline). 
        /// </summary>
        public bool UseOfflineStorage { get; set; }

        public string RegistryOffice { get; set; }
        public string CommercialRegister { get; set; }
        /// <summary>
        /// Nullable so that a missing amount is not confused with zero.
        /// </summary>
        public decimal? JointStock { get; set; }

        /// <summary>
        /// Loaded object, kept alongside FullAddress, a preformatted text that may be set
        /// separately.
        /// </summary>
        public Address Address { get; set; }
        public string FullAddress { get; set; }

        public Contact Contact { get; set; }
    }
}
