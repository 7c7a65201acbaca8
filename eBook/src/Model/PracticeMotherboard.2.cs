/*
 * Serves as the practice-mode board: it builds practice section canvases from XML and turns mouse
 * presses, keyboard button presses, knob turns, Enter keys and dialog input into
 * WhiteboardObjectActionEvent, plus MouseUpEvent at the end of a drag. Behaviour branches on the
 * _procedureSliceType string. In a mouse-drag-drop slice that is playing, it also draws a red line
 * from the press point to the pointer and a blue crosshair. MouseDown writes selectedItem,
 * IsMouseLeftButtonDown and the press point, and OnMouseMove and MouseUp read them. A board is
 * constructed first, which adds the drag lines, and LoadMotherboardSectionObjects is called on it
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Diagnostics;
using eBook.Utility;
using System.Windows.Controls;
using System.Windows.Shapes;
using System.Windows.Media;
using System.Windows.Resources;
using System.Windows.Media.Animation;
using System.Windows;
using System.Windows.Input;
using eBook.DataManager;
using System.Windows.Printing;

namespace eBook.Model
{
    public class PracticeMotherboard : DefaultMotherboard, IMotherboard
    {

        /// <summary>
        /// Each mouse handler is removed before it is added, so it ends up attached once even if it
        /// was already subscribed. Both right-button events are routed to the same handlers as the
        /// left button.
        /// </summary>
        public PracticeMotherboard(string _sliceType)
        {
            System.Diagnostics.Debug.WriteLine("[PracticeMB]: " + _sliceType);
            _procedureSliceType = _sliceType;
            Initial();
            MouseLeftButtonDown -= MouseDown;
            MouseMove -= OnMouseMove;
            MouseLeftButtonUp -= MouseUp;
            MouseRightButtonDown -= MouseRightDown;
            MouseRightButtonUp -= MouseRightUp;
            MouseLeftButtonDown += MouseDown;
            MouseLeftButtonUp += MouseUp;

            MouseRightButtonDown += MouseRightDown;
            MouseRightButtonUp += MouseRightUp;

            MouseMove += OnMouseMove;
        }

        /// <summary>
        /// This constructor subscribes no mouse handlers, so a board built this way reacts to the
        /// mouse only through handlers attached elsewhere, such as CombineMouseUpEvent.
        /// </summary>
        public PracticeMotherboard(XElement el)
        {
            Initial();
            LoadXML(el);
        }
        #region Methods

        /// <summary>
        /// The board is first sized from PlayControlProperty; LoadXML later replaces this size with
        /// the stored bounds. The three guide lines are added once here and given ZIndex 12, which
        /// draws them above children that keep the default ZIndex of 0.
        /// </summary>
        private void Initial()
        {
            this.Width = PlayFunction.PlayControlProperty.MotherboardWidth;
            this.Height = PlayFunction.PlayControlProperty.MotherboardHeight;
            _Bounds.Width = PlayFunction.PlayControlProperty.MotherboardWidth;
            _Bounds.Height = PlayFunction.PlayControlProperty.MotherboardHeight;

            dragLine = new Line();
            dragLine.Stroke = new SolidColorBrush(Colors.Red);
            dragLine.StrokeThickness = 1;
            vdragLine = new Line();
            vdragLine.Stroke = new SolidColorBrush(Colors.Blue);
            vdragLine.StrokeThickness = 1;
            hdragLine = new Line();
            hdragLine.Stroke = new SolidColorBrush(Colors.Blue);
            hdragLine.StrokeThickness = 1;


            this.Children.Add(dragLine);
            this.Children.Add(vdragLine);
            this.Children.Add(hdragLine);

            Canvas.SetZIndex(dragLine, 12);
            Canvas.SetZIndex(vdragLine, 12);
            Canvas.SetZIndex(hdragLine, 12);
        }

        /// <summary>
        /// Every attribute read here must exist, because a missing one makes .Value throw. Numbers
        /// go through double.Parse with the current culture. The stored bounds overwrite both
        /// _Bounds and the control size; for example, a Bounds.Size.Width of 800 gives Width 800,
        /// and originMotherboardWidth keeps that loaded width.
        /// </summary>
        public void LoadXML(XElement el)
        {
            this._FormatterType = el.Attribute("FormatterType").Value;
            this._Type = el.Attribute("Type").Value;
            this._BackgroundImage = el.Attribute("BackgroundImage").Value;
            this._ThumbnailImage = el.Attribute("ThumbnailImage").Value;
            this._Name = el.Attribute("Name").Value;
            this._Comment = el.Attribute("Comment").Value;
            Rect rect;
            rect = new Rect();
            rect.X = double.Parse(el.Attribute("Bounds.Location.X").Value);
            rect.Y = double.Parse(el.Attribute("Bounds.Location.Y").Value);
            rect.Width = double.Parse(el.Attribute("Bounds.Size.Width").Value);
            rect.Height = double.Parse(el.Attribute("Bounds.Size.Height").Value);
            this._Bounds = rect;

            this.Width = this._Bounds.Width;
            this.Height = this._Bounds.Height;

            originMotherboardWidth = this._Bounds.Width;
            originMotherboardHeight = this._Bounds.Height;
        }

        public void LoadMotherboardSectionObjects(XElement xElement)
        {
            // els is a lazy query and is walked twice, once for the flag and once to build
            // sections. A missing MotherboardSectionObjectList element makes this line throw.
            IEnumerable<XElement> els = xElement.Element("MotherboardSectionObjectList").Elements("MotherboardSectionObject");

            //判斷當前motherboard是否存在文字版區
            foreach (XElement el2 in els)
            {
                // The flag is set only by a text section with non-empty Rtf, and it is settled
                // before any section is created.
                if (el2.Attribute("FormatterType").Value == "Dorsatro.AddIns.Motherboard.TextSectionObjectFormatter")
                {
                    if (!string.IsNullOrEmpty(el2.Attribute("Rtf").Value))
                        this.hasTextSection = true;
                }
            }

            // sec is reused for each element. Every case follows the same order: add the canvas to
            // Children, then Initial, LoadXML and DrawObject, and for image and keyboard sections
            // also LoadWhiteboard.
            ISection sec = null;
            foreach (XElement el in els)
            {
                switch (el.Attribute("FormatterType").Value)
                {
                    case "Dorsatro.AddIns.Motherboard.ImageSectionObjectFormatter":
                        sec = new PracticeImageSection(this._procedureSliceType);
                        this.Children.Add((Canvas)sec);
                        ((PracticeImageSection)sec).Initial();
                        ((PracticeImageSection)sec).LoadXML(el);
                        ((PracticeImageSection)sec).DrawObject();
                        ((PracticeImageSection)sec).LoadWhiteboard(el);
                        // Only in an interactive slice are the text-box events of each
                        // InteractiveTouchRectangleObject wired, using -= then += so each handler
                        // is subscribed once. selectedItem is left pointing at the last such
                        // rectangle found, and hasInteractiveRectangle makes ShowInputDialog
                        // return early.
                        if (_procedureSliceType == "eBook.Model.InteractiveProcedureSlice")
                        {
                            foreach (UIElement ui in ((PracticeImageSection)sec).Children)
                            {
                                if (ui is eBook.Model.InteractiveTouchRectangleObject)
                                {
                                    selectedItem = ui;
                                    (ui as eBook.Model.InteractiveTouchRectangleObject).OnTextBoxKeyDownWithEnterEvent -= InteractiveTouchRectangleObject_KeyDownWithEnter;
                                    (ui as eBook.Model.InteractiveTouchRectangleObject).OnTextBoxKeyDownWithEnterEvent += InteractiveTouchRectangleObject_KeyDownWithEnter;
                                    (ui as eBook.Model.InteractiveTouchRectangleObject).OnTextBoxKeyDownEvent -= InteractiveTouchRectangleObject_KeyDown;
                                    (ui as eBook.Model.InteractiveTouchRectangleObject).OnTextBoxKeyDownEvent += InteractiveTouchRectangleObject_KeyDown;
                                    (ui as eBook.Model.InteractiveTouchRectangleObject).OnTextBoxGotFocusEvent -= OnTextBoxGotFocus;
                                    (ui as eBook.Model.InteractiveTouchRectangleObject).OnTextBoxGotFocusEvent += OnTextBoxGotFocus;
                                    this.hasInteractiveRectangle = true;
                                }
                            }
                        }
                        break;
                    case "Dorsatro.AddIns.Motherboard.TextSectionObjectFormatter":
                        sec = new PracticeTextSection(this._procedureSliceType);
                        this.Children.Add((Canvas)sec);
                        ((PracticeTextSection)sec).Initial();
                        ((PracticeTextSection)sec).LoadXML(el);
                        ((PracticeTextSection)sec).DrawObject();
                        break;
                    case "Dorsatro.AddIns.Motherboard.LightableKeyboardSectionObjectFormatter":
                        // For frame, drag-drop and interactive slices the keyboard section is not
                        // created at all, so those boards have no keyboard buttons or knobs and no
                        // subscriptions to them.
                        if (_procedureSliceType != "eBook.Model.FrameProcedureSlice"
                            && _procedureSliceType != "eBook.Model.MouseDragDropProcedureSlice"
                            && _procedureSliceType != "eBook.Model.InteractiveProcedureSlice")
                        {
                            sec = new PracticeLightableKeyboardSection(this._procedureSliceType);
                            this.Children.Add((Canvas)sec);
                            ((PracticeLightableKeyboardSection)sec).Initial();
                            ((PracticeLightableKeyboardSection)sec).LoadXML(el);
                            ((PracticeLightableKeyboardSection)sec).DrawObject();
                            ((PracticeLightableKeyboardSection)sec).LoadWhiteboard(el);
                            // Keyboard button presses and knob turns are both forwarded as
                            // WhiteboardObjectActionEvent with the object as sender.
                            foreach (UIElement ui in ((PracticeLightableKeyboardSection)sec).Children)
                            {
                                if(ui is eBook.Model.LightableKeyboardButtonObject)
                                {
                                    (ui as eBook.Model.LightableKeyboardButtonObject).OnButtonPressed += LightableKeyboardButtonObject_MouseLeftButtonDown;
                                }
                                if (ui is eBook.Model.KnobObject2)
                                {
                                    eBook.Model.KnobObject2 ks2 = ui as eBook.Model.KnobObject2;
                                    ks2.HasTurned += KnobObject_Turned;
                                }
                            }
                        }
                        break;
                    case "Dorsatro.AddIns.Motherboard.VideoSectionObjectFormatter":
                        sec = new PracticeVideoSection();
                        this.Children.Add((Canvas)sec);
                        ((PracticeVideoSection)sec).Initial();
                        ((PracticeVideoSection)sec).LoadXML(el);
                        ((PracticeVideoSection)sec).DrawObject();
                        break;
                    // Flv elements are built exactly like video elements, as a
                    // PracticeVideoSection.
                    case "Dorsatro.AddIns.Motherboard.FlvSectionObjectFormatter":
                        sec = new PracticeVideoSection();
                        this.Children.Add((Canvas)sec);
                        ((PracticeVideoSection)sec).Initial();
                        ((PracticeVideoSection)sec).LoadXML(el);
                        ((PracticeVideoSection)sec).DrawObject();
                        break;
                    case "Dorsatro.AddIns.Motherboard.FlashSectionObjectFormatter":
                        sec = new PracticeFlashSection();
                        this.Children.Add((Canvas)sec);
                        ((PracticeFlashSection)sec).Initial();
                        ((PracticeFlashSection)sec).LoadXML(el);
                        ((PracticeFlashSection)sec).DrawObject();
                        break;
                    // Elements with an unlisted FormatterType are skipped without error.
                    default:
                        break;
                }
            }
        }

        private void LightableKeyboardButtonObject_MouseLeftButtonDown(object sender, EventArgs e)
        {
            this.WhiteboardObjectActionEvent(sender, new EventArgs());
        }

        /// <summary>
        /// Marking the event handled stops it bubbling further; the press then runs through the
        /// left-button logic, so a right press behaves like a left press.
        /// </summary>
        private void MouseRightDown(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            this.MouseDown(sender, e);
        }

        private void MouseRightUp(object sender, MouseButtonEventArgs e)
        {
            e.Handled = true;
            this.MouseUp(sender, e);
        }

        #endregion
        /// <summary>
        /// These values are shared by the mouse handlers: MouseDown sets them, OnMouseMove reads
        /// the flag, and MouseUp reads the flag and overwrites selectedItem.
        /// </summary>
        UIElement selectedItem = null;
        bool IsMoving = false;
        private double Clicked_X;
        private double Clicked_Y;
        bool IsMouseLeftButtonDown = false;

        /// <summary>
        /// dragLine is the red line from the press point to the pointer. vdragLine and hdragLine
        /// are the blue crosshair lines spanning the whole board.
        /// </summary>
        Line dragLine = null;
        Line vdragLine = null;
        Line hdragLine = null;


        /// <summary>
        /// Records the press point in board coordinates. In a playing drag-drop slice it collapses
        /// the red line to that point and spans the crosshair across the bounds. For example, a
        /// press at (120,80) on an 800x600 board gives hdragLine (0,80)-(800,80) and vdragLine
        /// (120,0)-(120,600).
        /// </summary>
        private void MouseDown(object sender, MouseEventArgs e)
        {
            IsMouseLeftButtonDown = true;
            Clicked_X = e.GetPosition(this).X;
            Clicked_Y = e.GetPosition(this).Y;

            if (_procedureSliceType == "eBook.Model.MouseDragDropProcedureSlice"
                && PlayFunction.playState == eBook.Utility.PlayState.Playing)
            {
                dragLine.X1 = Clicked_X;
                dragLine.Y1 = Clicked_Y;
                dragLine.X2 = Clicked_X;
                dragLine.Y2 = Clicked_Y;

                hdragLine.X1 = 0;
                hdragLine.Y1 = Clicked_Y;
                hdragLine.X2 = this._Bounds.Width; ;
                hdragLine.Y2 = Clicked_Y;
                vdragLine.X1 = Clicked_X;
                vdragLine.Y1 = 0;
                vdragLine.X2 = Clicked_X;
                vdragLine.Y2 = this._Bounds.Height;
                // The red line shows only when ShowLineAtMouseDragging is set and no picture
                // object is being dragged. The crosshair follows the same rule with
                // ShowCrossAtMouseDragging, and when the user cannot react, everything is hidden
                // whatever the flags say.
                if (ShowLineAtMouseDragging && DraggingWithPictureObject == false)
                    dragLine.Visibility = Visibility.Visible;
                else
                    dragLine.Visibility = Visibility.Collapsed;

                if (ShowCrossAtMouseDragging && DraggingWithPictureObject == false)
                {
                    vdragLine.Visibility = Visibility.Visible;
                    hdragLine.Visibility = Visibility.Visible;
                }
                else
                {
                    vdragLine.Visibility = Visibility.Collapsed;
                    hdragLine.Visibility = Visibility.Collapsed;
                }

                if (PlayFunction.PlayController.CanUserReaction == false)
                {
                    dragLine.Visibility = Visibility.Collapsed;
                    vdragLine.Visibility = Visibility.Collapsed;
                    hdragLine.Visibility = Visibility.Collapsed;
                }
            }

            // The type checks below are separate ifs, not else-ifs, so an object that matches more
            // than one checked type raises the action event once per match.
            selectedItem = PlayFunction.GetSelectedItem(this, e.GetPosition(this).X, e.GetPosition(this).Y);
            if (selectedItem != null)
            {
                #region 彈跳式內部超鏈結物件

                // A shadow sticker only starts its animation and raises no action event.
                if (selectedItem is ShadowStickresObject)
                {
                    (selectedItem as eBook.Model.ShadowStickresObject).animationStart();
                }
                // Jump rectangles, additional files and keyboard buttons clear the press flag, so
                // later moves don't update the guide lines and MouseUp raises no MouseUpEvent.
                // Interactive rectangles, touch rectangles and pictures keep the flag set.
                if (selectedItem is JumpRectangleObject)
                {
                    IsMouseLeftButtonDown = false;
                    this.WhiteboardObjectActionEvent(selectedItem, new EventArgs());
                }
                #endregion
                #region 附加檔案 Additional file
                if (selectedItem is AdditionalFileObject)
                {
                    IsMouseLeftButtonDown = false;
                    this.WhiteboardObjectActionEvent(selectedItem, new EventArgs());
                }
                #endregion
                #region interactive rectangle
                if (selectedItem is InteractiveTouchRectangleObject)
                {
                    this.WhiteboardObjectActionEvent(selectedItem, new EventArgs());
                }
                #endregion
                #region Touch Rectangle
                if (selectedItem is TouchRectangleObject)
                {
                    this.WhiteboardObjectActionEvent(selectedItem, new EventArgs());
                }
                #endregion
                #region 可發光的鍵盤

                if (selectedItem is LightableKeyboardButtonObject)
                {
                    IsMouseLeftButtonDown = false;
                    this.WhiteboardObjectActionEvent(selectedItem, new EventArgs());
                }
                #endregion
                #region  PictureObject

                if (selectedItem is PictureObject)
                {
                    this.WhiteboardObjectActionEvent(selectedItem, new EventArgs());
                }
                #endregion

            }
            else
            {
                // A press on empty space raises an action event with a null sender, except in a
                // knob slice, where nothing is raised. Only a playing drag-drop slice keeps the
                // press flag set, so the drag can end in MouseUpEvent.
                if (_procedureSliceType != typeof(KnobProcedureSlice).ToString())
                {
                    if (_procedureSliceType == typeof(MouseDragDropProcedureSlice).ToString() && PlayFunction.playState == eBook.Utility.PlayState.Playing)
                    {
                        IsMouseLeftButtonDown = true;
                        this.WhiteboardObjectActionEvent(null, new EventArgs());
                    }
                    else
                    {
                        IsMouseLeftButtonDown = false;
                        this.WhiteboardObjectActionEvent(null, new EventArgs());
                    }
                }

            }
        }

        /// <summary>
        /// Created on the first ShowInputDialog call and reused after that, so UserInputDone is
        /// subscribed only once.
        /// </summary>
        eBook.Control.ChildWindowUserInput childWindow = null;
        bool hasInteractiveRectangle = false;

        /// <summary>
        /// Updates the guide lines only while the press flag is set in a playing drag-drop slice,
        /// and never changes their visibility, so lines hidden in MouseDown stay hidden. The
        /// pointer is shifted 5 px up and left: a pointer at (200,150) ends the red line at
        /// (195,145) and moves the crosshair to x 195 and y 145.
        /// </summary>
        private void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (IsMouseLeftButtonDown)
            {
                double mousePoint_X = e.GetPosition(this).X - 5;
                double mousePoint_Y = e.GetPosition(this).Y - 5;
                if (_procedureSliceType == "eBook.Model.MouseDragDropProcedureSlice" && PlayFunction.playState == eBook.Utility.PlayState.Playing)
                {
                    dragLine.X1 = Clicked_X;
                    dragLine.Y1 = Clicked_Y;
                    dragLine.X2 = mousePoint_X;
                    dragLine.Y2 = mousePoint_Y;
                    hdragLine.X1 = 0;
                    hdragLine.Y1 = mousePoint_Y;
                    hdragLine.X2 = this._Bounds.Width;
                    hdragLine.Y2 = mousePoint_Y;
                    vdragLine.X1 = mousePoint_X;
                    vdragLine.Y1 = 0;
                    vdragLine.X2 = mousePoint_X;
                    vdragLine.Y2 = this._Bounds.Height;
                }
            }
        }

        /// <summary>
        /// The guide lines are hidden on every release, in any slice. Only a playing drag-drop
        /// slice with the press flag still set does a fresh hit test at the release point and
        /// raises MouseUpEvent with the item found, which can be null. The flag is not cleared
        /// here; the next MouseDown sets it again.
        /// </summary>
        private void MouseUp(object sender, MouseEventArgs e)
        {
            #region _procedureSliceType == "eBook.Model.MouseDragDropProcedureSlice"
            dragLine.Visibility = Visibility.Collapsed;
            vdragLine.Visibility = Visibility.Collapsed;
            hdragLine.Visibility = Visibility.Collapsed;

            if (_procedureSliceType == "eBook.Model.MouseDragDropProcedureSlice" && PlayFunction.playState == eBook.Utility.PlayState.Playing)
            {
                if (IsMouseLeftButtonDown)
                {
                    System.Diagnostics.Debug.WriteLine("MouseUp");
                    selectedItem = PlayFunction.GetSelectedItem(this, e.GetPosition(this).X, e.GetPosition(this).Y);
                    MouseUpEvent(selectedItem, new EventArgs());
                }
            }
            #endregion
        }

        /// <summary>
        /// Only Enter is forwarded, with the rectangle as sender; other keys do nothing here.
        /// </summary>
        public void InteractiveTouchRectangleObject_KeyDownWithEnter(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                this.WhiteboardObjectActionEvent(sender, new EventArgs());
            }
        }

        public void InteractiveTouchRectangleObject_KeyDown(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// When a rectangle's text box gains focus, every interactive rectangle in each
        /// ImageSection child has IsTyping cleared and OnTextBoxLostFocus detached, and then only
        /// the sender is marked as typing. Rectangles without a text box are left untouched.
        /// </summary>
        private void OnTextBoxGotFocus(object sender, EventArgs e)
        {
            if (sender is eBook.Model.InteractiveTouchRectangleObject)
            {
                if ((sender as eBook.Model.InteractiveTouchRectangleObject).TxtBox != null)
                {
                    foreach (var uiPanel in this.Children)
                    {
                        if (uiPanel is ImageSection)
                        {
                            foreach (var ui in (uiPanel as ImageSection).Children)
                            {
                                if (ui is eBook.Model.InteractiveTouchRectangleObject)
                                {
                                    if ((ui as eBook.Model.InteractiveTouchRectangleObject).TxtBox != null)
                                    {
                                        (ui as eBook.Model.InteractiveTouchRectangleObject).IsTyping = false;
                                        (ui as eBook.Model.InteractiveTouchRectangleObject).TxtBox.LostFocus -= OnTextBoxLostFocus;
                                    }
                                }
                            }
                        }
                    }
                    (sender as eBook.Model.InteractiveTouchRectangleObject).IsTyping = true;
                }
            }
        }

        private void KnobObject_Turned(object sender, EventArgs e)
        {
            this.WhiteboardObjectActionEvent(sender, new EventArgs());
        }

        /// <summary>
        /// Returns without showing anything when the board holds interactive rectangles. Otherwise
        /// it sets the question and clears the previous answer on every call before showing the
        /// shared window.
        /// </summary>
        public override void ShowInputDialog(string strQuestion)
        {
            if (this.hasInteractiveRectangle == true)
                return;
            if (this.childWindow == null)
            {
                this.childWindow = new eBook.Control.ChildWindowUserInput();
                this.childWindow.UserInputEvent -= UserInputDone;
                this.childWindow.UserInputEvent += UserInputDone;
            }
            this.childWindow.SetQuerstion(strQuestion);
            this.childWindow.SetAnswer("");
            this.childWindow.Visibility = Visibility.Visible;
            this.childWindow.Show();
        }

        /// <summary>
        /// Forwards the dialog itself as sender. The event is null-checked here, unlike the other
        /// places that raise it.
        /// </summary>
        private void UserInputDone(object sender, EventArgs e)
        {
            if (this.WhiteboardObjectActionEvent != null)
            {
                this.WhiteboardObjectActionEvent(this.childWindow, new EventArgs());
            }
        }

        /// <summary>
        /// Puts focus back in the text box of a rectangle still marked as typing, so focus stays in
        /// the active box until another box takes it.
        /// </summary>
        public void OnTextBoxLostFocus(object sender, EventArgs e)
        {
            if (sender is eBook.Model.InteractiveTouchRectangleObject)
            {
                if ((sender as eBook.Model.InteractiveTouchRectangleObject).TxtBox != null)
                {
                    if ((sender as eBook.Model.InteractiveTouchRectangleObject).IsTyping == true)
                    {
                        (sender as eBook.Model.InteractiveTouchRectangleObject).TxtBox.Focus();
                    }
                }
            }
        }

        /// <summary>
        /// Attaches or detaches MouseUp for the left button only; the right-button route is
        /// unaffected. Each call with true adds another subscription, so two such calls make
        /// MouseUp run twice per release.
        /// </summary>
        public void CombineMouseUpEvent(bool isDo)
        {
            if (isDo)
            {
                this.MouseLeftButtonUp += MouseUp;
            }
            else
            {
                this.MouseLeftButtonUp -= MouseUp;
            }
        }
    }
}
