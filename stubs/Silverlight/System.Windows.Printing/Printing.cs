// Stand-in for Silverlight's System.Windows.Printing. There is no printer here: Print runs the
// document's events as a printer would (PrintPage until no more pages, then EndPrint with the
// error a page raised, if any); what a page shows is dropped.
namespace System.Windows.Printing
{
    public sealed class PrinterFallbackSettings
    {
        public bool ForceVector { get; set; }

        public double OpacityThreshold { get; set; }
    }

    public sealed class EndPrintEventArgs : EventArgs
    {
        public Exception Error { get; internal set; }
    }

    public sealed class PrintPageEventArgs : EventArgs
    {
        public UIElement PageVisual { get; set; }

        public bool HasMorePages { get; set; }
    }

    public class PrintDocument
    {
        public event EventHandler<PrintPageEventArgs> PrintPage;
        public event EventHandler<EndPrintEventArgs> EndPrint;

        public void Print(string documentName)
        {
            Print(documentName, new PrinterFallbackSettings(), false);
        }

        public void Print(string documentName, PrinterFallbackSettings printerFallbackSettings, bool useFirstPrinterWithoutPrintDialog)
        {
            EndPrintEventArgs end = new EndPrintEventArgs();
            try
            {
                PrintPageEventArgs page;
                do
                {
                    page = new PrintPageEventArgs();
                    if (PrintPage != null)
                        PrintPage(this, page);
                }
                while (page.HasMorePages);
            }
            catch (Exception ex)
            {
                end.Error = ex;
            }
            if (EndPrint != null)
                EndPrint(this, end);
        }
    }
}
