namespace FendaRex.Elnovia.PageModels
{
    /// <summary>
    /// The invoice claim page's model; the page keeps its state itself.
    /// </summary>
    public class InvoiceClaimPageModel
    {
    }
}
