/*
 * Carries an invoice claim for submission: the invoice number, sale date and claim configuration
 * id as strings, line items whose product, quantity and value are all text, and form fields reused
 * from InvoiceClaimModel.
 */
using System;
using System.Collections.Generic;

namespace FendaRex.Elnovia.Models
{
    public class InvoiceSubmissionRequest
    {
        public string invoiceNumber { get; set; }
        public string dateOfSale { get; set; }
        public string claimConfigurationId { get; set; }
        public List<SalesLineItem> salesLineItems { get; set; }
        public List<InvoiceClaimModel.FieldArray> attributes { get; set; }

        public class SalesLineItem
        {
            public string product { get; set; }
            public string quantity { get; set; }
            public string value { get; set; }
            /// <summary>
            /// Each new line item gets a fresh GUID string, so it has a distinct value even when
            /// its product, quantity and value match another line.
            /// </summary>
            public string itemToDelete { get; set; } = Guid.NewGuid().ToString();
        }
        public class DataType
        {
            public string displayName { get; set; }
            public string name { get; set; }
            public int index { get; set; }
        }

        public class Attribute
        {
            public string name { get; set; }
            public DataType dataType { get; set; }
            public string valueAsString { get; set; }
            public int sortOrder { get; set; }
        }
    }
}
