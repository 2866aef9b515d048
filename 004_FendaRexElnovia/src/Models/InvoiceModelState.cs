/*
 * Holds an invoice submission error: a message, and a model state whose name list holds strings.
 */
using System.Collections.Generic;

namespace FendaRex.Elnovia.Models
{
    public class InvoiceModelState
    {
        public List<string> name { get; set; }
    }

    public class InvoiceSubmissionError
    {
        public string message { get; set; }
        public InvoiceModelState modelState { get; set; }
    }
}
