/*
 * Plain data shapes for a claim: ClaimInvoices pairs an id with a list of streams and one
 * fileName, ClaimSubmission holds the claim's user, partner, delivery-order and country fields,
 * and ClaimSubmissionResponse returns only an id.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace FendaRex.Elnovia.Models
{
    public class ClaimInvoices
    {
        public Guid id { get; set; }
        public List<Stream> files { get; set; }
        public string fileName { get; set; }
    }

    public class ClaimSubmission
    {
        public Guid UserId { get; set; }
        public string PartnerId { get; set; }
        public string DeliveryOrderNumber { get; set; }
        public DateTimeOffset DeliveryOrderDate { get; set; }
        public string CustomerCountry { get; set; }
        public string FileNames { get; set; }

        public DateTimeOffset CreationDate { get; set; }
    }

    public class ClaimSubmissionResponse
    {
        public Guid id { get; set; }
    }
}
