/*
 * Shows up to four session photos in a 2x2 grid over the motherboard's image section. The
 * constructor first fills each cell with a placeholder label and then asks the web service for the
 * current session images. When the service completes, it decodes each image and adds it to the
 * grid on the UI dispatcher. Tapping a photo shows it full size on a black overlay, and tapping
 * the overlay closes it. Show and Hide add the viewer to the image section and remove it again,
 * and Hide also restores the tool panels.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using eBook.Model;
using eBook.Model.IRS;
using eBook.Utility;
using eBook.WebService;

namespace eBook.Control
{
    public partial class PhotoHelperViewer
    {
        /// <summary>
        /// The overlay used for the enlarged photo; after each removal it is replaced with a fresh
        /// Grid so the next zoom starts with no child image.
        /// </summary>
        private Grid zoomGrid;

        public PhotoHelperViewer()
        {
            InitializeComponent();

            // Cell for index i is row i/2, column i%2; for example, i=3 gives row 1, column 1.
            for (int i = 0; i < 4; i++)
            {
                var title = new Label
                {
                    Content = "無照片",
                    Foreground = new SolidColorBrush(Colors.White),
                    FontSize = 18,
                    HorizontalAlignment = HorizontalAlignment.Center,
                    VerticalAlignment = VerticalAlignment.Center
                };
                Grid.SetRow(title, i / 2);
                Grid.SetColumn(title, i % 2);
                gridUserAnswer.Children.Add(title);
            }

            var service = new TeachingCloud_single();
            // The completion handler is subscribed before the request is started so that the
            // completion is not missed.
            service.Service.ServiceDidComplete += ServiceDidComplete;
            service.GetCurrentSessionImage();
            imgBack.MouseLeftButtonUp += ImgBackOnMouseLeftButtonUp;

            this.zoomGrid = new Grid();
            this.zoomGrid.MouseLeftButtonUp += this.ZoomGridOnMouseLeftButtonUp;

            // On each layout pass the viewer resizes itself to match the image section.
            this.LayoutUpdated += this.OnLayoutUpdated;
        }

        private void ServiceDidComplete(object sender, EventArgs eventArgs)
        {
            (sender as WebService.WebService).ServiceDidComplete -= ServiceDidComplete;
            var result = (sender as WebService.WebService).ResultString;
            if (!string.IsNullOrEmpty(result))
            {
                var images = JsonUtility.DeSerialize<List<SessionImage>>(result);
                // The UI work is queued onto the dispatcher of PlayFunction.CalvaVo, which runs it
                // asynchronously on that dispatcher's thread.
                PlayFunction.CalvaVo.Dispatcher.BeginInvoke(() =>
                {
                    var messageBox = new PopupMessage();
                    messageBox.Show("取得照片成功");
                    int i = 0;
                    if (images.Count == 0)
                    {
                        messageBox = new PopupMessage();
                        messageBox.Show("解析照片列表資料失敗");
                        return;
                    }
                    
                    // Photos use the same i/2, i%2 placement as the placeholders, so each photo
                    // sits over its cell's label. i also advances for an empty entry, which leaves
                    // that cell showing only its label.
                    foreach (var image in images)
                    {
                        messageBox.Show("解析照片中...");
                        if (!string.IsNullOrEmpty(image.ImageData))
                        {
                            var bitmapImage = Utilities.Base64ToImage(image.ImageData);
                            var img = new Image { Source = bitmapImage, Stretch= Stretch.Uniform};
                            img.MouseLeftButtonUp += ImageOnMouseLeftButtonUp;
                            Grid.SetRow(img, i/2);
                            Grid.SetColumn(img, i%2);
                            gridUserAnswer.Children.Add(img);
                        }
                        else
                        {
                            Utilities.Log("解析照片失敗..." + image.ImageData);
                            messageBox = new PopupMessage();
                            messageBox.Show("解析照片失敗..." + image.ImageData);
                        }
                        messageBox.Show("解析照片完成...");
                        i++;
                    }
                }
                    );
            }
            else
            {
                PlayFunction.CalvaVo.Dispatcher.BeginInvoke(
                    () =>
                    {
                        var messageBox = new PopupMessage();
                        messageBox.Show("取得照片失敗!!");
                    }
                    );
            }
        }

        private void ImgBackOnMouseLeftButtonUp(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            Hide();
        }

        private void OnLayoutUpdated(object sender, EventArgs eventArgs)
        {
            Width = ViewUtility.CurrentMotherboard.ImageSection.ActualWidth;
            Height = ViewUtility.CurrentMotherboard.ImageSection.ActualHeight;
        }

        /// <summary>
        /// The overlay is only removed if it is currently shown. The new Grid needs the handler
        /// attached again because handlers do not carry over to the replacement.
        /// </summary>
        private void ZoomGridOnMouseLeftButtonUp(
            object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            if (this.LayoutRoot.Children.Contains(this.zoomGrid))
            {
                this.LayoutRoot.Children.Remove(this.zoomGrid);
                this.zoomGrid = new Grid();
                this.zoomGrid.MouseLeftButtonUp += this.ZoomGridOnMouseLeftButtonUp;
            }
        }

        /// <summary>
        /// A new Image sharing the tapped photo's source is put on a black overlay sized to
        /// LayoutRoot's current size.
        /// </summary>
        private void ImageOnMouseLeftButtonUp(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            var image = sender as Image;
            if (image != null)
            {
                var zoomStuff = new Image { Source = image.Source };
                this.zoomGrid.Background = new SolidColorBrush(Colors.Black);
                this.zoomGrid.Width = this.LayoutRoot.ActualWidth;
                this.zoomGrid.Height = this.LayoutRoot.ActualHeight;
                this.zoomGrid.Children.Add(zoomStuff);
                this.LayoutRoot.Children.Add(this.zoomGrid);
            }
        }

        /// <summary>
        /// The size is set before the viewer is added, so the first layout already matches the
        /// image section.
        /// </summary>
        public void Show()
        {
            Width = ViewUtility.CurrentMotherboard.ImageSection.ActualWidth;
            Height = ViewUtility.CurrentMotherboard.ImageSection.ActualHeight;
            ViewUtility.CurrentMotherboard.ImageSection.Children.Add(this);
        }

        /// <summary>
        /// The right-side tool panel is made visible again only when Config.rightSideiPadToolBar is
        /// set.
        /// </summary>
        public void Hide()
        {
            ViewUtility.CurrentMotherboard.ImageSection.Children.Remove(this);
            PlayFunction.CalvaVo.iPadToolsPanel.Visibility = Visibility.Visible;
            if (Config.rightSideiPadToolBar)
            {
                PlayFunction.CalvaVo.iPadToolsPanelRightSide.Visibility = Visibility.Visible;
            }
        }
    }
}
