/*
 * Models a clickable whiteboard hotspot that plays a list of audio items one after another.
 * LoadXML reads the border, shape and brush settings plus the PlayItem entries, and DrawObject
 * builds the rectangle and hooks the click. A click runs Launch, which first links each play item
 * to the AdditionalFileObject on the current motherboard that has the same identifier, and then
 * either stops playback or starts it. PlayAudio and the MediaEnded handler hand control back and
 * forth through the shared CurrentPlayItemIdx and isMediaPlaying fields until the list runs out.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Xml.Linq;
using System.Linq;
using System.Collections.Generic;
using eBook.Utility;
using eBook.Model.Interface;
using eBook.Control;
namespace eBook.Model.Object
{
    public class SequencePlayObject:WhiteboardObjectBase,ISyncAbleObject
    {
        /// <summary>
        /// Stays null when the XML has no PlayItemsList element; LoadXML replaces it with a new
        /// list when one is present.
        /// </summary>
        private List<PlayItem> _playItemsList = null;
        public List<PlayItem> PlayItemsList
        {
            get
            {
                return _playItemsList;
            }
            set
            {
                _playItemsList = value;
            }
        }
        
        private Rectangle obj = null;
        private string _ShapeStyle = "";
        private double _BorderWidth = 0;
        private string _Brush = string.Empty;
        private string _BorderStyle;
        private string _BorderColor;

        public IntroductionObject introductionObject { get; set; }

        public string Brush { get { return _Brush; } set { _Brush = value; } }
        private XElement el;
       
        MediaElement _mediaElement;
        /// <summary>
        /// Index of the next item to play: PlayAudio advances it right after starting an item, so
        /// the item now playing sits at CurrentPlayItemIdx - 1.
        /// </summary>
        private int CurrentPlayItemIdx = 0;
        /// <summary>
        /// Position of the object as a fraction of the reference size, recomputed on each ReScaling
        /// call.
        /// </summary>
        private double ScaleX = 0;
        private double ScaleY = 0;
        bool isMediaPlaying = false;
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

        /// <summary>
        /// 傳送播放音訊同步訊息
        /// </summary>
        public void sendBookSyncMessage(string params3)
        {
            // With an introduction object the message is Identifier:params; otherwise
            // Page,Identifier,params goes to the play controller, so page 3, identifier A1 and
            // params play give 3,A1,play.
            if (this.introductionObject != null)
                this.introductionObject.sendBookSyncMessage(this.Identifier + ":" + params3);
            else
            PlayFunction.PlayController.AriseBookSyncMessage(this.Page + "," + this.Identifier + "," + params3);
        }

        /// <summary>
        /// 授課端音訊播放
        /// </summary>
        /// <param name="params3"></param>
        public void startSync(string params3)
        {
        }

        public string getIdentifier()
        {
            return this.Identifier;
        }

        /// <summary>
        /// BorderColor, BorderStyle and BorderWidth must be present because their values are read
        /// directly, while ShapeStyle falls back to Rectangle and Brush to the ARGB string of
        /// transparent. BorderWidth is parsed with the player's culture so the decimal separator
        /// matches the file.
        /// </summary>
        public override void LoadXML(XElement el)
        {
            baseLoadXML(el);
            this.el = el;
            _BorderColor = el.Attribute("BorderColor").Value;
            _BorderStyle = el.Attribute("BorderStyle").Value;
            _BorderWidth = double.Parse(el.Attribute("BorderWidth").Value, PlayFunction.CurrentCultureInfo);
            _ShapeStyle = el.Attribute("ShapeStyle") != null ? el.Attribute("ShapeStyle").Value : "Rectangle";
            _Brush = el.Attribute("Brush") != null ? el.Attribute("Brush").Value : DrawingTool.ToArgb(Colors.Transparent).ToString();

            // Play items from every PlayItemsList element are gathered in document order into a
            // new list; a missing Identifier or Volumn becomes an empty string.
            if (el.Element("PlayItemsList") != null && el.Elements("PlayItemsList").Any())
            {
                _playItemsList = new List<PlayItem>();
                foreach (var playItem in el.Elements("PlayItemsList").Elements("PlayItem"))
                {
                    PlayItem item = new PlayItem();
                    item.Identifier = playItem.Attribute("Identifier") != null ? playItem.Attribute("Identifier").Value : "";
                    item.Volumn = playItem.Attribute("Volumn") != null ? playItem.Attribute("Volumn").Value : "";
                    // Delay stays 0 when the attribute is missing, and TryParse also yields 0 for
                    // a value that is not an integer.
                    int _delay = 0;
                    if (playItem.Attribute("Delay") != null)
                    {
                        int.TryParse(playItem.Attribute("Delay").Value, out _delay);
                    }
                    item.Delay = _delay;
                    _playItemsList.Add(item);
                }
            }
        }

        public override void DrawObject()
        {
            obj = new Rectangle();
            // Only the FillRectangle style shows the configured brush; every other style keeps a
            // transparent fill, so the hotspot is invisible but still hit-testable for clicks.
            if (_ShapeStyle == "FillRectangle")
                obj.Fill = DrawingTool.ColorParser(Brush);
            else
                obj.Fill = new SolidColorBrush(Colors.Transparent);
            string _BorderColor = DrawingTool.ToArgb(Colors.Black).ToString();

            // Unknown or missing border styles fall back to the same dash pattern as Solid.
            switch (_BorderStyle)
            {
                case "Solid":
                    obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(0);
                    break;
                case "Dot":
                    obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(1);
                    break;
                case "Dash":
                    obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(2);
                    break;
                case "DashDot":
                    obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(3);
                    break;
                case "DashDotDot":
                    obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(4);
                    break;
                default:
                    obj.StrokeDashArray = PlayFunction.BorderStyleDefinition(0);
                    break;
            }
             // The stroke is transparent, so the border is not visible whatever style and width
             // were loaded.
             obj.Stroke = new SolidColorBrush(Colors.Transparent);
             obj.Width = _BoundaryPoint.Width;
             obj.Height = _BoundaryPoint.Height;
            obj.StrokeThickness = _BorderWidth;
            Children.Add(obj);

            // Removing the handler before adding it keeps repeated DrawObject calls from
            // subscribing twice and starting playback twice per click. The handler is attached to
            // the object itself, not only to the rectangle.
            this.MouseLeftButtonDown -= obj_MouseLeftButtonDown;
            this.MouseLeftButtonDown += new MouseButtonEventHandler(obj_MouseLeftButtonDown);
        }
        /// <summary>
        /// Keeps position and size proportional to the parent: each value is divided by the
        /// previous reference size and multiplied by the new parent size. With X 100 and width 200
        /// at a reference width of 800, a parent 1600 wide gives ScaleX 0.125, left 200 and width
        /// 400.
        /// </summary>
        public override void ReScaling(double parentW, double parentH, double offsetX, double offsetY)
        {
            Initial();
            _ParentWidth = parentW;
            _ParentHeight = parentH;
            double scaleW = _BoundaryPoint.Width / _InitialTargetSize.Width;

            double scaleH = _BoundaryPoint.Height / _InitialTargetSize.Height;

            ScaleX = _BoundaryPoint.X / _InitialTargetSize.Width;
            ScaleY = _BoundaryPoint.Y / _InitialTargetSize.Height;

            double width = _ParentWidth * scaleW;
            double height = _ParentHeight * scaleH;

            double left = _ParentWidth * ScaleX;
            double top = _ParentHeight * ScaleY;

            obj.Width = width;
            obj.Height = height;
            obj.SetValue(Canvas.LeftProperty, left);
            obj.SetValue(Canvas.TopProperty, top);

            _BoundaryPoint.X = left;
            _BoundaryPoint.Y = top;
            _BoundaryPoint.Width = width;
            _BoundaryPoint.Height = height;

            // The new parent size becomes the reference, so the next call scales relative to this
            // layout rather than the first one.
            _InitialTargetSize.Width = parentW;
            _InitialTargetSize.Height = parentH;
        }
        private void OnMouseEnter(object sender, MouseEventArgs e)
        {
            if (PlayFunction.DrawingType != DrawingType.None || PlayFunction.ScreenOpState != ScreenOpState.Normal)
            {
                PlayFunction.IsInActionAbleObject = true;
            }
        }

        protected void MouseLeftButtonDownHandler(object sender, MouseEventArgs e)
        {
            Launch();
        }

        private UIElement controller = null;
        /// <summary>
        /// Stores the given element and, once DrawObject has created the rectangle, also hooks the
        /// click on the rectangle, removing any earlier subscription first.
        /// </summary>
        public void SetClickAction(UIElement mother)
        {
            controller = mother;
            if (obj!=null)
            {
                obj.MouseLeftButtonDown -= obj_MouseLeftButtonDown;
                obj.MouseLeftButtonDown += new MouseButtonEventHandler(obj_MouseLeftButtonDown);
            }
        }

        void obj_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            MouseLeftButtonDownHandler(sender, e);
        }

        /// <summary>
        /// Works as a toggle: a click while audio is playing stops it and rewinds to the first
        /// item, and otherwise playback starts from CurrentPlayItemIdx. Before either branch runs,
        /// the play items are relinked to their additional files on every click.
        /// </summary>
        public void Launch()
        {
            var pdPageProject = PlayFunction.CalvaVo.CurrentProject.ProcedureList.ProcedureSlice[PlayFunction.CalvaVo.CurrentProjectSliceIndex] as GeneralProcedureSlice;

            SetPlayMedia();
            if (this.isMediaPlaying)
            {
                _mediaElement.Stop();
                isMediaPlaying = false;
                CurrentPlayItemIdx = 0;
            }
            else
            {
                PlayAudio();
            }
        }
        private void SetPlayMedia()
        {
            // The cast requires the current project to be a DefaultProject; a motherboard that is
            // not a DefaultMotherboard leaves the play items untouched.
            var DProcedure = ((DefaultProject)PlayFunction.CalvaVo.CurrentProject).CurrentProcedure.Motherboard as DefaultMotherboard;
            if (DProcedure != null)
            {
                //這邊是來兜以play object 元件ID跟addtional file 元件ID相同時就把Addtional的資料載入到play object內給自己播放
                foreach (UIElement subobject in DProcedure.Children)
                {
                    if (subobject is ImageSection)
                    {
                        var imgSection = subobject as ImageSection;
                        foreach (UIElement imobj in imgSection.Children)
                        {
                            if (imobj is AdditionalFileObject)
                            {
                                var additionalFile = imobj as AdditionalFileObject;
                                var tmp = 0;
                                // tmp follows the foreach position, so each play item whose
                                // identifier equals this file's identifier gets its path and file
                                // object. Later matching files overwrite earlier ones, and several
                                // play items may share one file.
                                foreach (PlayItem playItem in this.PlayItemsList)
                                {
                                    if (tmp < this.PlayItemsList.Count && additionalFile.Identifier == this.PlayItemsList[tmp].Identifier)
                                    {
                                        this.PlayItemsList[tmp].AudioPathName = additionalFile.PathFileName;
                                        this.PlayItemsList[tmp].AdditionalFile = additionalFile;
                                    }
                                    tmp++;
                                }
                            }
                        }
                    }
                }
            }
        }
        private void PlayAudio()
        {
            // A resource URI starting with / is treated as relative, and any other as absolute.
            string uri = Config.GetResourceURI(PlayItemsList[CurrentPlayItemIdx].AudioPathName).ToString();

            // A new MediaElement is created for each item and later added to the layout root so it
            // is part of the visual tree.
            _mediaElement = new System.Windows.Controls.MediaElement();
            _mediaElement.Source = uri.Substring(0, 1) == "/" ? new Uri(uri, UriKind.Relative) : new Uri(uri, UriKind.Absolute);
            _mediaElement.Play();
            _mediaElement.MediaEnded -= MediaElement3OnMediaEnded; ;
            _mediaElement.MediaEnded += MediaElement3OnMediaEnded;
            isMediaPlaying = true;
            // The item's additional file is drawn while its audio plays and is hidden by the
            // MediaEnded handler once the audio ends.
            if (PlayItemsList[CurrentPlayItemIdx].AdditionalFile != null)
                PlayItemsList[CurrentPlayItemIdx].AdditionalFile.DrawWhenClick();
            // Advancing here means the ended handler finds the finished item at index - 1 and the
            // next one at the index itself.
            CurrentPlayItemIdx++;
            PlayFunction.CalvaVo.LayoutRoot.Children.Add(_mediaElement);
        }

        private void stopOtherAudio()
        {
            /**
             來回找回父物件
             */
            var parentObj = this.Parent;
            while (true)
            {
                if (parentObj is ImageSection)
                {
                    break;
                }
                else if (parentObj is Grid)
                {
                    parentObj = (parentObj as Grid).Parent;
                    continue;
                }
                else if (parentObj is Canvas)
                {
                    parentObj = ((Canvas)parentObj).Parent;
                    continue;
                }
                else
                {
                    break;
                }
            }
        }
        /// <summary>
        /// Chains playback, for example with three items: when item 0 ends the index is 1, so the
        /// handler waits item 1's Delay in milliseconds, hides item 0's file and plays item 1.
        /// After item 2 ends the index is 3, so the else branch hides item 2's file and resets to
        /// idle at index 0.
        /// </summary>
        private void MediaElement3OnMediaEnded(object Sender, RoutedEventArgs Args)
        {
            if (CurrentPlayItemIdx < PlayItemsList.Count && isMediaPlaying)
            {
                System.Threading.Thread.Sleep(PlayItemsList[CurrentPlayItemIdx].Delay);//延遲
                if (PlayItemsList[CurrentPlayItemIdx - 1].AdditionalFile != null)
                    PlayItemsList[CurrentPlayItemIdx - 1].AdditionalFile.Hidden();
                PlayAudio();
            }
            else
            {
                if (CurrentPlayItemIdx > 0 && PlayItemsList[CurrentPlayItemIdx - 1].AdditionalFile != null)
                    PlayItemsList[CurrentPlayItemIdx - 1].AdditionalFile.Hidden();
                isMediaPlaying = false;
                CurrentPlayItemIdx = 0;
            }
        }
        /// <summary>
        /// 結束自己的聲音
        /// </summary>
        public void MediaStop()
        {
            // Acts only while playing: the current element is stopped and taken out of the layout
            // root.
            if (this.isMediaPlaying)
            {
                _mediaElement.Stop();
                PlayFunction.CalvaVo.LayoutRoot.Children.Remove(_mediaElement);
            }
        }
    }
}
