/*
 * Defines the click actions behind toolbar buttons. Each class implements ButtonClick with a click
 * method that either changes shared state on Model.PlayFunction (drawing type, screen operation
 * state, draw-box state, popup toolbar type) or calls into its CalvaVo view. Most of these actions
 * are a few assignments; Discussion is the involved one. Its click toggles a discussion toolbar:
 * opening it rebuilds the role-specific buttons through ButtonController, adds them to the popup
 * toolbar, clears whiteboard objects and loads the discussion image. Teachers show the layer
 * directly, while students fetch the current discussion as XML from a web service, deserialize it
 * into GroupDiscussData and show the image it points to.
 */
using System;
using System.Xml.Serialization;
using eBook.Utility;

namespace eBook.Buttons.ClickFunction
{
    public class StartDiscuss : ButtonClick
    {
        public void click()
        {
            // Passing null shows the discussion layer without a supplied image;
            // Discussion.GetDiscussionImage makes the same call for teachers.
            Model.PlayFunction.ShowDiscussionImageLayer(null);
        }
    }

    public class RightTopZoom : ButtonClick
    {
        public void click()
        {
            // Hands the action to the view's RightTopZoom; nothing on PlayFunction changes here.
            Model.PlayFunction.CalvaVo.RightTopZoom();
        }
    }

    public class PaintFunction : ButtonClick
    {
        public void click()
        {
            // With Config.OverPage the screen returns to Normal, otherwise paint mode first enters
            // object selection; in both cases the draw box is then marked closed and the drawing
            // type becomes Paint.
            if (Config.OverPage)
                Model.PlayFunction.ScreenOpState = ScreenOpState.Normal;
            else
                Model.PlayFunction.ScreenOpState = ScreenOpState.ObjectSelecting;
            Model.PlayFunction.drawBoxState = DrawBoxState.DrawBoxClose;
            Model.PlayFunction.DrawingType = DrawingType.Paint;
        }
    }

    public class LineFunction : ButtonClick
    {
        /// <summary>
        /// Draw box collapsed when the line tool is picked; it is set only by the constructor, and
        /// click uses it without a null check.
        /// </summary>
        Control.DrawBox drawBox;

        public LineFunction(Control.DrawBox db)
        {
            drawBox = db;
        }

        public void click()
        {
            // Line tool: sets the drawing type and Normal screen state, then collapses the draw
            // box and marks it closed, so the control and the recorded state agree.
            Model.PlayFunction.DrawingType = DrawingType.Line;
            Model.PlayFunction.ScreenOpState = ScreenOpState.Normal;
            drawBox.Visibility = System.Windows.Visibility.Collapsed;
            Model.PlayFunction.drawBoxState = DrawBoxState.DrawBoxClose;
        }
    }

    public class Highlighter : ButtonClick
    {
        /// <summary>
        /// Only one of these two fields is set, depending on which constructor built the instance.
        /// </summary>
        Control.DrawBox drawBox;
        Control.DrawBoxV2 drawBoxV2;

        public Highlighter(Control.DrawBox db)
        {
            drawBox = db;
        }

        public Highlighter(Control.DrawBoxV2 db)
        {
            drawBoxV2 = db;
        }

        public void click()
        {
            Model.PlayFunction.DrawingType = DrawingType.Brush;
            Model.PlayFunction.ScreenOpState = ScreenOpState.Normal;
            // drawBox is touched only when the V2 box is off; an instance built with the DrawBoxV2
            // constructor leaves drawBox unset, so that instance depends on Config.IsUseDrawBoxV2
            // being true here.
            if (!Config.IsUseDrawBoxV2)
            {
                drawBox.Visibility = System.Windows.Visibility.Collapsed;
            }
            Model.PlayFunction.drawBoxState = DrawBoxState.DrawBoxClose;
            // Unlike LineFunction, the highlighter also sets isOpacity to true alongside the Brush
            // drawing type.
            Model.PlayFunction.isOpacity = true;
        }
    }

    public class DoublePage : ButtonClick
    {
        /// <summary>
        /// click wraps this call between setting and clearing InForcingModeSwitch.
        /// </summary>
        public void clickaction()
        {
            Model.PlayFunction.CalvaVo.DoublePagePlay();
        }

        public void click()
        {
            // InForcingModeSwitch is true only while the mode changes to Presentation2 and
            // DoublePagePlay runs, and is cleared right after, so code that checks it sees it set
            // only during this switch.
            Model.PlayFunction.InForcingModeSwitch = true;
            Model.PlayFunction.OPModeWithExpressMode = OperationMode.Presentation2;
            this.clickaction();
            Model.PlayFunction.InForcingModeSwitch = false;
        }
    }

    public class Discussion : ButtonClick
    {
        /// <summary>
        /// Registers the discussion buttons with ButtonController at construction, so they exist
        /// before a click looks them up by name.
        /// </summary>
        public Discussion()
        {
            this.CreateButtons();
        }

        public void click()
        {
            // Without a login ID the user only gets a localized message and no state changes.
            if (string.IsNullOrEmpty(eBook.Utility.Config.LoginID))
            {
                System.Resources.ResourceManager localized = eBook.Resources.Localization.ResourceManager;
                System.Windows.MessageBox.Show(localized.GetString("UseFunctionAfterLogin"));
            }
            else if (Model.PlayFunction.PopupToolBarType == PopupToolBarType.Discussion)
            {
                // A second click while the discussion toolbar is up closes it, hides the
                // discussion layer and calls the RequestLoadNoteXML script function on the hosting
                // page through the Silverlight HTML bridge.
                Model.PlayFunction.PopupToolBarType = PopupToolBarType.None;
                Model.PlayFunction.CalvaVo.PopupToolBar.Visibility = System.Windows.Visibility.Collapsed;
                Model.PlayFunction.HideDiscussionImageLayer();
                System.Windows.Browser.HtmlPage.Window.Invoke("RequestLoadNoteXML");
            }
            else
            {
                // Opening path: the toolbar is emptied and the buttons recreated before being
                // added, so the popup shows the discussion set for the current role.
                Model.PlayFunction.CalvaVo.PopupToolBar.CleanButton();
                this.CreateButtons();
                this.AddButtons();
                Model.PlayFunction.PopupToolBarType = PopupToolBarType.Discussion;
                Model.PlayFunction.CalvaVo.PopupToolBar.Visibility = System.Windows.Visibility.Visible;
                ((Model.DefaultProject)Model.PlayFunction.CalvaVo.CurrentProject).ClearAllWhiteboardObjects();
                // Runs after ClearAllWhiteboardObjects, so the discussion image comes up on an
                // emptied whiteboard.
                this.GetDiscussionImage();

                // A sync notice is raised and the user warned only when a Connect button exists
                // and this client is the Sender of the socket connection.
                Buttons.ButtonBase button = ButtonController.Controller.GetButton("Connect");
                if (button != null)
                {
                    if (Model.PlayFunction.SocketConnectState == Model.PlayFunction.SocketConnectStates.Sender)
                    {
                        // Raises SyncNoticeMessage as a page action, then a popup tells the user
                        // to reconnect sync after the discussion stops.
                        Model.PlayFunction.PlayController.ArisePageActionEvent((int)PageActionV2.SyncNoticeMessage);
                        Control.PopupMessage popup = new Control.PopupMessage();
                        popup.Show(GlobalSetting.GetLocalizationString("ReconnectSyncAfterStopDiscussion"));
                    }
                }
            }
        }

        /// <summary>
        /// Teachers show the layer at once with no image; students start an asynchronous request
        /// whose reply arrives in ServiceDidComplete. A role that is neither gets nothing.
        /// </summary>
        public void GetDiscussionImage()
        {
            if (GlobalSetting.UserRole == Enums.UserRole.Teacher)
            {
                Model.PlayFunction.ShowDiscussionImageLayer(null);
            }
            else if (GlobalSetting.UserRole == Enums.UserRole.Student)
            {
                WebService.GroupDiscussionService service = new WebService.GroupDiscussionService();
                // The handler is hooked before GetCurrentDiscussData is called, and removes itself
                // when it runs.
                service.Service.ServiceDidComplete += new System.EventHandler(ServiceDidComplete);
                service.GetCurrentDiscussData();
            }
        }

        /// <summary>
        /// Creates twelve buttons for a Teacher or a Student: ten shared ones plus two for the
        /// role. A role that is neither gets only the ten.
        /// </summary>
        private void CreateButtons()
        {
            ButtonController.Controller.CreateButton("RedBrush", null);
            ButtonController.Controller.CreateButton("BlueBrush", null);
            ButtonController.Controller.CreateButton("BlackBrush", null);
            ButtonController.Controller.CreateButton("DrawToolBox", null);
            ButtonController.Controller.CreateButton("Sticky", null);
            ButtonController.Controller.CreateButton("Text1", null);
            ButtonController.Controller.CreateButton("Erase", null);
            ButtonController.Controller.CreateButton("InsertPicture", null);
            ButtonController.Controller.CreateButton("OpenFile", null);
            ButtonController.Controller.CreateButton("ScreenCaptureViaWPF", null);
            if (GlobalSetting.UserRole == Enums.UserRole.Teacher)
            {
                ButtonController.Controller.CreateButton("UploadDiscussionSubject", null);
                ButtonController.Controller.CreateButton("DiscussionResult", null);
            }
            else if (GlobalSetting.UserRole == Enums.UserRole.Student)
            {
                ButtonController.Controller.CreateButton("StartDiscuss", null);
                ButtonController.Controller.CreateButton("UploadDiscussResult", null);
            }
        }

        /// <summary>
        /// Looks up each button by the same names CreateButtons used, so the indexer lookups depend
        /// on those buttons having been created first; click calls CreateButtons right before this.
        /// </summary>
        private void AddButtons()
        {
            Model.PlayFunction.CalvaVo.PopupToolBar.AddButton(ButtonController.Controller.Buttons["RedBrush"]);
            Model.PlayFunction.CalvaVo.PopupToolBar.AddButton(ButtonController.Controller.Buttons["BlueBrush"]);
            Model.PlayFunction.CalvaVo.PopupToolBar.AddButton(ButtonController.Controller.Buttons["BlackBrush"]);
            Model.PlayFunction.CalvaVo.PopupToolBar.AddButton(ButtonController.Controller.Buttons["DrawToolBox"]);
            Model.PlayFunction.CalvaVo.PopupToolBar.AddButton(ButtonController.Controller.Buttons["Sticky"]);
            Model.PlayFunction.CalvaVo.PopupToolBar.AddButton(ButtonController.Controller.Buttons["Text1"]);
            Model.PlayFunction.CalvaVo.PopupToolBar.AddButton(ButtonController.Controller.Buttons["Erase"]);
            Model.PlayFunction.CalvaVo.PopupToolBar.AddButton(ButtonController.Controller.Buttons["InsertPicture"]);
            Model.PlayFunction.CalvaVo.PopupToolBar.AddButton(ButtonController.Controller.Buttons["OpenFile"]);
            Model.PlayFunction.CalvaVo.PopupToolBar.AddButton(ButtonController.Controller.Buttons["ScreenCaptureViaWPF"]);
            if (GlobalSetting.UserRole == Enums.UserRole.Teacher)
            {
                Model.PlayFunction.CalvaVo.PopupToolBar.AddButton(ButtonController.Controller.Buttons["UploadDiscussionSubject"]);
                Model.PlayFunction.CalvaVo.PopupToolBar.AddButton(ButtonController.Controller.Buttons["DiscussionResult"]);
            }
            else if (GlobalSetting.UserRole == Enums.UserRole.Student)
            {
                Model.PlayFunction.CalvaVo.PopupToolBar.AddButton(ButtonController.Controller.Buttons["StartDiscuss"]);
                Model.PlayFunction.CalvaVo.PopupToolBar.AddButton(ButtonController.Controller.Buttons["UploadDiscussResult"]);
            }
        }

        #region xmlclass

        /// <summary>
        /// Shape of the XML a student receives for the current discussion: a Group_DiscussData root
        /// whose values are all attributes. Group_Discuss_ID is an int, so a missing attribute
        /// leaves it at 0, which ServiceDidComplete treats as failure.
        /// </summary>
        [System.Xml.Serialization.XmlRoot(ElementName = "Group_DiscussData")]
        public class GroupDiscussData
        {
            private int _Group_Discuss_ID;
            private string _File_ID;
            private string _DEP_ID;
            private string _imgUrl;
            private string _Teacher_ID;
            private string _Teacher_Name;
            private string _Creat_Date;

            [System.Xml.Serialization.XmlAttribute("Group_Discuss_ID")]
            public int Group_Discuss_ID { get => _Group_Discuss_ID; set => _Group_Discuss_ID = value; }

            [System.Xml.Serialization.XmlAttribute("File_ID")]
            public string File_ID { get => _File_ID; set => _File_ID = value; }

            [System.Xml.Serialization.XmlAttribute("DEP_ID")]
            public string DEP_ID { get => _DEP_ID; set => _DEP_ID = value; }

            [System.Xml.Serialization.XmlAttribute("imgUrl")]
            public string imgUrl { get => _imgUrl; set => _imgUrl = value; }

            [System.Xml.Serialization.XmlAttribute("Teacher_ID")]
            public string Teacher_ID { get => _Teacher_ID; set => _Teacher_ID = value; }

            [System.Xml.Serialization.XmlAttribute("Teacher_Name")]
            public string Teacher_Name { get => _Teacher_Name; set => _Teacher_Name = value; }

            [System.Xml.Serialization.XmlAttribute("Creat_Date")]
            public string Creat_Date { get => _Creat_Date; set => _Creat_Date = value; }
        }
        #endregion

        /// <summary>
        /// Get as discuss file view when login is student
        /// </summary>
        private void ServiceDidComplete(object sender, EventArgs eventArgs)
        {
            // The sender is the service's inner WebService; unhooking here means one completed
            // request runs this handler once.
            WebService.WebService webService = (WebService.WebService)sender;
            webService.ServiceDidComplete -= new EventHandler(this.ServiceDidComplete);
            string result = webService.ResultString;
            // A null or empty reply leaves the toolbar and layer as they are.
            if (!string.IsNullOrEmpty(result))
            {
                // Deserialization and UI changes are queued onto CalvaVo's dispatcher, the thread
                // that owns the controls.
                Model.PlayFunction.CalvaVo.Dispatcher.BeginInvoke(delegate
                {
                    XmlSerializer xml2Discuss = new System.Xml.Serialization.XmlSerializer(typeof(GroupDiscussData));
                    System.IO.StringReader xmlcontent = new System.IO.StringReader(result.ToString());
                    GroupDiscussData discussData = (GroupDiscussData)xml2Discuss.Deserialize(xmlcontent);
                    // The result is stored on PlayFunction.groupDiscussData before the ID check,
                    // so a failed fetch also replaces the previous value.
                    Model.PlayFunction.groupDiscussData = discussData;
                    // An ID of 0, for example from a root with no Group_Discuss_ID attribute,
                    // shows a fixed failure message and closes the toolbar and layer that click
                    // opened.
                    if (Model.PlayFunction.groupDiscussData.Group_Discuss_ID == 0)
                    {
                        Control.PopupMessage popup = new Control.PopupMessage();
                        popup.Show("題目取得失敗");
                        Model.PlayFunction.PopupToolBarType = PopupToolBarType.None;
                        Model.PlayFunction.CalvaVo.PopupToolBar.Visibility = System.Windows.Visibility.Collapsed;
                        Model.PlayFunction.HideDiscussionImageLayer();
                    }
                    else
                    {
                        System.Windows.Media.Imaging.BitmapImage discussBitmapImage = new System.Windows.Media.Imaging.BitmapImage();
                        // The bitmap is filled from imgUrl by Utilities.LoadImageFromUrl and
                        // wrapped in an Image control, the form ShowDiscussionImageLayer takes.
                        Utilities.LoadImageFromUrl(discussBitmapImage, discussData.imgUrl);

                        System.Windows.Controls.Image i = new System.Windows.Controls.Image() { Source = discussBitmapImage };

                        Model.PlayFunction.ShowDiscussionImageLayer(i);
                    }
                });
            }
        }
    }
}
