// Stand-in for Silverlight's System.Windows.Printing. There is no printer here: Print runs the
// document's events as a printer would (BeginPrint, PrintPage until no more pages, EndPrint) and
// counts the pages; what a page shows is dropped.
using System;

namespace System.Windows.Printing
{
    public sealed class PrinterFallbackSettings
    {
        public PrinterFallbackSettings()
        {
            OpacityThreshold = 0;
        }

        public bool ForceVector { get; set; }

        public double OpacityThreshold { get; set; }
    }

    public sealed class BeginPrintEventArgs : EventArgs
    {
    }

    public sealed class EndPrintEventArgs : EventArgs
    {
        public Exception Error { get; internal set; }
    }

    public sealed class PrintPageEventArgs : EventArgs
    {
        internal PrintPageEventArgs()
        {
            PrintableArea = new Size(816, 1056);
        }

        public UIElement PageVisual { get; set; }

        public bool HasMorePages { get; set; }

        public Size PrintableArea { get; private set; }

        public Thickness PageMargins { get; private set; }
    }

    public class PrintDocument
    {
        public int PrintedPageCount { get; private set; }

        public event EventHandler<BeginPrintEventArgs> BeginPrint;
        public event EventHandler<PrintPageEventArgs> PrintPage;
        public event EventHandler<EndPrintEventArgs> EndPrint;

        public void Print(string documentName)
        {
            Print(documentName, new PrinterFallbackSettings(), false);
        }

        public void Print(string documentName, PrinterFallbackSettings printerFallbackSettings, bool useFirstPrinterWithoutPrintDialog)
        {
            PrintedPageCount = 0;
            if (BeginPrint != null)
                BeginPrint(this, new BeginPrintEventArgs());
            EndPrintEventArgs end = new EndPrintEventArgs();
            try
            {
                PrintPageEventArgs page;
                do
                {
                    page = new PrintPageEventArgs();
                    if (PrintPage != null)
                        PrintPage(this, page);
                    PrintedPageCount++;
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
