/*
 * Prints the current project's pages. click opens a PrintPreview dialog for the project. When the
 * dialog is confirmed, click starts a PrintDocument whose PrintPage handler prints one slice per
 * call. Each call asks the dialog for a slice index and sets ts1 to fit the print size. It then
 * either renders that slice's motherboard at once, or starts loading its media and lets
 * LoadAndPrint or LoadAndPrintEnd fill in the page when the image arrives. The fields page,
 * printed, printedPage and imageloading carry state between PrintPage calls and those callbacks,
 * and EndPrint releases whatever media the last page loaded.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Printing;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Diagnostics;
using eBook.Utility;
using eBook.Model;

namespace eBook.Buttons.ClickFunction
{
    public class Printer : ButtonClick
    {
            /// <summary>
            /// Thumbnail size passed to PrintPreview; itemW also sets the dialog width.
            /// </summary>
            private int itemW = 200;
            private int itemH = 150;
            private int page;
            /// <summary>
            /// One Image is reused for every page; its Source is replaced with a new
            /// WriteableBitmap each time.
            /// </summary>
            private Image img = new Image();
            private ScaleTransform ts1 = new ScaleTransform();
            /// <summary>
            /// Built only when Config.PrintUsingTransform is set; otherwise it stays null and
            /// bitmaps are rendered without the ts1 scale.
            /// </summary>
            private TransformGroup tg;
            /// <summary>
            /// True while a slice's media is loading; PrintPage calls that arrive meanwhile set
            /// nothing and return.
            /// </summary>
            private bool imageloading=false;
            /// <summary>
            /// Target size each slice is stretched to; X and Y are scaled separately, so the aspect
            /// ratio is not kept.
            /// </summary>
            private int printW = 2480;
            private int printH = 3508;
            /// <summary>
            /// Pages finished in the current job, compared with the dialog's checked count to
            /// decide which page is last.
            /// </summary>
            private int printedPage = 0;
            /// <summary>
            /// Slice whose media was loaded only for printing and must be released later, or -1
            /// when nothing needs releasing.
            /// </summary>
            private int printed=-1;
        

        /// <summary>
        /// ts1 is added to tg once, so later ScaleX and ScaleY changes reach every render that uses
        /// tg.
        /// </summary>
        public Printer() {
            if (Config.PrintUsingTransform)
            {
                tg = new TransformGroup();
                tg.Children.Add(ts1);
            }
        }

        public void click()
        {
            PrintPreview cw = new PrintPreview(itemW, itemH);
            // Thumbnail width plus fixed padding: 200 + 80 + 50 = 330.
            cw.Width = itemW + 80 +50;
            cw.HasCloseButton = false;

            IProject currentProject = (Application.Current.RootVisual as CalvaVo).GetCurrentProject();
            cw.addPage(currentProject);

            // Reset on each click so a new job counts from its first page with nothing pending
            // release.
            printedPage = 0;
            printed = -1;

            cw.Closed += (t, a) =>
            {
                // Read once when the dialog closes; the PrintPage handler captures this count for
                // the whole job.
                int checkedPage = cw.CheckedPage();
      
                if (cw.DialogResult.Value)
                {
                    PrintDocument doc = new PrintDocument();
                    doc.PrintPage += (s, args) =>
                    {
                            if (!imageloading)
                            {
                                // Every page but the last asks for more pages: with checkedPage 3,
                                // printedPage 0 and 1 take this branch and 2 takes the else
                                // branch, which ends the job.
                                if (printedPage < checkedPage-1)
                                {
                                    // Release media loaded for the previous page before switching
                                    // to the next slice.
                                    if (printed != -1)
                                    {
                                        ((DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[printed].Motherboard).ReleaseMedia();
                                        Debug.WriteLine("d " + printed);
                                    }

                                    page = cw.GetPrintImageSlice();

                                    // Maps the slice onto the print size; a 620 by 877 slice gets
                                    // ScaleX 2480 / 620 = 4 and ScaleY 3508 / 877 = 4.
                                    ts1.ScaleX = printW / ((DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).Width;
                                    ts1.ScaleY = printH / ((DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).Height;

                                    // Media not loaded yet: subscribe to its loaded event, make
                                    // the element visible so it can render, and start loading.
                                    // args is stored on the motherboard so LoadAndPrint can
                                    // complete this same page later.
                                    if (!((DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).hasLoadMedia)
                                    {
                                        ((DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).ImageLoadedEvent += new EventHandler(LoadAndPrint);
                                        ((DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).Visibility = Visibility.Visible;
                                        ((DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).LoadMedia();
                                        ((DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).printEvent = args;

                                        imageloading = true;
                                    }
                                    else
                                    {
                                        ((DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).Visibility = Visibility.Visible;
                                        // Media is already loaded, so the page is filled right
                                        // away, and printed is reset so this media is not released
                                        // afterwards.
                                        img.Source = new WriteableBitmap((DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[page].Motherboard, tg);
                                        args.PageVisual = img;

                                        args.PageVisual = (DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[page].Motherboard;
                                        args.HasMorePages = true;
                                        printedPage += 1;
                                        System.Diagnostics.Debug.WriteLine("p " + page);
                                        printed = -1;
                                    }

                                }
                                else
                                {
                                    // Last page: same steps as the branch above, but HasMorePages
                                    // becomes false here or in LoadAndPrintEnd.
                                    if (printed != -1)
                                    {
                                        ((DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[printed].Motherboard).ReleaseMedia();
                                        Debug.WriteLine("d " + printed);
                                    }

                                    page = cw.GetPrintImageSlice();

                                    ts1.ScaleX = printW / ((DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).Width;
                                    ts1.ScaleY = printH / ((DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).Height;

                                    if (!((DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).hasLoadMedia)
                                    {
                                        ((DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).ImageLoadedEvent += new EventHandler(LoadAndPrintEnd);
                                        ((DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).Visibility = Visibility.Visible;
                                        ((DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).LoadMedia();
                                        ((DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).printEvent = args;

                                        imageloading = true;
                                    }
                                    else
                                    {
                                        ((DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).Visibility = Visibility.Visible;
                                        img.Source = new WriteableBitmap((DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[page].Motherboard, tg);
                                        args.PageVisual = img;

                                        args.HasMorePages = false;
                                        printedPage += 1;
                                        System.Diagnostics.Debug.WriteLine("p " + page);
                                        printed = -1;
                                    }
                                    
                                }
                            }                                                 
                    };

                    doc.EndPrint += (s,args) =>
                    {
                        // Releases only media that printing itself loaded, and only if it is still
                        // loaded.
                        if (printed != -1)
                        {
                            if (((DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[printed].Motherboard).hasLoadMedia)
                                ((DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[printed].Motherboard).ReleaseMedia();
                            Debug.WriteLine("d " + printed);
                        }
                        printed = -1;
                        // Forces a collection once the job ends, after the page bitmaps are no
                        // longer needed.
                        GC.Collect();
                    };
                    // The argument is the document name given to the print job.
                    doc.Print("eBook");


                }
            };

            // Show returns at once; printing runs later from the Closed handler.
            cw.Show();
            
        }
        /// <summary>
        /// Runs when a middle page's media finishes loading. It renders the slice through tg into
        /// img and completes the stored print args with more pages to follow. It records the slice
        /// in printed so the next PrintPage or EndPrint releases it, clears imageloading, and
        /// collapses the element again.
        /// </summary>
        private void LoadAndPrint(object sender, EventArgs e)
        {
            img.Source = new WriteableBitmap((FrameworkElement)sender, tg);
            (sender as DefaultMotherboard).printEvent.PageVisual = img;
            (sender as DefaultMotherboard).printEvent.HasMorePages = true;

            printedPage += 1;
            printed = page;
            System.Diagnostics.Debug.WriteLine("p " + page);

            imageloading = false;

            (sender as DefaultMotherboard).ImageLoadedEvent -= new EventHandler(LoadAndPrint);
            (sender as DefaultMotherboard).Visibility = Visibility.Collapsed;
        }

        /// <summary>
        /// Same as LoadAndPrint but for the final page: HasMorePages is false, so the job ends
        /// after this page.
        /// </summary>
        private void LoadAndPrintEnd(object sender, EventArgs e)
        {
            img.Source = new WriteableBitmap((FrameworkElement)sender, tg);
            (sender as DefaultMotherboard).printEvent.PageVisual = img;
            (sender as DefaultMotherboard).printEvent.HasMorePages = false;

            printedPage += 1;
            printed = page;
            System.Diagnostics.Debug.WriteLine("p " + page);

            imageloading = false;

            (sender as DefaultMotherboard).ImageLoadedEvent -= new EventHandler(LoadAndPrintEnd);
            (sender as DefaultMotherboard).Visibility = Visibility.Collapsed;
        }
}

}
