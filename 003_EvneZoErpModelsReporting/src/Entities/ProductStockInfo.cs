/*
 * Holds a stock document: organization name and tax ID, a document date, a certification number,
 * and a sequence of lines that each give a product name, code, stock quantity and unit price.
 */
using System;
using System.Collections.Generic;

namespace EvneZo.Erp.Models.Reporting.Entities
{
    public class ProductStockInfo
    {
        public string OrganizationName { get; set; }
        public string OrganizationTaxID { get; set; }
        public DateTime DocumentDate { get; set; }
        public string SoftwareCertificationNumber { get; set; }
        public IEnumerable<ProductStockLineInfo> Lines { get; set; }
    }

    public class ProductStockLineInfo
    {
        public string ProductName { get; set; }
        public string ProductCode { get; set; }
        public decimal ProductStock { get; set; }
        public decimal ProductUnitPrice { get; set; }
    }
}
