/*
 * Describes a page of invoice claim history: a total count plus invoice line items. Each item
 * carries its sale details, review status, free-form attributes and flags that switch the approve,
 * reject and challenge actions off. Several fields are typed object, so whatever value the source
 * supplies for them is held without conversion to a fixed type.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
namespace FendaRex.Elnovia.Models
{

    /// <summary>
    /// Each attribute has one name and up to three value forms; the decimal and date forms are
    /// nullable, so either can be absent when only the string is given.
    /// </summary>
    public class AttributeValue
    {
        public string name { get; set; }
        public string valueAsString { get; set; }
        public double? valueAsDecimal { get; set; }
        public DateTime? valueAsDate { get; set; }
    }

    public class InvoiceListItem
    {
        public string lineItemId { get; set; }
        public string invoiceId { get; set; }
        public string userId { get; set; }
        public string userName { get; set; }
        public string organisation { get; set; }
        public int quantity { get; set; }
        public double value { get; set; }
        public DateTime dateOfSale { get; set; }
        public DateTime claimedDate { get; set; }
        public string invoiceNumber { get; set; }
        public string sku { get; set; }
        public string status { get; set; }
        public object rejectReason { get; set; }
        public object remarks { get; set; }
        public List<AttributeValue> attributes { get; set; }
        public bool disableApprove { get; set; }
        public bool disableReject { get; set; }
        public object phoneNumber { get; set; }
        public object emailId { get; set; }
        public object deviceId { get; set; }
        public object culture { get; set; }
        public string audienceId { get; set; }
        public DateTime? actionDate { get; set; }
        /// <summary>
        /// StatusImage is a Xamarin.Forms ImageSource, so the status picture is stored on the item
        /// itself.
        /// </summary>
        public ImageSource StatusImage { get; set; }
        public bool disableChallenge { get; set; }
    }

    public class InvoiceClaimHistoryModel
    {
        public int totalNumberOfItems { get; set; }
        public List<InvoiceListItem> items { get; set; }
    }

}
