/*
 * Prints the current project's slices that the user picks in a PrintPreview dialog.
 * Config.PrinterMode chooses the path: a PrintDocument raster page, PrintDocument vector
 * PostScript output, or "ToWPF", which sends each page as Base64 JPEG to page script. Every path
 * takes slices from the preview, scales them through ts1, and defers a slice with unloaded media
 * until its load event fires, while imageloading holds back further pages. The counters
 * printedPage and printed are shared by all handlers: the first finds the last page, and the
 * second names the slice whose media is released next.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using eBook.Control;
using eBook.Model;
using System.Windows;
using System.Windows.Printing;
using System.Windows.Media;
using static eBook.Model.PlayFunction;
using System.Windows.Media.Imaging;
using eBook.Utility;
using System.Diagnostics;
using System.IO;
using System.Windows.Browser;
using FluxJpeg.Core.Encoder;
using FluxJpeg.Core;

namespace eBook.Buttons.ClickFunction
{
    public class Printer : ButtonClick
    {
        /// <summary>
        /// Gate shared by the PrintPage handler, nextPageEvent and the load handlers. While it is
        /// true, a slice is still loading its media, and both page drivers do nothing until
        /// LoadAndPrint or LoadAndPrintEnd clears it.
        /// </summary>
        private bool imageloading { 
            get { 
                return _imageloading; 
            } 
            set { 
                _imageloading = value; 
            } 
        }
        /// <summary>
        /// When true, sendImageToWPF skips rendering and only removes the page from
        /// Config.printedDic, and PrintEnd shows a completion message box.
        /// </summary>
        bool forDebugTest = false;
        /// <summary>
        /// Item size passed to PrintPreview; click widens itemW to 300 for the Italian language
        /// before the dialog is built.
        /// </summary>
        int itemW = 200;
        int itemH = 150;
        /// <summary>
        /// Index into ProcedureSlice of the slice being printed. It is set from
        /// cw.GetPrintImageSlice and read later by the load handlers.
        /// </summary>
        private int page;
        /// <summary>
        /// Only created when Config.PrintUsingTransform is set. When it is null, WriteableBitmap
        /// renders pages without a transform, and the ts1 scale values have no effect.
        /// </summary>
        private TransformGroup tg;
        private IProject currentProject;
        private bool HasMorePages;
        /// <summary>
        /// Number of selected pages for the ToWPF path. startPrintByWPF stores it because
        /// nextPageEvent runs outside the dialog's Closed handler.
        /// </summary>
        private int checkedPage;
        /// <summary>
        /// Preview dialog kept for nextPageEvent; click works with its own local of the same name.
        /// </summary>
        private PrintPreview cw;
        private bool _imageloading = false;
        /// <summary>
        /// Target page size. A portrait slice scales its width to printW and its height to printH,
        /// and a landscape slice the other way round.
        /// </summary>
        int printW = 793;
        int printH = 1122;
        /// <summary>
        /// Count of pages already handed out; a page is treated as the last once printedPage
        /// reaches checkedPage - 1.
        /// </summary>
        int printedPage = 0;
        /// <summary>
        /// Index of the slice whose media is released before the next page or at the end; -1 means
        /// none is pending. Only the load handlers set it to a real index.
        /// </summary>
        int printed = -1;
        /// <summary>
        /// One Image reused for every raster page, so each page replaces the previous Source.
        /// </summary>
        private System.Windows.Controls.Image img = new System.Windows.Controls.Image();
        private ScaleTransform ts1 = new ScaleTransform();

        public Printer()
        {
            // ts1 joins a group only on this path; its scale is set per page later.
            if (Config.PrintUsingTransform)
            {
                tg = new TransformGroup();
                tg.Children.Add(ts1);
            }
        }

        public void click()
        {
            // Printing is refused unless the Connect button is absent or shows one of the two
            // listed images. Otherwise a message box is shown and nothing is printed.
            ButtonBase button = ButtonController.Controller.GetButton("Connect");
            if (button != null)
            {
                if (button.ImageFileName == "socketConnect" || button.ImageFileName == "icon5") { }
                else
                {
                    MessageBox.Show("同步中不能列印");
                    return;
                }
            }
            
            if (Config.Language == "it")
                itemW = 300;

            // Dialog width is the item width plus 130, so 330 normally or 430 for Italian.
            PrintPreview cw = new PrintPreview(itemW, itemH);
            cw.Width = itemW + 80 + 50;
            cw.HasCloseButton = false;
            // The project is captured here and used by every later handler, so pages come from the
            // project that is current at click time.
            currentProject = eBook.Model.PlayFunction.CalvaVo.GetCurrentProject();
            cw.addPage(currentProject);
            // Counters are reset before each dialog so a new job starts from the first selected
            // page.
            printedPage = 0;
            printed = -1;

            
                // Hour, minute and second are zero-padded to two digits while month and day are
                // not; for example, hour 9, minute 7 and second 3 give 09:07:03 after two spaces.
                string h = System.DateTime.Now.Hour > 9 ? System.DateTime.Now.Hour + "" : "0" + System.DateTime.Now.Hour;
                string m = System.DateTime.Now.Minute > 9 ? System.DateTime.Now.Minute + "" : "0" + System.DateTime.Now.Minute;
                string s = System.DateTime.Now.Second > 9 ? System.DateTime.Now.Second + "" : "0" + System.DateTime.Now.Second;
                string printTimeString = System.DateTime.Now.Year + "/" + System.DateTime.Now.Month + "/" + System.DateTime.Now.Day + "  " + 
                    h + ":" + m + ":" + s;
                // The time is taken when the button is clicked, not when printing starts.
                Config.printTimeString = printTimeString;
            
            
            // Runs when the preview closes. The selection count is read first, and only a true
            // DialogResult starts printing.
            cw.Closed += (t, a) =>
            {
                int checkedPage = cw.CheckedPage();
                if (cw.DialogResult.Value)
                {
                    // ToWPF bypasses PrintDocument entirely and goes through startPrintByWPF and
                    // nextPageEvent.
                    if (Config.PrinterMode == "ToWPF")
                    {
                        startPrintByWPF(checkedPage, cw);
                        return;

                    }
                    PrintDocument pd = new PrintDocument();
                    // Called by PrintDocument for each page and does nothing while imageloading is
                    // set. Otherwise it releases the previous slice's media, then fetches and
                    // scales the next selected slice. If the media is loaded, the page is filled
                    // at once. If not, loading starts and the args are stored on the motherboard
                    // so the load handler can fill PageVisual and HasMorePages later.
                    pd.PrintPage += (s, args) => {
                        if (!imageloading)
                        {
                            // Handles every page but the last. With 3 selected pages it runs while
                            // printedPage is 0 or 1, and the else branch prints the third.
                            if (printedPage < checkedPage - 1)
                            {
                                if (printed != -1)
                                {
                                    ((DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[printed].Motherboard).ReleaseMedia();
                                    Debug.WriteLine("d " + printed);
                                }

                                this.page = cw.GetPrintImageSlice();
                                // Portrait test on the slice size. A 768x1024 slice gets ScaleX
                                // 793/768 ≈ 1.03 and ScaleY 1122/1024 ≈ 1.10, and a 1024x768 slice
                                // gets 1122/1024 and 793/768. The int is divided by a double
                                // width, so the scale is a double and X and Y stretch
                                // independently.
                                if (((FrameworkElement)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).Width < ((FrameworkElement)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).Height)
                                {
                                    ts1.ScaleX = printW / ((FrameworkElement)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).Width;
                                    ts1.ScaleY = printH / ((FrameworkElement)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).Height;
                                }
                                else
                                {
                                    ts1.ScaleX = printH / ((FrameworkElement)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).Width;
                                    ts1.ScaleY = printW / ((FrameworkElement)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).Height;
                                }
                                // The handler is attached before LoadMedia is called, so it is
                                // already in place if the load event fires during that call.
                                // imageloading is set last, so later PrintPage calls wait.
                                if (((DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).hasLoadMedia == false)
                                {
                                    ((DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).ImageLoadedEvent +=
                                        new EventHandler(LoadAndPrint);
                                    ((FrameworkElement)(currentProject.ProcedureList.ProcedureSlice[page].Motherboard)).Visibility = Visibility.Visible;
                                    ((DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).LoadMedia();
                                    if (Config.PrintWatermark) ((DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).showPrintWatermark();
                                    ((DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).printEvent = args;
                                    imageloading = true;
                                }
                                else
                                {
                                    if (Config.PrintWatermark) ((DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).showPrintWatermark();
                                    ((FrameworkElement)(currentProject.ProcedureList.ProcedureSlice[page].Motherboard)).Visibility = Visibility.Visible;
                                    // PostScript mode prints the live element as vector content;
                                    // other modes print a bitmap of it rendered through tg.
                                    if (Config.PrinterMode == "PostScript")
                                    {
                                        args.PageVisual = (UIElement)(currentProject.ProcedureList.ProcedureSlice[page].Motherboard);
                                    }
                                    else
                                    {
                                        this.img.Source = new WriteableBitmap((FrameworkElement)(currentProject.ProcedureList.ProcedureSlice[page].Motherboard), tg);
                                        args.PageVisual = img;
                                    }
                                    args.HasMorePages = true;
                                    printedPage++;
                                    Debug.WriteLine("p " + page);
                                    // Media that was already loaded is not queued for release
                                    // after this page, because printed is cleared instead of set
                                    // to page.
                                    printed = -1;
                                }
                            }
                            else
                            {
                                // Last selected page: same steps as above, but LoadAndPrintEnd is
                                // attached and HasMorePages ends the job.
                                if (printed != -1)
                                {
                                    ((DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[printed].Motherboard).ReleaseMedia();
                                    Debug.WriteLine("d " + printed);
                                }
                                this.page = cw.GetPrintImageSlice();
                                if (((FrameworkElement)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).Width < ((FrameworkElement)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).Height)
                                {
                                    ts1.ScaleX = printW / ((FrameworkElement)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).Width;
                                    ts1.ScaleY = printH / ((FrameworkElement)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).Height;
                                }
                                else
                                {
                                    ts1.ScaleX = printH / ((FrameworkElement)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).Width;
                                    ts1.ScaleY = printW / ((FrameworkElement)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).Height;
                                }
                                
                                if (((DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).hasLoadMedia == false)
                                {
                                    ((DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).ImageLoadedEvent +=
                                       new EventHandler(LoadAndPrintEnd);
                                    ((FrameworkElement)(currentProject.ProcedureList.ProcedureSlice[page].Motherboard)).Visibility = Visibility.Visible;
                                    ((DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).LoadMedia();
                                    if (Config.PrintWatermark) ((DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).showPrintWatermark();
                                    ((DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).printEvent = args;
                                    imageloading = true;
                                }
                                else
                                {
                                    if (Config.PrintWatermark) ((DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).showPrintWatermark();
                                    ((FrameworkElement)(currentProject.ProcedureList.ProcedureSlice[page].Motherboard)).Visibility = Visibility.Visible;
                                   if (Config.PrinterMode == "PostScript")
                                    {
                                        args.PageVisual = (UIElement)(currentProject.ProcedureList.ProcedureSlice[page].Motherboard);
                                    }
                                    else
                                    {
                                        this.img.Source = new WriteableBitmap((FrameworkElement)(currentProject.ProcedureList.ProcedureSlice[page].Motherboard), tg);
                                        args.PageVisual = img;
                                    }
                                    args.HasMorePages = false;
                                    printedPage++;
                                    Debug.WriteLine("p " + page);
                                    printed = -1;
                                }
                            }
                        }
                    };
                    // Runs once the job ends. It releases the last loaded slice, hides the
                    // watermark on every slice that has a motherboard, and forces a collection to
                    // free the page bitmaps.
                    pd.EndPrint += new EventHandler<EndPrintEventArgs>((s, args) =>
                    {
                        if (printed != -1)
                        {
                            if (((DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[printed].Motherboard).hasLoadMedia)
                                ((DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[printed].Motherboard).ReleaseMedia();
                            Debug.WriteLine("d " + printed);
                        }
                        if (Config.PrintWatermark)
                        {
                            if (currentProject.ProcedureList.ProcedureSlice != null)
                                for (int i = 0; i < currentProject.ProcedureList.ProcedureSlice.Count; i++)
                                {
                                    if (currentProject.ProcedureList.ProcedureSlice[i].Motherboard != null)
                                        ((DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[i].Motherboard).hidePrintWatermark();
                                }
                        }
                        printed = -1;
                        GC.Collect();
                    });
                    
                    // PostScript jobs force vector output through fallback settings. The false
                    // argument asks for the print dialog instead of the default printer.
                    if (Config.PrinterMode == "PostScript")
                    {
                        PrinterFallbackSettings options = new PrinterFallbackSettings();
                        options.ForceVector = true;
                        options.OpacityThreshold = 1.0;
                        pd.Print("eBook", options, false);
                        
                    }
                    else if (Config.PrinterMode == "ToWPF")
                    {
                        
                    }
                    else
                    {
                        pd.Print("eBook");
                    }
                }
            };
            cw.Show();
            
        }

        /// <summary>
        /// Load-complete handler for every page but the last. It fills the stored PrintPage args,
        /// or for ToWPF sends the JPEG and frees the media. It then detaches itself, records the
        /// slice in printed so its media is released later, clears imageloading and, for ToWPF,
        /// continues with nextPageEvent. An out-of-memory error ends the job by clearing
        /// HasMorePages.
        /// </summary>
        private void LoadAndPrint(object sender, EventArgs e)
        {
            try
            {
                if (Config.PrinterMode == "PostScript")
                {
                    ((sender as DefaultMotherboard).printEvent).PageVisual = sender as DefaultMotherboard;
                }
                else if (Config.PrinterMode == "ToWPF")
                {
                    sendImageToWPF(sender as FrameworkElement, page);
                    DefaultMotherboard dm = sender as DefaultMotherboard;
                    if (dm != null)
                    {
                        dm.ReleaseMedia();
                    }
                }
                else
                {
                    this.img.Source = new WriteableBitmap(sender as FrameworkElement, tg);
                    ((DefaultMotherboard)sender).printEvent.PageVisual = img;
                }
                // The null check lets the ToWPF path, where this class stores no args, pass
                // through.
                if (sender as DefaultMotherboard != null)
                {
                    if(((DefaultMotherboard)sender).printEvent != null) ((DefaultMotherboard)sender).printEvent.HasMorePages = true;
                    ((DefaultMotherboard)sender).ImageLoadedEvent -= LoadAndPrint;
                }
                printedPage++;
                // The page's media stays loaded until the next PrintPage, EndPrint or PrintEnd
                // releases it through printed.
                printed = page;
                System.Diagnostics.Debug.WriteLine("p " + page);

                imageloading = false;
                if (Config.PrinterMode == "ToWPF")
                {
                    nextPageEvent();
                }
            }
            catch (OutOfMemoryException)
            {
                (sender as DefaultMotherboard).printEvent.HasMorePages = false;
                (sender as DefaultMotherboard).ImageLoadedEvent -= LoadAndPrint;
            }
        }

        /// <summary>
        /// Load-complete handler for the last selected page. For ToWPF it sends the page, frees its
        /// media and calls PrintEnd. In raster mode it fills the stored args with HasMorePages
        /// false, collapses the motherboard and clears imageloading. The PostScript branch only
        /// sets PageVisual.
        /// </summary>
        private void LoadAndPrintEnd(object sender, EventArgs e)
        {
            if (Config.PrinterMode == "PostScript")
            {
                ((sender as DefaultMotherboard).printEvent).PageVisual = sender as DefaultMotherboard;
            }
            else
            {
                if (Config.PrinterMode == "ToWPF")
                {
                    sendImageToWPF(sender as FrameworkElement, page);
                    DefaultMotherboard dm = sender as DefaultMotherboard;
                    if (dm != null)
                    {
                        dm.ReleaseMedia();
                        dm.ImageLoadedEvent -= LoadAndPrintEnd;
                        
                    }
                    PrintEnd();
                    return;
                }
                this.img.Source = new WriteableBitmap(sender as FrameworkElement, tg);
                DefaultMotherboard db = sender as DefaultMotherboard;
                if (db != null)
                {
                    if (db.printEvent != null)
                    {
                        db.printEvent.PageVisual = img;
                        db.printEvent.HasMorePages = false;
                    }
                    db.ImageLoadedEvent -= LoadAndPrintEnd;
                    db.Visibility = Visibility.Collapsed;
                }
                printedPage++;
                printed = page;
                System.Diagnostics.Debug.WriteLine("p " + page);
                imageloading = false;
            }
        }

        /// <summary>
        /// Drives ToWPF printing without PrintDocument. Each call takes the next selected slice and
        /// records it in Config.printedDic. It then either sends the slice at once and calls itself
        /// again, or starts loading and lets LoadAndPrint call back here. The last page goes
        /// through LoadAndPrintEnd or straight to PrintEnd. With media already loaded, recursion
        /// depth grows by one per page.
        /// </summary>
        private void nextPageEvent()
            {
                if (!imageloading)
                {
                    if (printedPage < checkedPage - 1)
                    {
                        page = cw.GetPrintImageSlice();
                        // -1 from the preview means there are no further slices, which stops the
                        // chain without calling PrintEnd.
                        if(page == -1){
                            HasMorePages = false;
                            return;
                        }

                        // Dictionary.Add throws if the same page index is handed out twice in one
                        // job; startPrintByWPF clears the dictionary before each job.
                        Config.printedDic.Add(page, "");

                        if (((FrameworkElement)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).Width < ((FrameworkElement)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).Height)
                        {
                            ts1.ScaleX = printW / ((FrameworkElement)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).Width;
                            ts1.ScaleY = printH / ((FrameworkElement)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).Height;
                        }
                        else
                        {
                            ts1.ScaleX = printH / ((FrameworkElement)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).Width;
                            ts1.ScaleY = printW / ((FrameworkElement)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).Height;
                        }

                        if (((DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).hasLoadMedia == false)
                        {
                            // Set before LoadMedia here, so a nested call during loading returns
                            // at once.
                            imageloading = true;
                            ((DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).ImageLoadedEvent +=
                                new EventHandler(LoadAndPrint);
                            ((FrameworkElement)(currentProject.ProcedureList.ProcedureSlice[page].Motherboard)).Visibility = Visibility.Visible;
                            ((DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).LoadMedia();
                            if (Config.PrintWatermark) ((DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).showPrintWatermark();

                        }
                        else
                        {
                            if (Config.PrintWatermark) ((DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).showPrintWatermark();
                            ((FrameworkElement)(currentProject.ProcedureList.ProcedureSlice[page].Motherboard)).Visibility = Visibility.Visible;
                            sendImageToWPF((currentProject.ProcedureList.ProcedureSlice[page].Motherboard as FrameworkElement), page);
                            HasMorePages = true;
                            printedPage++;
                            Debug.WriteLine("p " + page);
                            printed = -1;
                            nextPageEvent();
                        }
                    }
                    else
                    {
                        this.page = cw.GetPrintImageSlice();
                        if (((FrameworkElement)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).Width < ((FrameworkElement)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).Height)
                        {
                            ts1.ScaleX = printW / ((FrameworkElement)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).Width;
                            ts1.ScaleY = printH / ((FrameworkElement)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).Height;
                        }
                        else
                        {
                            ts1.ScaleX = printH / ((FrameworkElement)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).Width;
                            ts1.ScaleY = printW / ((FrameworkElement)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).Height;
                        }

                        Config.printedDic.Add(page, "");

                        if (((DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).hasLoadMedia == false)
                        {
                            imageloading = true;
                            ((DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).ImageLoadedEvent +=
                               new EventHandler(LoadAndPrintEnd);
                            ((FrameworkElement)(currentProject.ProcedureList.ProcedureSlice[page].Motherboard)).Visibility = Visibility.Visible;
                            ((DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).LoadMedia();
                            if (Config.PrintWatermark) ((DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).showPrintWatermark();
                        }
                        else
                        {
                            if (Config.PrintWatermark) ((DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[page].Motherboard).showPrintWatermark();
                            ((FrameworkElement)(currentProject.ProcedureList.ProcedureSlice[page].Motherboard)).Visibility = Visibility.Visible;

                            sendImageToWPF((currentProject.ProcedureList.ProcedureSlice[page].Motherboard as FrameworkElement), page);
                            HasMorePages = false;
                            printedPage++;
                            Debug.WriteLine("p " + page);
                            printed = -1;
                            PrintEnd();
                        }
                    }
                    // Collected after each step to free the rendered bitmap and Base64 string.
                    GC.Collect();
                }
        }

        /// <summary>
        /// Finishes a ToWPF job. It releases the last recorded slice and hides watermarks. If a
        /// print is marked active, it clears the flag and re-adds each stored child to its panel
        /// from GlobalSetting.dic.
        /// </summary>
        private void PrintEnd()
        {
            if (printed != -1)
            {
                if (((DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[printed].Motherboard).hasLoadMedia)
                    ((DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[printed].Motherboard).ReleaseMedia();
                Debug.WriteLine("d " + printed);
            }
            if (Config.PrintWatermark)
            {
                if (currentProject.ProcedureList.ProcedureSlice != null)
                    for (int i = 0; i < currentProject.ProcedureList.ProcedureSlice.Count; i++)
                    {
                        if (currentProject.ProcedureList.ProcedureSlice[i].Motherboard != null)
                            ((DefaultMotherboard)currentProject.ProcedureList.ProcedureSlice[i].Motherboard).hidePrintWatermark();
                    }
            }

            if (GlobalSetting.isPrinting)
            {
                GlobalSetting.isPrinting = false;
                if (GlobalSetting.dic != null)
                {
                    foreach (var item in GlobalSetting.dic)
                    {
                        item.Key.Children.Add(item.Value);
                    }
                }
                printed = -1;
                GC.Collect();
                // The body runs at most once because of the final break, and only when
                // Config.printedDic is empty. It then hides the printing overlay and calls the
                // page script's startPrint, ignoring any script error.
                while (Config.printedDic.Count == 0)
                {
                    try
                    {
                        if (forDebugTest)
                            MessageBox.Show("列印完成");
                        eBook.Model.PlayFunction.CalvaVo.inPrintingGrid.Visibility = Visibility.Collapsed;
                        ScriptObject jScriptObject = HtmlPage.Window;
                        jScriptObject.Invoke("startPrint");
                    }
                    catch (Exception)
                    {
                    }
                    break;
                }

            }
        }

        /// <summary>
        /// Entry point for ToWPF. It stores the selection and dialog for nextPageEvent, resets
        /// counters and the printed-page dictionary, shows the printing overlay and tells page
        /// script to prepare before the first page. Zero selected pages returns before any of this.
        /// </summary>
        public void startPrintByWPF(int checkedPage, PrintPreview cw)
        {
            this.checkedPage = checkedPage;
            this.cw = cw;
            if (checkedPage == 0)
                return;
            GlobalSetting.isPrinting = true;
            printedPage = 0;
            printed = -1;
            bool HasMorePages = true;
            imageloading = false;
            if (Config.printedDic == null)
                Config.printedDic = new Dictionary<int, string>();
            Config.printedDic.Clear();
            eBook.Model.PlayFunction.CalvaVo.inPrintingGrid.Visibility = Visibility.Visible;
            try
            {
                ScriptObject jScriptObject = HtmlPage.Window;
                jScriptObject.Invoke("startPrintPrepare");
            }
            catch (Exception) { }
            nextPageEvent();
        }

        /// <summary>
        /// Copies the bitmap's packed pixels into three byte planes and writes a JPEG at quality
        /// 95. Each int is read as ARGB, so 0xFF336699 gives red 0x33, green 0x66 and blue 0x99,
        /// and alpha is dropped. Planes are indexed [col,row], width first, while Pixels is
        /// row-major.
        /// </summary>
        public static void EncodeJpeg(WriteableBitmap bmp, Stream destinationStream)
        {
            int width = bmp.PixelWidth;
            int height = bmp.PixelHeight;
            int numCols = 3;
            byte[][,] raster = new byte[numCols][,];
            for (int i = 0; i < numCols; ++i)
            {
                raster[i] = new byte[width, height];
            }

            for (int row = 0; row < height; ++row)
            {
                for (int col = 0; col < width; ++col)
                {
                    int pixel = bmp.Pixels[width * row + col];
                    raster[0][col, row] = (byte)(pixel >> 0x10);
                    raster[1][col, row] = (byte)((pixel >> 8));
                    raster[2][col, row] = (byte)pixel;
                }
            }

            bmp.Clear();
            bmp = null;
            ColorModel model = new ColorModel { colorspace = ColorSpace.RGB };
            FluxJpeg.Core.Image jpegImage = new FluxJpeg.Core.Image(model, raster);
            JpegEncoder encoder = new JpegEncoder(jpegImage, 95, destinationStream);
            encoder.Encode();
        }

        /// <summary>
        /// Rewinds the stream, so it must be seekable, then copies it in 16 KB reads until Read
        /// returns 0. For example, 40,000 bytes arrive as 16384, 16384 and 7232.
        /// </summary>
        public static byte[] ReadFully(Stream input)
        {
            input.Seek(0, SeekOrigin.Begin);
            byte[] buffer = new byte[16 * 1024];
            using (MemoryStream ms = new MemoryStream())
            {
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }
                return ms.ToArray();
            }
        }

        /// <summary>
        /// Renders the element through tg, encodes it as JPEG, and passes the page index and the
        /// Base64 text to the page script. Base64 adds a third to the size, so 30,000 bytes become
        /// 40,000 characters. Script errors are swallowed, so a failed send still lets the caller
        /// count the page as printed.
        /// </summary>
        public void sendImageToWPF(FrameworkElement frameworkElement, int page)
        {
            if (forDebugTest)
            {
                if (Config.printedDic.ContainsKey(page))
                {
                    Config.printedDic.Remove(page);
                }
                return;
            }
            WriteableBitmap bmp = new WriteableBitmap(frameworkElement, tg);
            Stream ms  = new MemoryStream();
            EncodeJpeg(bmp, ms);
            byte[] buffer = ReadFully(ms);
            ms.Flush();
            ms.Close();
            string data = Convert.ToBase64String(buffer, 0, buffer.Length);
            try
            {
                HtmlPage.Window.Invoke("silverlightSendBitmapByteToWPF", page, data);
                data = string.Empty;
                buffer = null;
            }
            catch (Exception )
            {
            }
        }
    }
}
