/*
 * Builds a practice-mode board canvas and turns pointer, key and dialog input on its child objects
 * into WhiteboardObjectActionEvent and MouseUpEvent raises. The slice-type constructor sizes the
 * board, adds three guide lines and wires the mouse handlers. LoadMotherboardSectionObjects then
 * builds one section canvas per XML section element, choosing the section class from its formatter
 * string. MouseDown, OnMouseMove and MouseUp share the press point, the button-down flag and the
 * hit-tested element, so a press must come before the move and release it pairs with. For the
 * drag-drop slice type during play, a red line from the press point and a blue crosshair follow
 * the pointer until release.
 */
using eBook.Control;
using eBook.Model;
using eBook.Utility;
using eBook.Utility.EventArgsTypes;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Xml.Linq;

namespace eBook.Model
{
    /// <summary>
    /// Each section it loads is added to its own Children, so hit tests and the scans in the
    /// handlers and in checkNeedScreenShot look only at those sections and their direct children.
    /// </summary>
    public class PracticeMotherboard : DefaultMotherboard, IMotherboard
    {

        /// <summary>
        /// Press position in board coordinates, captured in MouseDown; it is the fixed start point
        /// of the red drag line.
        /// </summary>
        double Clicked_X;
        double Clicked_Y;
        /// <summary>
        /// Element hit-tested under the pointer on press and again on release; during loading it is
        /// also set to the last interactive touch rectangle found.
        /// </summary>
        UIElement selectedItem = null;
        bool IsMoving = false;
        /// <summary>
        /// Gates drag-line updates in OnMouseMove and the MouseUpEvent raise in MouseUp; it is
        /// cleared for click-only objects so their release reports no drag.
        /// </summary>
        bool IsMouseLeftButtonDown = false;
        /// <summary>
        /// Red line from the press point to the current pointer position.
        /// </summary>
        Line dragLine = null;
        /// <summary>
        /// The vertical and horizontal blue lines together form a crosshair spanning the whole
        /// board through the pointer.
        /// </summary>
        Line vdragLine = null;
        Line hdragLine = null;

        /// <summary>
        /// Created on the first ShowInputDialog call and reused by later calls.
        /// </summary>
        ChildWindowUserInput childWindow=null;
        /// <summary>
        /// Set while loading an interactive slice that contains touch rectangles; while true,
        /// ShowInputDialog shows nothing.
        /// </summary>
        bool hasInteractiveRectangle = false;

        /// <summary>
        /// The slice type must be set before Initial and before sections are loaded, because
        /// sections and handlers compare it with slice type names.
        /// </summary>
        public PracticeMotherboard(string _sliceType)
        {
            Debug.WriteLine("[PracticeMB]: " + _sliceType);
            this._procedureSliceType = _sliceType;
            Initial();
            // Each handler is removed before it is added, so every event ends up with exactly one
            // subscription to it.
            base.MouseLeftButtonDown -= new MouseButtonEventHandler(MouseDown);
            base.MouseMove -= new MouseEventHandler(OnMouseMove);
            base.MouseLeftButtonUp -= new MouseButtonEventHandler(MouseUp);
            base.MouseRightButtonDown -= new MouseButtonEventHandler(MouseRightDown);
            base.MouseRightButtonUp -= new MouseButtonEventHandler(MouseRightUp);

            base.MouseLeftButtonDown += new MouseButtonEventHandler(MouseDown);
            base.MouseLeftButtonUp += new MouseButtonEventHandler(MouseUp);
            base.MouseRightButtonDown += new MouseButtonEventHandler(MouseRightDown);
            base.MouseRightButtonUp += new MouseButtonEventHandler(MouseRightUp);
            base.MouseMove += new MouseEventHandler(OnMouseMove);

        }

        /// <summary>
        /// This path sets no slice type and wires no mouse handlers; LoadXML replaces the default
        /// size from Initial with the size stored in the XML.
        /// </summary>
        public PracticeMotherboard(System.Xml.Linq.XElement el)
        {
            Initial();
            LoadXML(el);
        }

        /// <summary>
        /// Sizes the board from the play control settings and creates the three guide lines as
        /// children, so both constructors start with the same drawing layer.
        /// </summary>
        private void Initial()
        {
            double ControlBarHeight = 30;
            if (ControlBarHeight <= 0)
                ControlBarHeight = 30;
            this.Width = PlayFunction.PlayControlProperty.MotherboardWidth;
            this.Height = PlayFunction.PlayControlProperty.MotherboardHeight;

            // Only the width and height of _Bounds are set here; the crosshair lines use them as
            // their full span.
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
            Children.Add(dragLine);
            Children.Add(vdragLine);
            Children.Add(hdragLine);

            // Z-index 12 draws the guide lines above any sibling with a lower z-index.
            Canvas.SetZIndex(dragLine, 12);
            Canvas.SetZIndex(vdragLine, 12);
            Canvas.SetZIndex(hdragLine, 12);
        }

        /// <summary>
        /// Every attribute read with .Value except ThumbnailImage is required, because
        /// XElement.Attribute returns null for a missing name and .Value on null throws.
        /// </summary>
        public void LoadXML(XElement el)
        {
            _FormatterType = el.Attribute("FormatterType").Value;
            _Type = el.Attribute("Type").Value;
            _BackgroundImage = el.Attribute("BackgroundImage").Value;
            if (el.Attribute("ThumbnailImage") != null)
                _ThumbnailImage = el.Attribute("ThumbnailImage").Value;
            _Name = el.Attribute("Name").Value;
            _Comment = el.Attribute("Comment").Value;

            // A local Rect is filled first and then assigned to the field in one step, so position
            // and size change together.
            Rect _Bounds = new Rect();
            // Numbers are parsed with PlayFunction.CurrentCultureInfo, so the decimal separator in
            // the XML has to match that culture.
            _Bounds.X = double.Parse(el.Attribute("Bounds.Location.X").Value, PlayFunction.CurrentCultureInfo);
            _Bounds.Y = double.Parse(el.Attribute("Bounds.Location.Y").Value, PlayFunction.CurrentCultureInfo);
            _Bounds.Width = double.Parse(el.Attribute("Bounds.Size.Width").Value, PlayFunction.CurrentCultureInfo);
            _Bounds.Height = double.Parse(el.Attribute("Bounds.Size.Height").Value, PlayFunction.CurrentCultureInfo);
            this._Bounds = _Bounds;
            this.Width = _Bounds.Width;
            this.Height = _Bounds.Height;

            // The loaded size is kept separately as the origin size, apart from Width and Height,
            // which may change later.
            originMotherboardWidth = _Bounds.Width;
            originMotherboardHeight = _Bounds.Height;
        }

        /// <summary>
        /// Makes two passes over the section elements: the first only sets hasTextSection, and the
        /// second builds the sections in document order.
        /// </summary>
        public void LoadMotherboardSectionObjects(XElement xElement, int SliceIndex)
        {
            IEnumerable<XElement> sourceElements = xElement.Element("MotherboardSectionObjectList").Elements("MotherboardSectionObject");
            foreach (XElement xElementChild in sourceElements)
            {
                // A text section counts only when its Rtf attribute is non-empty; a missing Rtf
                // attribute throws here.
                if (xElementChild.Attribute("FormatterType").Value == "Dorsatro.AddIns.Motherboard.TextSectionObjectFormatter")
                {
                    if (!string.IsNullOrEmpty(xElementChild.Attribute("Rtf").Value))
                        hasTextSection = true;
                }
            }
            // Each case adds the new section to Children before calling Initial, LoadXML and
            // DrawObject on it; formatter types without a case are skipped.
            ISection section = null;
            foreach (XElement xElementChild in sourceElements)
            {
                switch (xElementChild.Attribute("FormatterType").Value)
                {
                    case @"Dorsatro.AddIns.Motherboard.ImageSectionObjectFormatter":
                        // SliceIndex is assigned before loading, so the image section already has
                        // it while it loads and draws.
                        section = new PracticeImageSection(_procedureSliceType);
                        (section as PracticeImageSection).SliceIndex = SliceIndex;
                        this.Children.Add(section as Canvas);
                        (section as PracticeImageSection).Initial();
                        (section as PracticeImageSection).LoadXML(xElementChild);
                        (section as PracticeImageSection).DrawObject();
                        // With the V2 whiteboard flag set, the whiteboard XML is only stored on
                        // the section, and objects are not created here.
                        if(!Config.loadReleaseWhiteBoardObjectV2)
                            (section as PracticeImageSection).LoadWhiteboard(xElementChild);
                        else
                            (section as PracticeImageSection).thisWBxElement = xElementChild;
                        // Only interactive slices look for touch rectangles, which decide whether
                        // ShowInputDialog is suppressed.
                        if (_procedureSliceType == typeof(InteractiveProcedureSlice).ToString())
                        {
                            if (Config.loadReleaseWhiteBoardObjectV2)
                            {
                                // In V2 mode the objects do not exist yet, so the XML is scanned;
                                // this assumes every image section has Whiteboard and
                                // WhiteboardObjectList elements.
                                foreach (XElement _wbxElement in xElementChild.Element("Whiteboard").Element("WhiteboardObjectList").Elements("WhiteboardObject"))
                                {
                                    if (_wbxElement.Attribute("FormatterType").Value == "Dorsatro.AddIns.Whiteboard.InteractiveTouchRectangleObjectFormatter")
                                    {
                                        hasInteractiveRectangle = true;
                                    }
                                }

                            }
                            else
                            {
                                // In the eager mode the loaded children are scanned, and each
                                // rectangle's text box events are hooked; removing each handler
                                // first prevents a second subscription.
                                foreach (UIElement item in (section as PracticeImageSection).Children)
                                {
                                    if (item is InteractiveTouchRectangleObject)
                                    {
                                        // After the loop, selectedItem holds the last touch
                                        // rectangle in child order.
                                        this.selectedItem = item;
                                        (item as InteractiveTouchRectangleObject).OnTextBoxKeyDownEvent -= new EventHandler(InteractiveTouchRectangleObject_KeyDown);
                                        (item as InteractiveTouchRectangleObject).OnTextBoxKeyDownEvent += new EventHandler(InteractiveTouchRectangleObject_KeyDown);

                                        (item as InteractiveTouchRectangleObject).OnTextBoxGotFocusEvent -= new EventHandler(OnTextBoxGotFocus);
                                        (item as InteractiveTouchRectangleObject).OnTextBoxGotFocusEvent += new EventHandler(OnTextBoxGotFocus);
                                        hasInteractiveRectangle = true;
                                    }
                                }
                            }
                        }
                        // continue inside the switch moves on to the next section element.
                        continue;
                    case @"Dorsatro.AddIns.Motherboard.TextSectionObjectFormatter":
                        section = new PracticeTextSection(_procedureSliceType);
                        this.Children.Add(section as Canvas);
                        (section as PracticeTextSection).Initial();
                        (section as PracticeTextSection).LoadXML(xElementChild);
                        (section as PracticeTextSection).DrawObject();

                        continue;
                    case @"Dorsatro.AddIns.Motherboard.LightableKeyboardSectionObjectFormatter":
                        // Keyboard sections are not built for frame, drag-drop or interactive
                        // slices; for those types the element is skipped.
                        if (_procedureSliceType != typeof(FrameProcedureSlice).ToString() && _procedureSliceType != typeof(MouseDragDropProcedureSlice).ToString() && _procedureSliceType != typeof(InteractiveProcedureSlice).ToString())
                        {
                            Debug.WriteLine("Load Keyboard...");
                            section = new PracticeLightableKeyboardSection(_procedureSliceType);
                            this.Children.Add(section as Canvas);
                            (section as PracticeLightableKeyboardSection).Initial();
                            (section as PracticeLightableKeyboardSection).LoadXML(xElementChild);
                            (section as PracticeLightableKeyboardSection).DrawObject();
                            (section as PracticeLightableKeyboardSection).LoadWhiteboard(xElementChild);
                            // Each key press and each knob turn on this keyboard is forwarded as a
                            // whiteboard action, with the key or knob as sender.
                            foreach (UIElement keyboardDrawElement in (section as PracticeLightableKeyboardSection).Children)
                            {
                                if (keyboardDrawElement is LightableKeyboardButtonObject)
                                {
                                    (keyboardDrawElement as LightableKeyboardButtonObject).OnButtonPressed += new EventHandler(LightableKeyboardButtonObject_MouseLeftButtonDown);
                                }
                                if (keyboardDrawElement is KnobObject2)
                                {
                                    KnobObject2 _knob = keyboardDrawElement as KnobObject2;
                                    _knob.HasTurned += new EventHandler(KnobObject_Turned);
                                }
                            }
                        }
                        continue;
                    // Video and FLV sections are both built as PracticeVideoSection.
                    case @"Dorsatro.AddIns.Motherboard.VideoSectionObjectFormatter":
                        section = new PracticeVideoSection();
                        this.Children.Add(section as Canvas);
                        (section as PracticeVideoSection).Initial();
                        (section as PracticeVideoSection).LoadXML(xElementChild);
                        (section as PracticeVideoSection).DrawObject();
                        continue;
                    case @"Dorsatro.AddIns.Motherboard.FlvSectionObjectFormatter":
                        section = new PracticeVideoSection();
                        this.Children.Add(section as Canvas);
                        (section as PracticeVideoSection).Initial();
                        (section as PracticeVideoSection).LoadXML(xElementChild);
                        (section as PracticeVideoSection).DrawObject();
                        continue;
                    // Flash sections follow the same add, Initial, LoadXML and DrawObject order as
                    // the other sections.
                    case @"Dorsatro.AddIns.Motherboard.FlashSectionObjectFormatter":
                        section = new PracticeFlashSection();
                        this.Children.Add(section as Canvas);
                        (section as PracticeFlashSection).Initial();
                        (section as PracticeFlashSection).LoadXML(xElementChild);
                        (section as PracticeFlashSection).DrawObject();
                        continue;
                }
            }
        }

        /// <summary>
        /// Passes the pressed key object on as the action sender, with empty event arguments.
        /// </summary>
        void LightableKeyboardButtonObject_MouseLeftButtonDown(object sender, EventArgs e)
        {
            WhiteboardObjectActionEvent(sender, EventArgs.Empty);
        }
        /// <summary>
        /// A right-button press is marked handled so it stops routing, then it runs the same logic
        /// as a left press.
        /// </summary>
        void MouseRightDown(object sender, MouseButtonEventArgs e)
        {
            if (!PlayFunction.IsPracticeModeReady)
                return;
            e.Handled = true;
            this.MouseDown(sender, e);
        }
        /// <summary>
        /// The right-button release mirrors MouseUp in the same way.
        /// </summary>
        void MouseRightUp(object sender, MouseButtonEventArgs e)
        {
            if (!PlayFunction.IsPracticeModeReady)
                return;
            e.Handled = true;
            this.MouseUp(sender, e);
        }
        /// <summary>
        /// Does nothing until practice mode is ready, then records the press, sets up the guide
        /// lines and dispatches on the element under the pointer.
        /// </summary>
        void MouseDown(object sender, MouseEventArgs e)
        {

            Debug.WriteLine("PracticeMotherboard  MouseDown");
            if (!PlayFunction.IsPracticeModeReady)
                return;
            bool AnyAdditionalIsVisable = false;
            // When an additional-file object sent the press, every other single-select additional
            // file in the image sections is hidden; if any of them had a visible display window,
            // the press goes no further.
            if (sender is AdditionalFileObject)
            {
                AdditionalFileObject originAF = sender as AdditionalFileObject;
                foreach (UIElement item in this.Children)
                {
                    if (item is ImageSection)
                    {
                        foreach (UIElement subitem in (item as ImageSection).Children)
                        {
                            if (subitem is AdditionalFileObject && subitem != originAF)
                            {
                                AdditionalFileObject _AF = subitem as AdditionalFileObject;
                                bool _needHide = true;
                                if (_AF.DisplayWindow != null)
                                {
                                    if (_AF.DisplayWindow.Visibility == Visibility.Visible)
                                    {
                                        AnyAdditionalIsVisable = true;
                                    }
                                }
                                if (_needHide && _AF.SingleSelect)
                                    _AF.Hidden();
                            }
                        }
                    }
                }
            }
            // Stopping here means a press made while another file window is open does not reach
            // objects or start a drag.
            if (AnyAdditionalIsVisable)
                return;

            IsMouseLeftButtonDown = true;

            // The press point is stored for OnMouseMove, which keeps it as the start of the red
            // line.
            this.Clicked_X = e.GetPosition(this).X;
            this.Clicked_Y = e.GetPosition(this).Y;

            // All three lines are collapsed onto the press point. Example: a press at (120, 80) on
            // an 800x600 board gives a red line from (120,80) to (120,80), a horizontal line from
            // (0,80) to (800,80) and a vertical line from (120,0) to (120,600).
            if (this._procedureSliceType == typeof(MouseDragDropProcedureSlice).ToString()
                && PlayFunction.playState == PlayState.Playing)
            {
                dragLine.X1 = Clicked_X;
                dragLine.Y1 = Clicked_Y;
                dragLine.X2 = Clicked_X;
                dragLine.Y2 = Clicked_Y;
                hdragLine.X1 = 0;
                hdragLine.Y1 = Clicked_Y;
                hdragLine.X2 = _Bounds.Width;
                hdragLine.Y2 = Clicked_Y;
                vdragLine.X1 = Clicked_X;
                vdragLine.Y1 = 0;
                vdragLine.X2 = Clicked_X;
                vdragLine.Y2 = _Bounds.Height;
                // Line and crosshair are shown only when their setting is on and no picture object
                // is being dragged.
                if (ShowLineAtMouseDragging && !this.DraggingWithPictureObject)
                    dragLine.Visibility = Visibility.Visible;
                else
                    dragLine.Visibility = Visibility.Collapsed;

                if (ShowCrossAtMouseDragging && !this.DraggingWithPictureObject)
                {
                    vdragLine.Visibility = Visibility.Visible;
                    hdragLine.Visibility = Visibility.Visible;
                }
                else
                {
                    vdragLine.Visibility = Visibility.Collapsed;
                    hdragLine.Visibility = Visibility.Collapsed;
                }
                // When the controller blocks user reaction, all guide lines stay hidden whatever
                // the settings say.
                if (!PlayFunction.PlayController.CanUserReaction)
                {
                    dragLine.Visibility = Visibility.Collapsed;
                    vdragLine.Visibility = Visibility.Collapsed;
                    hdragLine.Visibility = Visibility.Collapsed;
                }
            }

            //  清運作位置
            Canvas.SetTop(this, 0);
            Canvas.SetLeft(this, 0);

            // Hit-tests the press point; a null result leads to the empty-area branch below.
            selectedItem = PlayFunction.GetSelectedItem(this, e.GetPosition(this).X, e.GetPosition(this).Y);

            if (selectedItem != null)
            {

                // The type checks are separate ifs rather than else-ifs, so every matching check
                // runs.
                if (selectedItem is ShadowStickresObject)
                {
                    (selectedItem as ShadowStickresObject).animationStart();
                }
                // Jump rectangles, additional files and keyboard keys clear the button-down flag,
                // so their release raises no MouseUpEvent.
                if (selectedItem is JumpRectangleObject)
                {
                    IsMouseLeftButtonDown = false;
                    WhiteboardObjectActionEvent(selectedItem, EventArgs.Empty);
                }
                if (selectedItem is AdditionalFileObject)
                {
                    IsMouseLeftButtonDown = false;
                    WhiteboardObjectActionEvent(selectedItem, EventArgs.Empty);
                }
                if (selectedItem is InteractiveTouchRectangleObject || selectedItem is ExamFinishRectangleObject)///新增 *兩種*物件
                {
                    WhiteboardObjectActionEvent(selectedItem, EventArgs.Empty);
                }

                if (selectedItem is TouchRectangleObject)
                {
                    WhiteboardObjectActionEvent(selectedItem, EventArgs.Empty);
                }
                if (selectedItem is LimitedRangeObject)
                {
                    WhiteboardObjectActionEvent(selectedItem, EventArgs.Empty);
                }

                if (selectedItem is LightableKeyboardButtonObject)
                {
                    IsMouseLeftButtonDown = false;
                    WhiteboardObjectActionEvent(selectedItem, EventArgs.Empty);
                }

                if (selectedItem is PictureObject)
                {
                    WhiteboardObjectActionEvent(selectedItem, EventArgs.Empty);
                }
                // A picture scroll object is made the mouse event receiver, so the pointer events
                // that follow go to it.
                PictureScrollObject scrollObject = selectedItem as PictureScrollObject;
                if (scrollObject != null)
                {
                    MouseEventReceiver = scrollObject;
                }
                // An introduction object's layer canvas is detached from any current parent and
                // then placed in the first image section, replacing the previous introduction
                // window.
                IntroductionObject introductionObject = selectedItem as IntroductionObject;
                if (introductionObject != null)
                {
                    bool set = false;
                    if ((introductionObject.LayerCanvas.Parent) != null)
                    {
                        Canvas fp = (introductionObject.LayerCanvas.Parent as Canvas);
                        (fp).Children.Remove(introductionObject.LayerCanvas);
                    }
                    foreach (UIElement item in this.Children)
                    {
                        if (item is ImageSection)
                        {
                            ImageSection section = item as ImageSection;
                            if (IntroductionWindow != null)
                            {
                                if ((section).Children.Contains(IntroductionWindow))
                                {
                                    (section).Children.Remove(IntroductionWindow);
                                }
                                IntroductionWindow = null;
                                System.GC.Collect();
                            }

                            IntroductionWindow = new Canvas();
                            IntroductionWindow = introductionObject.LayerCanvas;
                            (section).Children.Add(IntroductionWindow);
                            introductionObject.PopWinwodow();
                            // Only the first image section found receives the layer canvas.
                            break;
                        }
                    }

                    System.GC.Collect();

                }
            }
            else
            {
                // In knob slices an empty press does nothing; otherwise drag-drop play keeps the
                // button-down flag and raises the action with a null sender, and any other state
                // raises it with the original sender.
                if (_procedureSliceType != typeof(KnobProcedureSlice).ToString())
                {
                    if (_procedureSliceType == typeof(MouseDragDropProcedureSlice).ToString() && PlayFunction.playState == PlayState.Playing)
                    {
                        IsMouseLeftButtonDown = true;
                        WhiteboardObjectActionEvent(null, EventArgs.Empty);
                    }
                    else
                    {
                        IsMouseLeftButtonDown = false;
                        WhiteboardObjectActionEvent(sender, EventArgs.Empty);
                    }
                }
            }
        }
        /// <summary>
        /// The same handler is also attached to MouseEnter by Delegate.
        /// </summary>
        void OnMouseMove(object sender, MouseEventArgs e)
        {
            if (!PlayFunction.IsPracticeModeReady)
                return;
            if (IsMouseLeftButtonDown)
            {
                // The drag end sits 5 pixels up and left of the pointer: a pointer at (200, 150)
                // gives (195, 145).
                double drag_X = e.GetPosition(this).X - 5;
                double drag_Y = e.GetPosition(this).Y - 5;
                // Only in drag-drop play are the red line and crosshair moved to the drag point;
                // the press point stays as the red line's start.
                if (this._procedureSliceType == typeof(MouseDragDropProcedureSlice).ToString() && PlayFunction.playState == PlayState.Playing)
                {
                    dragLine.X1 = Clicked_X;
                    dragLine.Y1 = Clicked_Y;
                    dragLine.X2 = drag_X;
                    dragLine.Y2 = drag_Y;
                    hdragLine.X1 = 0;
                    hdragLine.Y1 = drag_Y;
                    hdragLine.X2 = _Bounds.Width;
                    hdragLine.Y2 = drag_Y;
                    vdragLine.X1 = drag_X;
                    vdragLine.Y1 = 0;
                    vdragLine.X2 = drag_X;
                    vdragLine.Y2 = _Bounds.Height;
                }
            }
        }

        /// <summary>
        /// The guide lines are hidden on every release once practice mode is ready, even outside
        /// drag-drop play.
        /// </summary>
        void MouseUp(object sender, MouseEventArgs e)
        {
            if (!PlayFunction.IsPracticeModeReady)
                return;
            dragLine.Visibility = Visibility.Collapsed;
            vdragLine.Visibility = Visibility.Collapsed;
            hdragLine.Visibility = Visibility.Collapsed;
            if (this._procedureSliceType == typeof(MouseDragDropProcedureSlice).ToString()
                && PlayFunction.playState == PlayState.Playing)
            {
                // An exact IntroductionObject type match from the press ends the release here;
                // subclasses are not caught by this check.
                if (selectedItem != null)
                    if (selectedItem.GetType() == typeof(IntroductionObject))
                        return;
                if (IsMouseLeftButtonDown)
                {
                    Debug.WriteLine("MouseUp");
                    // The release point is hit-tested again, so MouseUpEvent reports the element
                    // under the release point rather than the one pressed.
                    selectedItem = PlayFunction.GetSelectedItem(this, e.GetPosition(this).X, e.GetPosition(this).Y);
                    // The release position is sent as Data[0] = x and Data[1] = y in board
                    // coordinates.
                    Double[] points = new Double[2];
                    points[0] = e.GetPosition(this).X;
                    points[1] = e.GetPosition(this).Y;
                    MouseUpEvent(selectedItem, new DoubleArrayEventArgs() { Data = points });

                }

            }

        }
        /// <summary>
        /// Only the Enter key raises the action, with the sending object as sender.
        /// </summary>
        public void InteractiveTouchRectangleObject_KeyDownWithEnter(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter)
            {
                WhiteboardObjectActionEvent(sender, EventArgs.Empty);
            }
        }
        public void InteractiveTouchRectangleObject_KeyDown(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Keeps one rectangle in typing mode: every rectangle in the image sections loses IsTyping
        /// and its lost-focus handler, then the focused one gets both.
        /// </summary>
        void OnTextBoxGotFocus(object sender, EventArgs e)
        {
            InteractiveTouchRectangleObject Obj = sender as InteractiveTouchRectangleObject;
            if (Obj != null)
            {
                if (Obj.TxtBox != null)
                {
                    foreach (UIElement item in this.Children)
                    {
                        ImageSection section = item as ImageSection;
                        if (section != null)
                        {
                            foreach (UIElement subItem in section.Children)
                            {
                                InteractiveTouchRectangleObject olditem = subItem as InteractiveTouchRectangleObject;
                                if (olditem != null)
                                {
                                    if (olditem.TxtBox != null)
                                    {
                                        olditem.IsTyping = false;
                                        olditem.OnTextBoxLostFocusEvent -= new EventHandler(OnTextBoxLostFocus);
                                    }
                                }

                            }
                        }
                    }
                    Obj.IsTyping = true;
                    // The loop above also removed this handler from Obj, so after this line it
                    // holds a single subscription.
                    Obj.OnTextBoxLostFocusEvent += new EventHandler(OnTextBoxLostFocus);
                }


            }
        }
        /// <summary>
        /// Forwards a knob turn with the knob as sender.
        /// </summary>
        void KnobObject_Turned(object sender, EventArgs e)
        {
            WhiteboardObjectActionEvent(sender, EventArgs.Empty);
        }
        /// <summary>
        /// Shown only when loading found no interactive touch rectangle; the question and default
        /// answer are set again on every call.
        /// </summary>
        public override void ShowInputDialog(string strQuestion, string answerDefaultValue)
        {
            if (!hasInteractiveRectangle)
            {
                if (childWindow == null)
                {
                    childWindow = new ChildWindowUserInput();
                    // Removing the handler first keeps one subscription on the new window.
                    childWindow.UserInputEvent -= new EventHandler(UserInputDone);
                    childWindow.UserInputEvent += new EventHandler(UserInputDone);
                }
                childWindow.SetQuerstion(strQuestion);
                childWindow.SetAnswer(answerDefaultValue);
                childWindow.Visibility = Visibility.Visible;
                childWindow.Show();
            }
        }
        /// <summary>
        /// The dialog window itself is the sender, and the raise happens only when the event has
        /// subscribers.
        /// </summary>
        void UserInputDone(object sender, EventArgs e)
        {
            if (WhiteboardObjectActionEvent != null)
            {
                WhiteboardObjectActionEvent(childWindow, EventArgs.Empty);
            }
        }
        /// <summary>
        /// While the rectangle is still marked as typing, losing focus sends focus straight back to
        /// its text box; OnTextBoxGotFocus on another rectangle clears that mark.
        /// </summary>
        public void OnTextBoxLostFocus(object sender, EventArgs e)
        {
            InteractiveTouchRectangleObject Obj = sender as InteractiveTouchRectangleObject;
            if (Obj != null)
            {
                if (Obj.TxtBox != null)
                {
                    if (Obj.IsTyping)
                    {
                        Obj.TxtBox.Focus();
                    }
                }
            }
        }


        /// <summary>
        /// Hooks the base class's press and release handlers and reuses OnMouseMove for MouseEnter;
        /// removing each first lets repeated calls leave one subscription each.
        /// </summary>
        public void Delegate()
        {
            base.MouseLeftButtonDown -= new MouseButtonEventHandler(MouseLeftButton_Down);
            base.MouseLeftButtonDown += new MouseButtonEventHandler(MouseLeftButton_Down);
            base.MouseEnter -= new MouseEventHandler(OnMouseMove);
            base.MouseEnter += new MouseEventHandler(OnMouseMove);
            base.MouseLeftButtonUp -= new MouseButtonEventHandler(OnMouseUp);
            base.MouseLeftButtonUp += new MouseButtonEventHandler(OnMouseUp);
        }

        /// <summary>
        /// Each call with true adds one more MouseUp subscription, and each call with false removes
        /// one.
        /// </summary>
        public void CombineMouseUpEvent(bool isDo)
        {
            if (isDo)
            {
                base.MouseLeftButtonUp += new MouseButtonEventHandler(MouseUp);
            }
            else
            {
                base.MouseLeftButtonUp -= new MouseButtonEventHandler(MouseUp);
            }
        }

        /// <summary>
        /// Returns true on the first PhotoObject found either as a direct child or as a direct
        /// child of an image section; deeper levels are not searched.
        /// </summary>
        public bool checkNeedScreenShot()
        {
            foreach (UIElement item in base.Children)
            {
                if (item is ImageSection)
                {
                    foreach (UIElement subitem in (item as ImageSection).Children)
                    {
                        if (subitem is eBook.Model.ObjectV2.PhotoObject)
                            return true;
                    }
                }
                if (item is eBook.Model.ObjectV2.PhotoObject)
                    return true;
            }
            return false;
        }
    }
}
