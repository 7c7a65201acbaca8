/*
 * Builds and shows page thumbnails for the eBook player, and handles the thumbnail list, the jump
 * view and the resets of zoom and position. Thumbnails come from two sources: DoMakeThumb renders
 * a slice's motherboard canvas once that slice raises its image or video load event, while
 * MakeThumbFromProcedureSlice loads a stored thumbnail image and puts it in either lstThumbView or
 * switchJump, depending on Config.newJumpScrollView. Both methods add to hasMakedThumbCount and
 * set hasMakeThumb to "2" when the count reaches TotalThumbPage. Picking an entry in lstThumbView
 * hides the list and calls GoToPage with the entry's position.
 */
#region Using Assembly
#pragma warning disable 162
using System;
using System.Xml.Linq;
using System.Xml.Serialization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Resources;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Interactivity;
using System.Reflection;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Browser;
using System.Windows.Ink;
using System.Windows.Threading;

using Microsoft.Xna.Framework;

using System.Windows.Controls.Primitives;
using System.Windows.Media.Imaging;
#endregion


namespace eBook
{
    public partial class CalvaVo : UserControl
    {
        #region ImageAndVideoLoadEvents

        /// <summary>
        /// Runs when a slice reports that its image has loaded. The handler detaches itself, takes
        /// the slice's motherboard canvas off CanvasLeft, and renders the thumbnail into the list
        /// slot at SliceIndex. A sender that is not an IProcedureSlice is ignored.
        /// </summary>
        private void ImageLoadedEvent(object sender, EventArgs e)
        {
            eBook.Model.IProcedureSlice procedure = sender as eBook.Model.IProcedureSlice;
            if (procedure != null)
            {
                ((eBook.Model.GeneralProcedureSlice)procedure).ImageLoaded -= ImageLoadedEvent;
                CanvasLeft.Children.Remove(procedure.Motherboard as Canvas);
                int index = ((eBook.Model.GeneralProcedureSlice)procedure).SliceIndex;
                DoMakeThumb(procedure, index);
                System.Diagnostics.Debug.WriteLine("No:" + index.ToString() + ", Image");
            }
        }

        /// <summary>
        /// Does the same as ImageLoadedEvent for the VideoLoaded event, detaching itself in the
        /// same way.
        /// </summary>
        private void VideoLoadedEvent(object sender, EventArgs e)
        {
            eBook.Model.IProcedureSlice procedure = sender as eBook.Model.IProcedureSlice;

            if (procedure != null)
            {
                ((eBook.Model.GeneralProcedureSlice)procedure).VideoLoaded -= VideoLoadedEvent;
                CanvasLeft.Children.Remove(procedure.Motherboard as Canvas);
                int index = ((eBook.Model.GeneralProcedureSlice)procedure).SliceIndex;
                DoMakeThumb(procedure, index);
                System.Diagnostics.Debug.WriteLine("No:" + index.ToString() + ", Video");
            }
        }
        #endregion

        /// <summary>
        /// 縮圖功能
        /// </summary>
        /// <param name="procedure"></param>
        public void DoMakeThumb(eBook.Model.IProcedureSlice procedure, int index)
        {
            // 生成 Thumb
            try
            {
                StackPanel sp = new StackPanel();
                TextBlock tn = new TextBlock();
                ListBoxItem index_item = new ListBoxItem();

                // The ScaleTransform keeps its default scale of 1, so WriteableBitmap renders the
                // canvas at its own size, and the Image then fits that bitmap into 160 by 110 with
                // Uniform stretch.
                TransformGroup transform_ = new TransformGroup();
                ScaleTransform zoom = new ScaleTransform();
                transform_.Children.Add(zoom);

                sp = new StackPanel()
                {
                    Orientation = System.Windows.Controls.Orientation.Horizontal,
                    VerticalAlignment = VerticalAlignment.Center,
                    HorizontalAlignment = HorizontalAlignment.Left
                };
                // The label is one-based, so index 3 shows " 4".
                tn = new TextBlock()
                {
                    Text = " " + (index + 1).ToString(),
                    FontSize = 13,
                    HorizontalAlignment = HorizontalAlignment.Left,
                    Width = 30,
                    Foreground = new SolidColorBrush(Colors.Black)
                };
                // 錄影會有問題, 若有video, 縮圖時時間需調回0
                if (((eBook.Model.DefaultMotherboard)procedure.Motherboard).hasVideo)
                {
                    // Every VideoSection on the motherboard is rewound to position zero before the
                    // render, so the snapshot shows the start of the video and not the current
                    // playback position.
                    foreach (UIElement ui in ((eBook.Model.DefaultMotherboard)procedure.Motherboard).Children)
                    {
                        eBook.Model.VideoSection cvs = ui as eBook.Model.VideoSection;
                        if (cvs != null)
                        {
                            cvs.ObjMedia.Position = new TimeSpan(0);
                        }
                    }
                }
                // WriteableBitmap draws the canvas at the moment of this call, so the rewind above
                // must come first.
                Image i = new Image() { Source = new WriteableBitmap((Canvas)procedure.Motherboard, transform_), Stretch = Stretch.Uniform, Width = 160, Height = 110 };
                sp.Children.Add(i);
                sp.Children.Add(tn);
                index_item.Content = sp;

                // This replaces an existing slot instead of appending, so lstThumbView must
                // already hold an item at index. An index out of range throws, the catch below
                // logs it, and the counter is not advanced.
                lstThumbView.Items[index] = index_item;

                // The completion check uses exact equality, so hasMakeThumb becomes "2" only on
                // the call that brings the shared count up to TotalThumbPage.
                hasMakedThumbCount++;
                if (hasMakedThumbCount == TotalThumbPage)
                {
                    hasMakeThumb = "2";
                }
            }
            catch (Exception e)
            {
                // Any failure while building or placing the thumbnail is logged and swallowed, and
                // the slot keeps its previous content.
                eBook.Utility.Utilities.Log("DoMakeThumb occur error:" + e.Message + e.StackTrace);
            }
        }

        /// <summary>
        /// Builds a thumbnail from the slice's stored SliceThumbnail image, without rendering the
        /// slice's canvas. A hidden note mark is stacked over it in a Grid, and the result goes to
        /// switchJump or to the end of lstThumbView.
        /// </summary>
        public void MakeThumbFromProcedureSlice(eBook.Model.IProcedureSlice procedure, int index)
        {
            // add index
            TextBlock tn = new TextBlock()
            {
                Text = " " + (index + 1).ToString(),
                FontSize = 13,
                HorizontalAlignment = HorizontalAlignment.Stretch,
                Foreground = new SolidColorBrush(Colors.Black)
            };

            Grid ThumbGridWithNoteMark = new Grid();
            // The note mark starts collapsed and sits in the top-right corner of the Grid, so it
            // covers the thumbnail only once something makes it visible.
            Image NoteMark = new Image(){
                    Width = 36,
                    Height = 32,
                    HorizontalAlignment = HorizontalAlignment.Right,
                    VerticalAlignment = VerticalAlignment.Top,
                    Margin = new Thickness(0,0,0,0),
                    Visibility = Visibility.Collapsed
            };
            NoteMark.Source = new BitmapImage(new Uri("/eBook;component/Images/Standard/noteMark.png", UriKind.Relative));
            // Each call appends its mark to NoteMarskOnThumb, so the order of that list follows
            // the order of calls, not the index argument.
            NoteMarskOnThumb.Add(NoteMark);

            // 資料存在讀出來
            Image i = new Image();
            string path = ((eBook.Model.GeneralProcedureSlice)procedure).SliceThumbnail;
            ImageSource isrc = eBook.Model.PlayFunction.GetProjectImage(path);

            // When GetProjectImage returns null, the Image keeps no source, and the background of
            // this control is set to light gray instead.
            if (isrc != null)
            {
                i.Source = isrc;
            }
            else
            {
                this.Background = new SolidColorBrush(Colors.LightGray);
            }
            i.Margin = new Thickness(0);
            i.VerticalAlignment = VerticalAlignment.Stretch;
            i.HorizontalAlignment = HorizontalAlignment.Stretch;

            ThumbGridWithNoteMark.Children.Add(i);
            ThumbGridWithNoteMark.Children.Add(NoteMark);

            i.Stretch = Stretch.Uniform;
            i.Width = 160;
            i.Height = 110;

            // In the new jump view the page number is overlaid at the bottom centre of the Grid in
            // a larger font, and switchJump receives the Grid at the given index.
            if (eBook.Utility.Config.newJumpScrollView)
            {
                tn.FontSize = 18;
                ThumbGridWithNoteMark.Children.Add(tn);
                
                tn.VerticalAlignment = VerticalAlignment.Bottom;
                tn.HorizontalAlignment = HorizontalAlignment.Center;
                ThumbGridWithNoteMark.VerticalAlignment = VerticalAlignment.Center;
                ThumbGridWithNoteMark.HorizontalAlignment = HorizontalAlignment.Center;
                
                // Both sizes keep a height of 132. The default box of 176.4 by 132 has a ratio of
                // about 1.34, while Presentation2 mode uses a narrower box 93.6 wide.
                if (eBook.Model.PlayFunction.OpMode == eBook.Utility.OperationMode.Presentation2)//投影機模式調整
                {
                    i.Width = 93.6;
                    i.Height = 132;
                }
                else
                {
                    i.Width = 176.4;
                    i.Height = 132;
                }
                i.Stretch = Stretch.Uniform;
                switchJump.addItem(ThumbGridWithNoteMark, index);
            }
            else
            {
                // Without the new jump view, the Grid and the number sit side by side on a white
                // StackPanel. The item is appended to lstThumbView, so its place in the list
                // follows the call order, and index only sets the label.
                StackPanel sp = new StackPanel();
                sp.Orientation = System.Windows.Controls.Orientation.Horizontal;
                sp.VerticalAlignment = VerticalAlignment.Center;
                sp.HorizontalAlignment = HorizontalAlignment.Left;
                sp.Background = new SolidColorBrush(Colors.White);
                sp.Children.Add(ThumbGridWithNoteMark);
                sp.Children.Add(tn);
                ListBoxItem lbi = new ListBoxItem();
                lbi.Content = sp;
                lstThumbView.Items.Add(lbi);
            }

            // This counter is shared with DoMakeThumb, so thumbnails from both paths count toward
            // TotalThumbPage.
            hasMakedThumbCount++;
            if (hasMakedThumbCount == TotalThumbPage)
            {
                hasMakeThumb = "2";
            }
        }

        /// <summary>
        /// Brings lstThumbView back in step with the project's slice list by at most one entry per
        /// call. It returns at once when the counts already match. Otherwise InsertLastPage
        /// receives the slice elements read from the project XML, and its result decides whether a
        /// thumbnail is inserted or removed. The last entry is always relabeled afterwards.
        /// </summary>
        private void UpdateThumbList()
        {
            // 回復時的更新
            // * 用 List.count 和 CurrentProject.ProcedureList.Count 來比較相差就更新
            if (lstThumbView.Items.Count == ((eBook.Model.DefaultProject)this.CurrentProject).ProcedureList.ProcedureSlice.Count)
            {
                return;
            }
            XDocument doc = ((eBook.Model.DefaultProject)this.CurrentProject).GetXMLDocument();
            // Element returns null for a missing name, so if any element along this path is
            // absent, the chain throws.
            IEnumerable<XElement> proceduresettings = doc.Element("Dorsatro.EzSTEP")
                .Element("Project").Element("ProcedureSliceList").Elements("ProcedureSlice");
            eBook.Model.IProcedureSlice procedure = ((eBook.Model.DefaultProject)this.CurrentProject).InsertLastPage(proceduresettings);
            StackPanel sp = new StackPanel();
            TextBlock tn = new TextBlock();
            ListBoxItem index_item = new ListBoxItem();
            if (procedure != null)
            {
                // add index
                int index = ((eBook.Model.GeneralProcedureSlice)procedure).SliceIndex + 1;
                #region MakeOldThumb
                TransformGroup transform_ = new TransformGroup();
                ScaleTransform zoom = new ScaleTransform();
                transform_.Children.Add(zoom);

                sp = new StackPanel()
                {
                    Orientation = System.Windows.Controls.Orientation.Horizontal,
                    VerticalAlignment = VerticalAlignment.Center,
                    HorizontalAlignment = HorizontalAlignment.Left
                };
                // index is already SliceIndex plus one, and the label adds one more, so a slice
                // with SliceIndex 3 is labeled " 5".
                tn = new TextBlock()
                {
                    Text = " " + (index + 1).ToString(),
                    FontSize = 13,
                    HorizontalAlignment = HorizontalAlignment.Left,
                    Width = 30,
                    Foreground = new SolidColorBrush(Colors.Black)
                };
                // The picture is taken from the motherboard's background, so that background must
                // be an ImageBrush, or the cast throws.
                Image img = new Image()
                {
                    Source = ((ImageBrush)((Canvas)procedure.Motherboard).Background).ImageSource,
                    Stretch = Stretch.Uniform,
                    Width = 160,
                    Height = 110
                };
                sp.Background = new SolidColorBrush(Colors.White);
                sp.Children.Add(img);
                sp.Children.Add(tn);
                index_item.Content = sp;

                // The new entry goes just before the last item, so the current final entry stays
                // at the end.
                lstThumbView.Items.Insert(lstThumbView.Items.Count - 1, index_item);
                #endregion
            }
            else
            {
                // When InsertLastPage returns null, the entry just before the last is removed.
                // This needs at least two items in the list.
                lstThumbView.Items.RemoveAt(lstThumbView.Items.Count - 2);
            }
            // The first TextBlock of the last entry is replaced by one showing the total item
            // count, so after an insert that leaves 6 items the last entry reads "6". If that
            // entry has no TextBlock, Remove finds nothing to take out, and the new label is
            // simply added.
            ListBoxItem index_item1 = (ListBoxItem)lstThumbView.Items[lstThumbView.Items.Count - 1];
            StackPanel sp1 = (StackPanel)index_item1.Content;
            foreach (UIElement ui in sp1.Children)
            {
                TextBlock textBlock = ui as TextBlock;
                if (textBlock != null)
                {
                    tn = textBlock;
                    break;
                }
            }
            sp1.Children.Remove(tn);

            tn = new TextBlock()
            {
                FontSize = 13,
                HorizontalAlignment = HorizontalAlignment.Left,
                Width = 30,
                Text = lstThumbView.Items.Count.ToString(),
            };
            sp1.Children.Add(tn);
            index_item1.Content = sp1;
            lstThumbView.Items[lstThumbView.Items.Count - 1] = index_item1;
            // Forces layout at once, so the changed list is measured before this method returns.
            lstThumbView.UpdateLayout();
            return;
        }
        /// <summary>
        /// Removing the handler before adding it keeps exactly one SelectionChanged subscription,
        /// however often this method runs. The list is shown and sized only while DrawingType is
        /// Thumb, and is hidden otherwise.
        /// </summary>
        public void ThumbView(object sender, EventArgs e)
        {
            ((Selector)lstThumbView).SelectionChanged -= this.lstThumbView_SelectionChanged;
            ((Selector)lstThumbView).SelectionChanged += this.lstThumbView_SelectionChanged;
            Button bModify = sender as Button;
            double mX = 0, mY = 0;
            if (bModify != null)
            {
                mX = (double)bModify.GetValue(Canvas.LeftProperty);
                mY = (double)bModify.GetValue(Canvas.TopProperty);
            }

            if (eBook.Model.PlayFunction.DrawingType == eBook.Utility.DrawingType.Thumb)
            {
                lstThumbView.Visibility = Visibility.Visible;
                // A z-index of 100 lifts the list above sibling canvas children that have lower
                // values.
                Canvas.SetZIndex(lstThumbView, 100);
                ResizeThumViewListbox();
            }
            else
            {
                lstThumbView.Visibility = Visibility.Collapsed;
            }
        }

        public bool IsThumbOpend()
        {
            return (lstThumbView.Visibility == Visibility.Visible);
        }

        /// <summary>
        /// Toggles the thumbnail list. Opening it reattaches the selection handler in the same
        /// single-subscription way and also shows ToolBar.
        /// </summary>
        public void ThumbView()
        {
            if (lstThumbView.Visibility == Visibility.Collapsed)
            {
                ((Selector)lstThumbView).SelectionChanged -= this.lstThumbView_SelectionChanged;
                ((Selector)lstThumbView).SelectionChanged += this.lstThumbView_SelectionChanged;
                ToolBar.Visibility = Visibility.Visible;
                lstThumbView.Visibility = Visibility.Visible;
                // The list and ToolBar get the same high z-index, so both stay above the other
                // canvas children.
                Canvas.SetZIndex(lstThumbView, 32766);
                Canvas.SetZIndex(ToolBar, 32766);
            }
            else
            {
                // Closing the list resets DrawingType and the drag state, but leaves ToolBar
                // visible.
                eBook.Model.PlayFunction.DrawingType = eBook.Utility.DrawingType.None;
                lstThumbView.Visibility = Visibility.Collapsed;
                eBook.Model.PlayFunction.resetDragingValue();
            }
        }

        /// <summary>
        /// Toggles switchJump. Hiding it also detaches it from LayoutRoot, and the Contains check
        /// keeps it from being added twice when it is shown again. The drag state is reset in both
        /// cases.
        /// </summary>
        public void newJumpView()
        {
            if (switchJump.Visibility == Visibility.Visible)
            {
                switchJump.Visibility = Visibility.Collapsed;
                LayoutRoot.Children.Remove(switchJump);
            }
            else
            {
                if (!LayoutRoot.Children.Contains(switchJump))
                {
                    LayoutRoot.Children.Add(switchJump);
                }
                switchJump.Visibility = Visibility.Visible;
                switchJump.startFirstTime();
            }
            eBook.Model.PlayFunction.resetDragingValue();
        }

        /// <summary>
        /// Docks the list at the right edge, between the top and bottom toolbars. For example, a
        /// window of 1024 by 768 with toolbars 60 and 40 high gives a height of 668 and a left of
        /// 809. In a window narrower than 215, the left value turns negative and the list keeps its
        /// previous layout.
        /// </summary>
        private void ResizeThumViewListbox()
        {
            double lstThumbView_width = 215;                                                                // 縮圖看座寬度 （FIXED）
            double lstThumbView_height = eBook.Model.PlayFunction.PlayControlProperty.WindowHeight -        // 縮圖看座高度
                                        eBook.Model.PlayFunction.PlayControlProperty.TopToolbarHeight -
                                        eBook.Model.PlayFunction.PlayControlProperty.BottomToolbarHeight;
             // 縮圖看座X座標
            double lstThumbView_Left = eBook.Model.PlayFunction.PlayControlProperty.WindowWidth - lstThumbView_width ;
             // 縮圖看座Y座標
            double lstThumbView_Top = 0;

            // 若座標與尺寸均有效時更新
            if (lstThumbView_width >= 0 && lstThumbView_height >= 0 && lstThumbView_Left >= 0 && lstThumbView_Top >= 0)
            {
                this.lstThumbView.Width = 215;
                this.lstThumbView.Height = lstThumbView_height;
                this.lstThumbView.SetValue(Canvas.LeftProperty, (double)lstThumbView_Left);
                this.lstThumbView.SetValue(Canvas.TopProperty, (double)lstThumbView_Top);
            }
        }


        /// <summary>
        /// lstThumView Selection Change
        /// for 縮圖, 跳頁
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void lstThumbView_SelectionChanged(object sender, EventArgs e)
        {
            // Picking a thumbnail hides the list, switches back to the select tool, refreshes the
            // button images, and then goes to the page at the selected position.
            ListBox objUI = sender as ListBox;
            if (objUI != null)
            {
                eBook.Model.PlayFunction.DrawingType = eBook.Utility.DrawingType.None;
                lstThumbView.Visibility = Visibility.Collapsed;
                new eBook.Buttons.ClickFunction.SelectFunction().click();
                buttonImageControl.ChangeImage();

                int index = objUI.SelectedIndex;
                GoToPage(index);

                // 取消原來的LISTBOX的INDEX 索引
                objUI.SelectionChanged -= this.lstThumbView_SelectionChanged;
                // SelectedIndex is reset while the handler is detached. Otherwise the reset would
                // fire this method again and call GoToPage with -1. The reset also lets the same
                // thumbnail be picked again later.
                objUI.SelectedIndex = -1;
                objUI.SelectionChanged += this.lstThumbView_SelectionChanged;
                eBook.Model.PlayFunction.resetDragingValue();
            }

            // Focus moves to FocusItemRTB even when the sender is not a ListBox.
            FocusItemRTB.Focus();
        }

        /// <summary>
        /// Returns the view to its default zoom and position. The iPad style does this through
        /// command codes 1013 and 1014, while the other style resets the zoom, the translation and
        /// the slider directly.
        /// </summary>
        private void RecoveryBack()
        {
            if (eBook.Utility.Config.IsUsingiPadStyle)
            {
                ExecuteSingleCommand(1013, eBook.Utility.Text.ToByteArray(1.ToString()));
                try
                {
                    // The step between the two commands depends on scrrenSyncVersion. Any failure
                    // in it is only logged, so command 1014 still runs.
                    if (eBook.Utility.Config.scrrenSyncVersion >= 1.6)
                    {
                        SendScaleAndScrollMotherBoard(1.ToString(), string.Empty);
                    }
                    else
                    {
                        eBook.Model.PlayFunction.PlayController.ArisePageActionEvent(1013, 1.ToString());
                    }   
                }
                catch (Exception ex)
                {
                    eBook.Utility.Utilities.Log(ex.Message + ex.StackTrace);
                }
                ExecuteSingleCommand(1014, eBook.Utility.Text.ToByteArray("{0,0}"));
            }
            else
            {
                EnvironmentSetting.ContentZoom(0);
                // In full-screen mode only the vertical translation is reset, and the horizontal
                // offset is kept.
                if (!Application.Current.Host.Content.IsFullScreen)
                    gridTranslateTransform.X = EnvironmentSetting.DefaultGridTranslateTransformX;
                gridTranslateTransform.Y = EnvironmentSetting.DefaultGridTranslateTransformY;
                // The flash object is repositioned from the translation after the reset, so it
                // follows the content.
                FlashObjectPositionAdjust(gridTranslateTransform.X, gridTranslateTransform.Y);
                if( ToolBar != null) ToolBar.Slider.Value = 1;
            }
        }


        private void eBookRootUI_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The horizontal translation is cleared before UpdateUI lays the view out for the new
            // size.
            gridTranslateTransform.X = 0;
            UpdateUI(e.NewSize.Width, e.NewSize.Height);
        }

        private void Content_Resized(object sender, EventArgs e)
        {
            // Forwards the resize event to the parameterless Content_Resized overload.
            Content_Resized();
        }
    }
}
