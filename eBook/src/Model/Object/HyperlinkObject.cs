/*
 * Models an invisible or outlined rectangular hot spot on a whiteboard page that performs an
 * action when clicked. LoadXML reads its settings from attributes. DrawObject builds the Rectangle
 * from them and hooks the mouse handlers. Both ReScaling and ShowColor then work on that
 * rectangle, so they need DrawObject to have run first. A click either jumps to a page, plays or
 * stops an MP3 on the viewer's shared third media element, asks the host page to open a file,
 * opens a call window, or opens a web address in a new browser window. Hover sets shared cursor
 * flags on PlayFunction.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows.Media.Animation;

using System.Windows.Browser;

using eBook.Utility;
using System.Windows.Input;

namespace eBook.Model.Object
{
     public class HyperlinkObject : WhiteboardObjectBase
    {

        public string Brush
        {
            get { return _Brush; }
            set { _Brush = value; }
        }

        /// <summary>
        /// The four OBJ_ properties read and write the inherited bounds rectangle directly, so
        /// setting them moves the stored bounds without redrawing.
        /// </summary>
        public override double OBJ_X
        {
            get { return _BoundaryPoint.X; }
            set { _BoundaryPoint.X = value; }
        }
        public override double OBJ_Y
        {
            get { return _BoundaryPoint.Y; }
            set { _BoundaryPoint.Y = value; }
        }

        public override double OBJ_W
        {
            get { return _BoundaryPoint.Width; }
            set { _BoundaryPoint.Width = value; }
        }
        public override double OBJ_H
        {
            get { return _BoundaryPoint.Height; }
            set { _BoundaryPoint.Height = value; }
        }

        public int JumpToProcedureSliceIndex
        {
            get { return _JumpToProcedureSliceIndex; }
            set { _JumpToProcedureSliceIndex = value; }
        }

        private string _BorderStyle;
        private string _BorderColor;
        private Rectangle obj = null;
        /// <summary>
        /// Page index used by the default click action; -1 until LoadXML reads it.
        /// </summary>
        private int _JumpToProcedureSliceIndex = -1;
        private string _ShapeStyle = "";
        private double _BorderWidth = 0;
        /// <summary>
        /// Chooses the click action; it is compared case-insensitively, so "Default" matches the
        /// DEFAULT case.
        /// </summary>
        private string _InteractiveType = "Default";

        private string _Brush = string.Empty;

        public string InteractiveType
        {
            get { return _InteractiveType; }
            set { _InteractiveType = value; }
        }

        public string PathFileName
        {
            get { return _PathFileName; }
            set { _PathFileName = value; }
        }

        public string PathUrl
        {
            get { return _PathUrl; }
            set { _PathUrl = value; }
        }

        // For MP3 (SimMAGIC Course)
        public string SimMAGICCoursePathFileName { get; set; }

        private string _PathFileName;
        private string _PathUrl;

        /// <summary>
        /// Tracked per instance for the PATHFILENAME action, so two hot spots that point at the
        /// same clip each keep their own play/stop toggle.
        /// </summary>
        public bool isMediaPlaying = false;

        public HyperlinkObject()
            : base()
        {


        }

        public override void ReScaling(double parentW, double parentH, double offsetX, double offsetY)
        {
            // Initial is called before the ratios are taken, and the ratios divide by
            // _InitialTargetSize, so that size must be non-zero by this point.
            Initial();

            double newWidth;
            double newHeight;
            double rateX;
            double rateY;
            double rateOffsetX;
            double rateOffsetY;
            double offsetRateX;
            double offsetRateY;
            _ParentWidth = parentW;
            _ParentHeight = parentH;
            // Bounds are kept as fractions of the last parent size and reapplied to the new one: a
            // box 100 wide at x 50 in an 800 wide parent becomes 200 wide at x 100 when the parent
            // grows to 1600.
            rateX = _BoundaryPoint.Width / _InitialTargetSize.Width;
            rateY = _BoundaryPoint.Height / _InitialTargetSize.Height;
            rateOffsetX = _BoundaryPoint.X / _InitialTargetSize.Width;
            rateOffsetY = _BoundaryPoint.Y / _InitialTargetSize.Height;

            newWidth = _ParentWidth * rateX;
            newHeight = _ParentHeight * rateY;
            offsetRateX = _ParentWidth * rateOffsetX;
            offsetRateY = _ParentHeight * rateOffsetY;


            this.obj.Width = newWidth;
            this.obj.Height = newHeight;
            this.obj.SetValue(Canvas.LeftProperty, offsetRateX);
            this.obj.SetValue(Canvas.TopProperty, offsetRateY);
            PathFigure myPathFigure = new PathFigure();
            myPathFigure.StartPoint = new Point(0, 0);
            LineSegment myLineSegement = new LineSegment();
            myLineSegement.Point = new Point(newWidth, 0);
            myPathFigure.Segments.Add(myLineSegement);
            PathGeometry myPathGeometry = new PathGeometry()
            {
                Figures = new PathFigureCollection()
            };
            myPathGeometry.Figures.Add(myPathFigure);
            _BoundaryPoint.X = offsetRateX;
            _BoundaryPoint.Y = offsetRateY;
            _BoundaryPoint.Width = newWidth;
            _BoundaryPoint.Height = newHeight;
            // Storing the new parent size as the reference makes the next call scale from the
            // current size, not the original one.
            _InitialTargetSize.Width = parentW;
            _InitialTargetSize.Height = parentH;
        }

        public override void LoadXML(XElement el)
        {
            baseLoadXML(el);
            // BorderColor, BorderStyle and JumpToProcedureSliceIndex are read without a null
            // check, so a missing one makes .Value throw; the other attributes are optional.
            this._BorderColor = el.Attribute("BorderColor").Value;
            this._BorderStyle = el.Attribute("BorderStyle").Value;
            if (el.Attribute("BorderWidth") != null)
                this._BorderWidth = double.Parse(el.Attribute("BorderWidth").Value, PlayFunction.CurrentCultureInfo);
            // Numbers are parsed with the viewer's shared culture rather than the thread culture,
            // so the decimal format must match it.
            this._JumpToProcedureSliceIndex = int.Parse(el.Attribute("JumpToProcedureSliceIndex").Value, PlayFunction.CurrentCultureInfo);
            if (el.Attribute("InteractiveType") != null)
            {
                this._InteractiveType = el.Attribute("InteractiveType").Value;
            }

            if (el.Attribute("PathFileName") != null)
            {
                this.PathFileName = el.Attribute("PathFileName").Value;
            }

            if (el.Attribute("PathUrl") != null)
            {
                this.PathUrl = el.Attribute("PathUrl").Value;
            }

            if (el.Attribute("SimMAGICCoursePathFileName") != null)
            {
                this.SimMAGICCoursePathFileName = el.Attribute("SimMAGICCoursePathFileName").Value;
            }
            // ShapeStyle defaults to "Rectangle"; only "FillRectangle" later uses the Brush fill.
            this._ShapeStyle = (el.Attribute("ShapeStyle") != null) ? el.Attribute("ShapeStyle").Value : "Rectangle";
            // Without a Brush attribute the fill is stored as the ARGB string of transparent, so
            // ColorParser always gets a parsable value.
            _Brush = (el.Attribute("Brush") != null) ? el.Attribute("Brush").Value :
                Utility.DrawingTool.ToArgb(Colors.Transparent).ToString();
        }

        public override void DrawObject()
        {

            // Each call creates and adds a new Rectangle and repoints obj at it; ReScaling and
            // ShowColor affect only the newest one.
            obj = new Rectangle();

            //把外形的Fill設成透明
            if (_ShapeStyle == "FillRectangle")
                obj.Fill = Utility.DrawingTool.ColorParser(Brush);
            else
                obj.Fill = new SolidColorBrush(Colors.Transparent);

            // Border names map to dash patterns 0 to 4; an unknown or missing style falls back to
            // the solid pattern 0.
            switch (_BorderStyle)
            {
                case "Solid":
                    obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(0); break;
                case "Dot":
                    obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(1); break;
                case "Dash":
                    obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(2); break;
                case "DashDot":
                    obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(3); break;
                case "DashDotDot":
                    obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(4); break;
                default:
                    obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(0); break;
            }

            if (_BorderColor != null)
                obj.Stroke = Utility.DrawingTool.ColorParser(_BorderColor);
            else
                obj.Stroke = new SolidColorBrush(Colors.Red);

            obj.StrokeThickness = _BorderWidth;
            Children.Add(obj);

            // Removing each handler before adding it keeps repeated DrawObject calls from
            // attaching it twice and running the action twice per click.
            this.MouseEnter -= new MouseEventHandler(OnMouseEnter);
            this.MouseEnter += new MouseEventHandler(OnMouseEnter);
            this.MouseLeave -= new MouseEventHandler(OnMouseLeave);
            this.MouseLeave += new MouseEventHandler(OnMouseLeave);
            this.MouseLeftButtonDown -= new MouseButtonEventHandler(mouseLeftButtonDown);
            this.MouseLeftButtonDown += new MouseButtonEventHandler(mouseLeftButtonDown);
            this.Background = new SolidColorBrush(Colors.Red);

        }

        private void mouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            switch (InteractiveType.ToUpper())
            {
                case "DEFAULT":
                    PlayFunction.CalvaVo.GoToPage(this.JumpToProcedureSliceIndex);
                    break;

                case "PATHFILENAME":
                    // The extension is upper-cased so ".mp3" and ".MP3" both take the audio path.
                    string sExt = System.IO.Path.GetExtension(PathFileName).ToUpper();
                    if (sExt == ".MP3")
                    {
                        string sFilePath = Config.GetResourceURI(PathFileName).ToString();
                        // Toggles on the flag alone: a second click stops playback even if another
                        // hot spot has since changed the clip.
                        if (isMediaPlaying == true)
                        {
                            PlayFunction.CalvaVo.MediaElement3.Stop();
                            isMediaPlaying = false;
                        }
                        else
                        {
                            // A resource URI beginning with "/" is treated as relative to the
                            // application; anything else must be a full absolute URI.
                            PlayFunction.CalvaVo.MediaElement3.Source = (sFilePath.Substring(0, 1) == "/") ? new Uri(sFilePath, UriKind.Relative) : new Uri(sFilePath, UriKind.Absolute);
                            PlayFunction.CalvaVo.MediaElement3.Play();
                            isMediaPlaying = true;
                        }
                    }
                    else
                    {
                        try
                        {
                            // Other file types are handed to the host page's "OpenFileCMD" script
                            // function; if that call fails, the exception is ignored and nothing
                            // is shown.
                            HtmlPage.Window.Invoke("OpenFileCMD", Config.GetResourceFilePathByName(PathFileName));
                        }
                        catch (Exception) { }
                    }

                    break;
                // For MP3 (SimMAGIC Course)
                case "SIMMAGICCOURSEPATHNAME":
                    string sSimMAGICCourseExt = System.IO.Path.GetExtension(SimMAGICCoursePathFileName).ToUpper();
                    if (sSimMAGICCourseExt == ".MP3")
                    {
                        string sFilePath = Config.GetResourceURI(SimMAGICCoursePathFileName).ToString();

                        // Unlike the branch above, this toggles on the player's actual state
                        // instead of a flag; another clip playing is replaced by this one.
                        Uri courseUri = (sFilePath.Substring(0, 1) == "/") ? new Uri(sFilePath, UriKind.Relative) : new Uri(sFilePath, UriKind.Absolute);
                        if (PlayFunction.CalvaVo.MediaElement3.CurrentState == System.Windows.Media.MediaElementState.Playing && courseUri.Equals(PlayFunction.CalvaVo.MediaElement3.Source))
                            PlayFunction.CalvaVo.MediaElement3.Stop();
                        else
                        {
                            PlayFunction.CalvaVo.MediaElement3.Source = courseUri;
                            PlayFunction.CalvaVo.MediaElement3.Play();
                        }
                    }
                    else
                    {
                            // Unlike the PATHFILENAME branch, this call has no try/catch, so a
                            // script failure surfaces from the click handler.
                            HtmlPage.Window.Invoke("OpenFileCMD", Config.GetResourceFilePathByName(SimMAGICCoursePathFileName));
                    }

                    break;
                case "PATHURL":
                    if (this.PathUrl.ToLower().Contains("callto://"))
                    {
                        if (PlayFunction.CalvaVo.SkypeCallWindow != null)
                        {
                            PlayFunction.CalvaVo.SkypeCallWindow.SetCall(this.PathUrl);
                            PlayFunction.CalvaVo.SkypeCallWindow.Open();
                        }
                    }
                    else
                    {
                        // With this button group the address goes to the host application as a
                        // sync message, and the early return skips marking the event handled.
                        if (Config.ButtonGroup == "ey")
                        {
                            PlayFunction.PlayController.AriseApplicationSyncMessage("WEB_OPENBROWSER:" + PathUrl);
                            return;
                        }

                        string sTarget = PathUrl;
                        int iHttp = PathUrl.ToUpper().IndexOf("HTTP://");
                        int iFtp = PathUrl.ToUpper().IndexOf("FTP://");
                        int iMailTo = PathUrl.ToUpper().IndexOf("MAILTO:");
                        int iHttps = PathUrl.ToUpper().IndexOf("HTTPS://");
                        int iFile = PathUrl.ToUpper().IndexOf("FILE://");
                        int iSum = iHttp & iFtp & iMailTo & iHttps & iFile;
                        if (iSum != 0)
                        {
                            sTarget.Replace("http://", "");
                            sTarget = "http://" + sTarget;
                        }
                        else
                        {
                            if (iFile == 0)
                            {
                                MessageBox.Show(eBook.Resources.Localization.ErrOpenURL);
                                return;
                            }
                        }
                        Uri webURI = new Uri(sTarget, UriKind.Absolute);
                        HtmlWindow w = HtmlPage.Window;

                        // Opens the address in a new browser window with menu, tool and status
                        // bars, scrollbars and resizing turned on.
                        HtmlPage.Window.Navigate(webURI, "__blank", "menubar=1,resizable=1,scrollbars=1,status=1,toolbar=1");
                    }
                    break;
            }
            // Marking the press handled keeps it from bubbling to handlers on parent elements such
            // as the page canvas.
            e.Handled = true;
        }

        /// <summary>
        /// Shows the outline in its configured colour, or red if there is none, or hides it by
        /// making the stroke transparent; the fill is left as it is.
        /// </summary>
        public void ShowColor(bool canShow)
        {
            if (canShow)
            {
                if (_BorderColor != null)
                {
                    SolidColorBrush scb = Utility.DrawingTool.ColorParser(_BorderColor);
                    obj.Stroke = scb;
                }
                else
                    obj.Stroke = new SolidColorBrush(Colors.Red);
            }
            else
            {
                obj.Stroke = new SolidColorBrush(Colors.Transparent);

            }

        }

        private void OnMouseEnter(object sender, MouseEventArgs e)
        {
            // The shared flags are set only while a drawing tool is active, the screen is in a
            // non-normal state, or the hand cursor is configured for actions.
            if (PlayFunction.DrawingType != DrawingType.None
                || PlayFunction.ScreenOpState != eBook.Utility.ScreenOpState.Normal
                || Config.HandCursorOnAction)
            {
                PlayFunction.IsInActionAbleObject = true;
                PlayFunction.IsInJumpObject = true;
            }
        }

        private void OnMouseLeave(object sender, MouseEventArgs e)
        {
            OnMouseLeave();
        }

        /// <summary>
        /// Public so other code can clear the hover flags, under the same conditions that set them,
        /// without a mouse event.
        /// </summary>
        public void OnMouseLeave()
        {
            if (PlayFunction.DrawingType != DrawingType.None
                || PlayFunction.ScreenOpState != eBook.Utility.ScreenOpState.Normal
                || Config.HandCursorOnAction)
            {
                PlayFunction.IsInActionAbleObject = false;
                PlayFunction.IsInJumpObject = false;
            }
        }
    }

}
