/*
 * Holds three UI pieces. ScoreAndSubmit is a score dialog whose layout and close behavior depend
 * on whether the app was launched from the platform or from a local file. ChildWindowCaptureBox
 * crops a selected region of a canvas into a bitmap, previews it, and writes it to a file the user
 * picks. FourSeparationView covers the main canvas, fetches users' answers through QAService and
 * lays them out two per row; clicking one enlarges it. All three read shared state from
 * PlayFunction.CalvaVo and Config.
 */
#region

using System;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using System.Xml.Linq;
using eBook.Model;
using eBook.Resources;
using eBook.Utility;
using eBook.WebService;
using Image = System.Windows.Controls.Image;

#endregion

namespace eBook.Control
{
    /// <summary>
    ///     算分表
    /// </summary>
    public partial class ScoreAndSubmit : FloatableWindow
    {
        #region Constructor

        /// <summary>
        /// Platform launches show the login rows and the OK button and prefill the practicing
        /// user's credentials. Other launches collapse those rows and leave one centered button
        /// relabeled OK.
        /// </summary>
        public ScoreAndSubmit()
        {
            InitializeComponent();
            if (Config.ApplicationRunningOn == LaunchFrom.Platform)
            {
                // Rows 2 and 3 each get a 0.25 star share of the height here. In the other branch
                // they shrink to their content.
                LayoutRoot.RowDefinitions[2].Height = new GridLength(.25, GridUnitType.Star);
                LayoutRoot.RowDefinitions[3].Height = new GridLength(.25, GridUnitType.Star);
                OKButton.Visibility = Visibility.Visible;
                logingrid.Visibility = pwdgrid.Visibility = Visibility.Visible;
                txtLoginId.Text = PlayFunction.PracticingUserID;
                // A null or empty stored password is assigned as an empty string.
                txtLoginPwd.Password = string.IsNullOrEmpty(PlayFunction.PracticingUserPw)
                                           ? ""
                                           : PlayFunction.PracticingUserPw;
            }
            else
            {
                LayoutRoot.RowDefinitions[2].Height = new GridLength(0, GridUnitType.Auto);
                LayoutRoot.RowDefinitions[3].Height = new GridLength(0, GridUnitType.Auto);
                OKButton.Visibility = Visibility.Collapsed;
                CancelButton.HorizontalAlignment = HorizontalAlignment.Center;
                // The remaining button keeps the cancel handler, so closing from here still runs
                // the local-file steps in CancelButton_Click.
                CancelButton.Content = GlobalSetting.GetLocalizationString("OK");
            }
        }

        #endregion

        #region Public data

        /// <summary>
        /// Grade reads and writes the text of the total score label directly, with no numeric
        /// parsing.
        /// </summary>
        public string Grade
        {
            get { return lbTotalScoreText.Text; } 
            set { lbTotalScoreText.Text = value; }
        }


        #endregion
        #region Event handler

        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = true;
            Close();
        }

        /// <summary>
        /// Extra actions run only for local-file launches. Every launch ends with DialogResult set
        /// to true, so even Cancel reports true.
        /// </summary>
        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            if (Config.ApplicationRunningOn == LaunchFrom.LocalFile)
            {
                var dp = CalvaVo.practiceProject as DefaultProject;
                // In correct-mistake mode, the practice project's error groups are collected, and
                // the error list window appears only when at least one group exists. Otherwise the
                // book either returns through ReturnFunction, when external information is used,
                // or asks the hosting page to run its Windowclose script.
                if (BookUtility.ExamFinishObject.CorrectMistake)
                {
                    Dictionary<int, string> p = dp.GetAllErrorGroupItem();
                    if (p.Count > 0)
                    {
                        eBook.Model.PlayFunction.CalvaVo.errorListWindow.setErrorList(p);
                        eBook.Model.PlayFunction.CalvaVo.errorListWindow.Visibility = Visibility.Visible;
                    }
                }
                else
                {
                    if (Config.UseExternalInformation)
                    {
                        eBook.Buttons.ClickFunction.ReturnFunction rf = new eBook.Buttons.ClickFunction.ReturnFunction();
                        rf.click();
                    }
                    else
                    {
                        // Calls a JavaScript function named Windowclose on the hosting HTML page.
                        HtmlPage.Window.Invoke("Windowclose");
                    }
                }
            }
            DialogResult = true;
        }

        private void ChildWindow_Closed(object Sender, EventArgs E)
        {
        }

        #endregion
    }

    public partial class ChildWindowCaptureBox : ChildWindow
    {
        /// <summary>
        /// Holds the cropped capture built by SetCapturePicture. OKButton_Click encodes this
        /// bitmap, so SetCapturePicture must run before OK is pressed.
        /// </summary>
        private WriteableBitmap bitmap;
        private double _PictureBoxWidth;
        private double _PictureBoxHeight;
        private Image _image;

        #region Constructor

        public ChildWindowCaptureBox()
        {
            InitializeComponent();
            _PictureBoxWidth = PictureBox.RenderSize.Width;
            _PictureBoxHeight = PictureBox.RenderSize.Height;
        }

        #endregion

        #region Event handler

        /// <summary>
        /// Asks for a target file, copies the capture pixel by pixel into an EditableImage, and
        /// writes the encoded stream to the chosen file. Cancelling the save dialog still closes
        /// the window with DialogResult true.
        /// </summary>
        private void OKButton_Click(object sender, RoutedEventArgs e)
        {
            var doSaveAs = new SaveFileDialog();
            doSaveAs.Filter = "圖檔(.png)|*.png|所有檔案(*.*)|*.*";
            doSaveAs.FilterIndex = 1;

            if (doSaveAs.ShowDialog() == true)
            {
                using (Stream stream = doSaveAs.OpenFile())
                {
                    var img = new EditableImage(bitmap.PixelWidth, bitmap.PixelHeight);
                    for (int y = 0; y < bitmap.PixelHeight; y++)
                    {
                        for (int x = 0; x < bitmap.PixelWidth; x++)
                        {
                            // Pixels is a row-major int array, so point (x, y) sits at
                            // PixelWidth*y + x. Each int packs alpha, red, green and blue from
                            // high byte to low: 0xFF336699 splits into red 0x33, green 0x66, blue
                            // 0x99 and alpha 0xFF, which are passed in R, G, B, A order.
                            int pixel = bitmap.Pixels[bitmap.PixelWidth*y + x];
                            img.SetPixel(x, y, (byte) ((pixel >> 16) & 0xff), (byte) ((pixel >> 8) & 0xff),
                                         (byte) (pixel & 0xff), (byte) ((pixel >> 24) & 0xff));
                        }
                    }
                    Stream s = img.GetStream();
                    // The whole encoded stream is read into one buffer sized from its length and
                    // written to the file in a single call.
                    var data = new byte[s.Length];
                    long totalRead = s.Read(data, 0, (int) s.Length);
                    stream.Write(data, 0, data.Length);
                }
            }
            DialogResult = true;
        }

        private void CancelButton_Click(object sender, RoutedEventArgs e)
        {
            DialogResult = false;
            // Removes the preview image from PictureBox when the capture is cancelled.
            PictureBox.Children.Clear();
        }

        #endregion

        #region Public functions

        /// <summary>
        /// Expects canvas to be a Canvas and rectangle a WhiteboardObjectBase, whose BoundaryPoint
        /// gives the selection's position and size in canvas coordinates.
        /// </summary>
        public void SetCapturePicture(UIElement canvas, UIElement rectangle)
        {
            double canvasW = (canvas as Canvas).Width;
            double canvasH = (canvas as Canvas).Height;
            double left = (rectangle as WhiteboardObjectBase).BoundaryPoint.X;
            double top = (rectangle as WhiteboardObjectBase).BoundaryPoint.Y;
            double selectW = (rectangle as WhiteboardObjectBase).BoundaryPoint.Width;
            double selectH = (rectangle as WhiteboardObjectBase).BoundaryPoint.Height;

            Canvas cv = new Canvas();
            cv.Width = selectW;
            cv.Height = selectH;

            // The whole canvas is first rendered with its own RenderTransform, so the snapshot
            // matches what is drawn on screen.
            var transform = canvas.RenderTransform;
            var bt = new WriteableBitmap(((Canvas)(canvas)), transform);
            var cvbackground = new Image();
            cvbackground.Source = bt;
            cvbackground.Width = canvasW;
            cvbackground.Height = canvasH;
            cvbackground.SetValue(Canvas.LeftProperty, 0d);
            cvbackground.SetValue(Canvas.TopProperty, 0d);
            cvbackground.Stretch = Stretch.Fill;
            cv.Children.Add(cvbackground);

            // Shifting the full snapshot by the negative selection origin places the selected area
            // at the top-left of the selection-sized canvas cv. For example, a selection at (100,
            // 50) moves the snapshot to (-100, -50).
            cvbackground.SetValue(Canvas.LeftProperty, left * (-1));
            cvbackground.SetValue(Canvas.TopProperty, top * (-1));

            transform = cv.RenderTransform;
            // Rendering cv produces the cropped bitmap that is previewed here and later saved by
            // OK.
            bitmap = new WriteableBitmap(cv, transform);
            _image = new Image();
            _image.Source = bitmap;

            // The window is 50 wider and 90 taller than the selection. A 200 by 120 selection
            // gives a 250 by 210 window, while PictureBox itself stays at 200 by 120.
            Width = selectW + 50;
            Height = selectH + 90;
            PictureBox.Width = selectW;
            PictureBox.Height = selectH;

            PictureBox.Children.Add(_image);
        }

        #endregion
    }

    public partial class FourSeparationView : UserControl
    {
        /// <summary>
        /// Creates the answer service and a detached zoomGrid overlay up front. Clicking imgBack
        /// removes the whole view; clicking zoomGrid removes the overlay.
        /// </summary>
        public FourSeparationView()
        {
            InitializeComponent();
            HorizontalAlignment = HorizontalAlignment.Stretch;
            VerticalAlignment = VerticalAlignment.Stretch;

            qaService = new QAService();

            imgBack.MouseLeftButtonUp += ImgBackOnMouseLeftButtonUp;
            zoomGrid = new Grid();
            zoomGrid.MouseLeftButtonUp += ZoomGridOnMouseLeftButtonUp;

            // The size is re-synced on every layout pass, so the view keeps covering CanvasBase if
            // CanvasBase resizes.
            LayoutUpdated +=OnLayoutUpdated;
        }

		/// <summary>
		/// 當LayoutUpdated時更新大小位置
		/// </summary>
        private void OnLayoutUpdated(object sender, EventArgs eventArgs)
        {
            Width = PlayFunction.CalvaVo.CanvasBase.ActualWidth;
            Height = PlayFunction.CalvaVo.CanvasBase.ActualHeight;
        }

        /// <summary>
        /// Sizes the view to CanvasBase, adds it on top, requests the answers for UserIdList, and
        /// hides the iPad tool panels and popup toolbar. UserIdList must be set before the call,
        /// and QuestionImageSource before the reply arrives, because type 4 tiles read it.
        /// </summary>
        public void Show()
        {
            Width = PlayFunction.CalvaVo.CanvasBase.ActualWidth;
            Height = PlayFunction.CalvaVo.CanvasBase.ActualHeight;
            PlayFunction.CalvaVo.CanvasBase.Children.Add(this);
            qaService.GetAnswerChoiceList(UserIdList);
            // The completion handler detaches itself when it runs, so repeated Show calls do not
            // stack handlers.
            qaService.Service.ServiceDidComplete += GetAnswerChoiceListServiceComplete;
			PlayFunction.CalvaVo.iPadToolsPanel.Visibility = Visibility.Collapsed;
			if (Config.rightSideiPadToolBar)
            {
				PlayFunction.CalvaVo.iPadToolsPanelRightSide.Visibility = Visibility.Collapsed;
			}

			if (PlayFunction.CalvaVo.PopupToolBar != null)
            {
				PlayFunction.CalvaVo.PopupToolBar.Visibility = Visibility.Collapsed;
			}
        }

        /// <summary>
        /// Reads the XML reply; a null or empty result leaves the grid empty. Parsing and tile
        /// creation are posted to CalvaVo's Dispatcher, so the UI elements are built on the UI
        /// thread.
        /// </summary>
        private void GetAnswerChoiceListServiceComplete(object sender, EventArgs e)
        {
            (sender as WebService.WebService).ServiceDidComplete -= GetAnswerChoiceListServiceComplete;
            var result = (sender as WebService.WebService).ResultString;
            if (!string.IsNullOrEmpty(result))
            {
                PlayFunction.CalvaVo.Dispatcher.BeginInvoke(() =>
                    {
                        XElement rootElement = XElement.Parse(result);
                        int count = 0;
                        foreach (XElement element in rootElement.Elements("Answer"))
                        {
                            // Each Answer element is read for its UserName, QATypeID and Answer
                            // attributes; if one is missing, Attribute returns null and reading
                            // Value throws.
                            string userName = element.Attribute("UserName").Value;
                            string qaTypeID = element.Attribute("QATypeID").Value;
                            string answer = element.Attribute("Answer").Value;
                            // Only types 4 and 5 get a tile, and other types use no grid cell.
                            // Type 4 shows the answer text with the question image; for type 5,
                            // Answer is loaded as an image URL.
                            if (qaTypeID == "4" || qaTypeID=="5")
                            {
                                UserAnswerView uav = new UserAnswerView();
                                uav.UserName = userName;
                                if (qaTypeID == "4")
                                {
                                    uav.QuestionImageSource = QuestionImageSource;
                                    // The literal text "&#xa;" in the answer is turned into a line
                                    // break.
                                    uav.InputAnswer = answer.Replace("&#xa;", Environment.NewLine);
                                }
                                if (qaTypeID == "5")
                                {
                                    var ansImageSource = new BitmapImage();
                                    Utilities.LoadImageFromUrl(ansImageSource, answer);
                                    uav.AnsImageSource = ansImageSource;
                                }
                                uav.Show();
                                uav.MouseLeftButtonUp += UserAnswerViewOnMouseLeftButtonUp;
                                // Tiles fill two columns, left to right: count 0 goes to row 0
                                // column 0, count 1 to row 0 column 1, and count 2 to row 1 column
                                // 0.
                                Grid.SetRow(uav, count/2);
                                Grid.SetColumn(uav, count%2);
                                gridUserAnswer.Children.Add(uav);
                                count++;
                            }
                        }
                    });
            }
        }

        /// <summary>
        /// Enlarges a tile by building a new UserAnswerView with the same name, answer text and
        /// answer image, plus the current question image. The copy goes into zoomGrid, which is
        /// sized to LayoutRoot and laid over it. A copy is needed because the original tile already
        /// has gridUserAnswer as its parent.
        /// </summary>
        private void UserAnswerViewOnMouseLeftButtonUp(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            var uav = sender as UserAnswerView;
            if (uav != null)
            {
                var uav2 = new UserAnswerView();
                uav2.UserName = uav.UserName;
                uav2.AnsImageSource = uav.AnsImageSource;
                uav2.QuestionImageSource = QuestionImageSource;
                uav2.InputAnswer = uav.InputAnswer;
                uav2.Show();

                zoomGrid.Width = LayoutRoot.ActualWidth;
                zoomGrid.Height = LayoutRoot.ActualHeight;
                zoomGrid.Children.Add(uav2);

                LayoutRoot.Children.Add(zoomGrid);
            }
        }

        private void ImgBackOnMouseLeftButtonUp(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            // Clicking the back image takes the whole view off CanvasBase.
            PlayFunction.CalvaVo.CanvasBase.Children.Remove(this);
        }

        private void ZoomGridOnMouseLeftButtonUp(object sender, MouseButtonEventArgs mouseButtonEventArgs)
        {
            if (LayoutRoot.Children.Contains(zoomGrid))
            {
                LayoutRoot.Children.Remove(zoomGrid);
            }
        }

        public string UserIdList { get; set; }
        public ImageSource QuestionImageSource { get; set; }
        /// <summary>
        /// Created once in the constructor and reused by every Show call.
        /// </summary>
        private readonly QAService qaService;
        /// <summary>
        /// A single overlay reused for each enlarged answer. It is attached to LayoutRoot only
        /// while an answer is enlarged, and a click on it detaches it.
        /// </summary>
        private Grid zoomGrid;
    }
}
