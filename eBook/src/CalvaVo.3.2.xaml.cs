/*
 * Builds and maintains the page-thumbnail list `lstThumbView`, shows or hides it, and turns a
 * click on a thumbnail into a page jump. Each thumbnail is a horizontal StackPanel holding a
 * 160×110 image and a page-number TextBlock. The image is either rendered live from the page
 * canvas (`DoMakeThumb`) or taken from a stored image or the canvas background
 * (`MakeThumbFromProcedureSlice`, `UpdateThumbList`). `DoMakeThumb` and
 * `MakeThumbFromProcedureSlice` share the counters `hasMakedThumbCount` and `TotalThumbPage`, and
 * set `hasMakeThumb` to "2" once they match. `DoMakeThumb` overwrites an existing slot, while
 * `MakeThumbFromProcedureSlice` appends, so the list must be pre-filled for the first and built in
 * page order for the second.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using eBook.Control;
using System.Xml.Linq;
using System.Windows.Media.Imaging;
using System.Windows.Media;
using System.Windows.Controls.Primitives;
using eBook.Model;
using eBook.Utility;
using System.Collections.Generic;
namespace eBook
{
    /// <summary>
    /// CalvaVo.xaml 的互動邏輯
    /// </summary>
    public partial class CalvaVo : UserControl 
    {
        #region Thumbnail
        /// <summary>
        /// 製作專案掠影圖
        /// </summary>
        /// <param name="procedure"></param>
        /// <param name="index"></param>
        public void DoMakeThumb(IProcedureSlice procedure, int index)
        {
            // Any exception is swallowed here, such as a null cast or an index outside the list.
            // The slot then keeps its previous item and the counter is not incremented.
            try
            {
                StackPanel stack = new StackPanel();
                TextBlock pageIndex = new TextBlock();
                ListBoxItem item = new ListBoxItem();

                TransformGroup TransGroup = new TransformGroup();
                // A ScaleTransform left at its default scale of 1 means the canvas is rendered at
                // its own size. The Image below then stretches it to 160×110.
                ScaleTransform Trans = new ScaleTransform();
                TransGroup.Children.Add(Trans);

                //Page
                stack = new StackPanel();
                stack.Orientation = Orientation.Horizontal;
                stack.VerticalAlignment = VerticalAlignment.Top;
                stack.HorizontalAlignment = HorizontalAlignment.Left;
                pageIndex = new TextBlock();
                // The index is zero-based and the label is one-based with a leading space, so
                // index 0 shows " 1".
                pageIndex.Text = " " + (index + 1);
                pageIndex.FontSize = 13;
                pageIndex.HorizontalAlignment = HorizontalAlignment.Left;
                pageIndex.Width = 30;
                pageIndex.Foreground = new SolidColorBrush(Colors.Black);
                // The `as` cast yields null for a motherboard that is not a DefaultMotherboard,
                // which throws here and is caught below.
                if ((procedure.Motherboard as DefaultMotherboard).hasVideo)
                {
                    foreach (UIElement ui in (procedure.Motherboard as DefaultMotherboard).Children)
                    {
                        VideoSection media = ui as VideoSection;
                        if (media != null)
                        {
                            // Each VideoSection's media is seeked to zero before the canvas is
                            // captured.
                            media.ObjMedia.Position = new TimeSpan(0);
                        }
                    }
                }
                Image image = new Image();
                // WriteableBitmap(UIElement, Transform) renders the element as it is at the moment
                // of the call.
                image.Source = new WriteableBitmap(procedure.Motherboard as Canvas, TransGroup);
                image.Stretch = Stretch.Fill;
                image.Width = 160;
                image.Height = 110;
                stack.Children.Add(image);
                stack.Children.Add(pageIndex);

                //Page Add
                item = new ListBoxItem();
                item.Content = stack;
                // This replaces the item at index rather than adding one, so Items must already
                // hold an entry at that position.
                lstThumbView.Items[index] = item;
                hasMakedThumbCount++;
                // The test is equality, so if the counter passes TotalThumbPage without landing on
                // it, the flag is never set.
                if (hasMakedThumbCount == TotalThumbPage)
                {
                    hasMakeThumb = "2";
                }
            }//Try end
            catch (Exception)
            { }
        }
        /// <summary>
        /// 製作專案掠影圖
        /// </summary>
        /// <param name="procedure"></param>
        /// <param name="index"></param>
        public void MakeThumbFromProcedureSlice(IProcedureSlice procedure, int index)
        {
            StackPanel stack = new StackPanel();
            TextBlock pageIndex = new TextBlock();
            ListBoxItem item = new ListBoxItem();

            TransformGroup TransGroup = new TransformGroup();
            ScaleTransform Trans = new ScaleTransform();
            TransGroup.Children.Add(Trans);

            //Page
            stack = new StackPanel();
            stack.Orientation = Orientation.Horizontal;
            stack.VerticalAlignment = VerticalAlignment.Top;
            stack.HorizontalAlignment = HorizontalAlignment.Left;
            pageIndex = new TextBlock();
            pageIndex.Text = " " + (index + 1);
            pageIndex.FontSize = 13;
            pageIndex.HorizontalAlignment = HorizontalAlignment.Left;
            pageIndex.Width = 30;
            pageIndex.Foreground = new SolidColorBrush(Colors.Black);

            Image image = new Image();
            // The slice must be a GeneralProcedureSlice. There is no try block in this method, so
            // failures reach the caller.
            string strUrl = (procedure as GeneralProcedureSlice).SliceThumbnail;
            BitmapImage bmp = PlayFunction.GetProjectImage(strUrl);
            if (bmp != null)
            {
                image.Source = bmp;
            }
            else
            {
                // When no bitmap is returned, this control's background turns light gray and the
                // thumbnail image keeps no source.
                this.Background = new SolidColorBrush(Colors.LightGray);
            }
            stack.Background = new SolidColorBrush(Colors.White);
            image.Stretch = Stretch.Fill;
            image.Width = 160;
            image.Height = 110;
            stack.Children.Add(image);
            stack.Children.Add(pageIndex);

            //Page Add
            item = new ListBoxItem();
            item.Content = stack;
            // The item is appended, so its list position follows call order; index only affects
            // the label.
            lstThumbView.Items.Add(item);
            hasMakedThumbCount++;
            if (hasMakedThumbCount == TotalThumbPage)
            {
                hasMakeThumb = "2";
            }
        }

        private void UpdateThumbList()
        {
            // Nothing is done when the list already holds one item per procedure slice.
            if (lstThumbView.Items.Count == (CurrentProject as DefaultProject).ProcedureList.ProcedureSlice.Count)
            {
                return;
            }
            XDocument xProject = (CurrentProject as DefaultProject).GetXMLDocument();
            var firstQuery =
                from proc in xProject.Element("Dorsatro.EzSTEP")
                                     .Element("Project")
                                     .Element("ProcedureSliceList")
                                     .Elements("ProcedureSlice")
                select proc;
            // InsertLastPage receives every ProcedureSlice element of the project XML. A null
            // result leads to removing an item instead of inserting one.
            IProcedureSlice procedure = (CurrentProject as DefaultProject).InsertLastPage(firstQuery);
            StackPanel stack = new StackPanel();
            TextBlock pageIndex = new TextBlock();
            ListBoxItem item = new ListBoxItem();
            if (procedure != null)
            {

                TransformGroup TransGroup = new TransformGroup();
                ScaleTransform Trans = new ScaleTransform();
                TransGroup.Children.Add(Trans);

                // The label shows index + 1, so SliceIndex 3 gives index 4 and the label " 5".
                int index = (procedure as GeneralProcedureSlice).SliceIndex + 1;

                //Page
                stack = new StackPanel();
                stack.Orientation = Orientation.Horizontal;
                stack.VerticalAlignment = VerticalAlignment.Top;
                stack.HorizontalAlignment = HorizontalAlignment.Left;
                pageIndex = new TextBlock();
                pageIndex.Text = " " + (index + 1);
                pageIndex.FontSize = 13;
                pageIndex.HorizontalAlignment = HorizontalAlignment.Left;
                pageIndex.Width = 30;
                pageIndex.Foreground = new SolidColorBrush(Colors.Black);
                Image image = new Image();
                // This requires the canvas background to be an ImageBrush; any other brush throws,
                // uncaught.
                image.Source = ((procedure.Motherboard as Canvas).Background as ImageBrush).ImageSource;
                image.Stretch = Stretch.Fill;
                image.Width = 160;
                image.Height = 110;
                stack.Background = new SolidColorBrush(Colors.White);
                stack.Children.Add(image);
                stack.Children.Add(pageIndex);

                //Page Add
                item = new ListBoxItem();
                item.Content = stack;

                // The new item is inserted before the final entry, so whatever item is last stays
                // last.
                lstThumbView.Items.Insert(lstThumbView.Items.Count - 1, item);
            }
            else
            {
                // The entry just before the last one is removed, which keeps the final item in
                // place.
                lstThumbView.Items.RemoveAt(lstThumbView.Items.Count - 2);
            }

            // The final item is relabelled with the total item count. For example, with 6 items
            // its label becomes "6", with no leading space and no foreground set.
            item = lstThumbView.Items[lstThumbView.Items.Count - 1] as ListBoxItem;
            stack = item.Content as StackPanel;
            foreach (UIElement ui in stack.Children)
            {
                TextBlock tb = ui as TextBlock;
                if (tb != null)
                {
                    pageIndex = tb;
                    break;
                }
            }
            // If the stack has no TextBlock, pageIndex is still the earlier, unattached TextBlock,
            // so nothing is removed.
            stack.Children.Remove(pageIndex);
            pageIndex = new TextBlock();
            pageIndex.FontSize = 13;
            pageIndex.HorizontalAlignment = HorizontalAlignment.Left;
            pageIndex.Width = 30;
            pageIndex.Text = lstThumbView.Items.Count.ToString();
            stack.Children.Add(pageIndex);
            item.Content = stack;
            lstThumbView.Items[lstThumbView.Items.Count - 1] = item;

            // Forces the ListBox to measure and arrange the changed items now.
            lstThumbView.UpdateLayout();
        }
        #endregion
        #region ThumbView
        /// <summary>
        /// 產生縮圖檢視清單
        /// </summary>
        public void ThumbView(object sender, EventArgs e)
        {
            // Removing before adding keeps exactly one subscription, however often this is called.
            lstThumbView.SelectionChanged -= new SelectionChangedEventHandler(lstThumbView_SelectionChanged);
            lstThumbView.SelectionChanged += new SelectionChangedEventHandler(lstThumbView_SelectionChanged);
            Button button = sender as Button;
            double left = 0;
            double top = 0;
            if (button != null)
            {
                left = (double)button.GetValue(Canvas.LeftProperty);
                top = (double)button.GetValue(Canvas.TopProperty);
            }
            // The list is shown only in Thumb drawing mode, placed at z-index 100 and resized to
            // the window.
            if (PlayFunction.DrawingType == DrawingType.Thumb)
            {
                lstThumbView.Visibility = Visibility.Visible;
                //縮圖Layout
                Canvas.SetZIndex(lstThumbView, 100);
                ResizeThumViewListbox();
            }
            else
            {
                lstThumbView.Visibility = Visibility.Collapsed;
            }
        }
        public void ThumbView()
        {
            // Each call toggles visibility. Showing it re-attaches the selection handler once and
            // lifts the list 100 levels above flipContent.
            if (lstThumbView.Visibility == Visibility.Collapsed)
            {
                lstThumbView.SelectionChanged -= new SelectionChangedEventHandler(lstThumbView_SelectionChanged);
                lstThumbView.SelectionChanged += new SelectionChangedEventHandler(lstThumbView_SelectionChanged);
                lstThumbView.Visibility = Visibility.Visible;
                //++內容影片層級
                Canvas.SetZIndex(lstThumbView, Canvas.GetZIndex(flipContent) + 100);
            }
            else
            {
                lstThumbView.Visibility = Visibility.Collapsed;
            }
        }

        private void ResizeThumViewListbox()
        {
            // The width is fixed at 215. The height is the window height minus both toolbars; for
            // example, 768 − 40 − 60 gives 668.
            double listboxWidth = 215;
            double listboxHeight = PlayFunction.PlayControlProperty.WindowHeight - PlayFunction.PlayControlProperty.TopToolbarHeight - PlayFunction.PlayControlProperty.BottomToolbarHeight;

            //為了讓縮圖的區塊右貼右邊，位置的計算
            double Left = PlayFunction.PlayControlProperty.WindowWidth - listboxWidth;
            double Top = 0;
            // If the window is narrower than 215 or the toolbars exceed its height, the list keeps
            // its previous size and position.
            if (listboxWidth >= 0 && listboxHeight >= 0 && Left >= 0 && Top >= 0)
            {
                lstThumbView.Width = 215;
                lstThumbView.Height = listboxHeight;
                lstThumbView.SetValue(Canvas.LeftProperty, Left);
                lstThumbView.SetValue(Canvas.TopProperty, Top);
            }
        }
        private void lstThumbView_SelectionChanged(object sender, EventArgs e)
        {
            ListBox lstbox = sender as ListBox;
            if (lstbox != null)
            {
                int nIndex = lstbox.SelectedIndex;
                // GoToPage receives the zero-based thumbnail position as the page index.
                GoToPage(nIndex);
                // The handler is detached while SelectedIndex is reset to -1, so the reset does
                // not re-enter and call GoToPage(-1). Clearing the selection lets the same
                // thumbnail be clicked again.
                lstbox.SelectionChanged -= new SelectionChangedEventHandler(lstThumbView_SelectionChanged);
                lstbox.SelectedIndex = -1;
                lstbox.SelectionChanged += new SelectionChangedEventHandler(lstThumbView_SelectionChanged);
            }
        }

        #endregion ThumbView
        #region other(content位置矯正、UserControl_SizeChanged)
        private void RecoveryBack()
        {
            // Zoom is reset first and then the default offsets are restored. X is restored only
            // outside full screen, while Y is always restored.
            EnvironmentSetting.ContentZoom(0);
            if(!Application.Current.Host.Content.IsFullScreen)
                gridTranslateTransform.X = EnvironmentSetting.DefaultGridTranslateTransformX;
            gridTranslateTransform.Y = EnvironmentSetting.DefaultGridTranslateTransformY;
            // The Flash object is moved to match the restored grid offsets.
            this.FlashObjectPositionAdjust(gridTranslateTransform.X, gridTranslateTransform.Y);
            // The zoom slider goes back to 1 when a toolbar exists.
            if (ToolBar != null) ToolBar.Slider.Value = 1;
        }
        private void eBookRootUI_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The horizontal offset is reset to 0 before the layout is recomputed for the new
            // size.
            gridTranslateTransform.X = 0;
            UpdateUI(e.NewSize.Width, e.NewSize.Height);
        }

        private void Content_Resized(object sender, System.EventArgs e)
        {
            // Forwards the event to the parameterless Content_Resized overload.
            Content_Resized();
        }
        #endregion
    }
}
