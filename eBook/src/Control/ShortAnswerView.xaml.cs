/*
 * Provides a short-answer panel where a student types an answer and sends it through QAService.
 * The constructor picks a send image by role, then tries to swap in a language-specific Base64
 * image from GlobalSetting.ExternalInformation, and attaches the click handler for students only.
 * A click uploads the text and chains completion handlers: on success it shows a popup, may fetch
 * the current exam id to write a learning record, then removes the panel from CalvaVo's canvas and
 * shows the tool panels again. Show adds the panel to a canvas at that canvas's current size.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Media.Imaging;
using eBook.Model;
using eBook.Utility;
using System.Windows.Resources;
using System.Xml.Linq;
using System.Resources;
using eBook.WebService;
using SilverlightLearningRecord;
using static eBook.Utility.Enums;

namespace eBook.Control
{
    public partial class ShortAnswerView : UserControl
    {
        public bool IsStudent
        {
            get { return GlobalSetting.UserRole == UserRole.Student; }
        }

        private readonly QAService _qaService = new QAService();
        public ShortAnswerView()
        {
            InitializeComponent();

            var url = IsStudent ?
                @"/eBook;component/Images/IRS/ShortAnswer/SendBUT.png" :
                @"/eBook;component/Images/IRS/ShortAnswer/SendBUT_ICON.png";

            var sendImageSource = new BitmapImage(new Uri(url, UriKind.Relative));
            imgSend.Source = sendImageSource;
            try
            {
                Image shortAnswerUploadButtonImage = new Image();
                string ImageString = string.Empty;
                if (Config.Language == "zh-TW" && GlobalSetting.ExternalInformation.ContainsKey("shortAnswerUploadButtonImageTW"))
                {
                    ImageString = GlobalSetting.ExternalInformation["shortAnswerUploadButtonImageTW"].ToString();
                }
                else if (Config.Language == "zh-CN" && GlobalSetting.ExternalInformation.ContainsKey("shortAnswerUploadButtonImageCN"))
                {
                    ImageString = GlobalSetting.ExternalInformation["shortAnswerUploadButtonImageCN"].ToString();
                }
                else if (Config.Language == "en" && GlobalSetting.ExternalInformation.ContainsKey("shortAnswerUploadButtonImageEN"))
                {
                    ImageString = GlobalSetting.ExternalInformation["shortAnswerUploadButtonImageEN"].ToString();
                }
                shortAnswerUploadButtonImage = Base64.ByteArrayToImage(Convert.FromBase64String(ImageString));
                imgSend.Source = shortAnswerUploadButtonImage.Source;
            }
            catch (Exception ex)
            {
                Utilities.Log("Set shortAnswerUploadButtonImage by ExternalInformation occour error:" + ex.ToString() + " ");
            }
            if (IsStudent)
            {
                // Non-students see the icon image but get no handler, so for them the image only
                // displays.
                imgSend.MouseLeftButtonUp += imgSend_MouseLeftButtonUp;
            }
            LayoutUpdated += OnLayoutUpdated;
        }

        /// <summary>
        /// Runs on every layout pass and resizes only when the parent is a Control; a Canvas is not
        /// a Control, so when hosted through Show the cast yields null and the size set there
        /// stays.
        /// </summary>
        private void OnLayoutUpdated(object sender, EventArgs eventArgs)
        {
            var parent = Parent as System.Windows.Controls.Control;
            if (parent != null)
            {
                Width = parent.ActualWidth;
                Height = parent.ActualHeight;
            }
        }

        private void imgSend_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            _qaService.UploadStudentAnswer(tbInputAnswer.Text);
            _qaService.Service.ServiceDidComplete += UploadStudentAnswerComplete;
        }

        /// <summary>
        /// Detaches itself from the completing service so each subscription made by a click fires
        /// once.
        /// </summary>
        private void UploadStudentAnswerComplete(object sender, EventArgs eventArgs)
        {
            var service = sender as WebService.WebService;
            if (service != null)
            {
                service.ServiceDidComplete -= UploadStudentAnswerComplete;
                var resultStr = service.ResultString;
                // Only the exact string "1" counts as success; null or any other text takes the
                // failure popup branch.
                if (resultStr != null && resultStr == "1")
                {
                    // The popup, the follow-up request and the removal from CanvasBase are posted
                    // through CalvaVo's Dispatcher, so they run as one queued action.
                    PlayFunction.CalvaVo.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        var pm = new PopupMessage();
                        pm.Show("SendAnswerSuccess");

                        if (Config.IsRecordByExternal)
                        {
                            // The handler is attached before GetCurrentExamID is called; it keeps
                            // a reference to this panel and reads tbInputAnswer after the panel is
                            // removed below.
                            _qaService.Service.ServiceDidComplete += GetCurrentExamIDComplete;
                            _qaService.GetCurrentExamID();
                        }

                        PlayFunction.CalvaVo.CanvasBase.Children.Remove(this);
                        PlayFunction.CalvaVo.iPadToolsPanel.Visibility = Visibility.Visible;
                        // The right-side tool panel is shown again only when the config enables
                        // it.
                        if (Config.rightSideiPadToolBar)
                        {
                            PlayFunction.CalvaVo.iPadToolsPanelRightSide.Visibility = Visibility.Visible;
                        }
                    }));
                }
                else
                {
                    PlayFunction.CalvaVo.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        var pm = new PopupMessage();
                        pm.Show("SendAnswerFail");
                    }));
                }
            }
        }

        private void GetCurrentExamIDComplete(object sender, EventArgs e)
        {
            var service = sender as WebService.WebService;
            if (service != null)
            {
                service.ServiceDidComplete -= GetCurrentExamIDComplete;
                var examId = 0;
                // TryParse leaves examId at 0 for null or non-numeric results, so only a positive
                // id triggers the upload, and the id itself is not passed on, only the answer
                // text.
                int.TryParse((sender as WebService.WebService).ResultString, out examId);
                if (examId > 0)
                {
                    PlayFunction.CalvaVo.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        LearningRecoder.Instance.UploadAnswer(tbInputAnswer.Text);
                    }));
                }
            }
        }
        /// <summary>
        /// Callers should pass a canvas that has already been laid out, since its ActualWidth and
        /// ActualHeight become this panel's fixed size.
        /// </summary>
        public void Show(System.Windows.Controls.Canvas target)
        {
            VerticalAlignment = VerticalAlignment.Stretch;
            HorizontalAlignment = HorizontalAlignment.Stretch;
            Width = target.ActualWidth;
            Height = target.ActualHeight;
            target.Children.Add(this);
        }
    }
}
