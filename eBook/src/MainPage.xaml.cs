/*
 * Part of a control that places itself by a center, an orientation and a radius, and that reacts
 * to outside input: manipulation deltas, console commands, framed socket messages, book sync
 * strings, zoom and scroll strings, and Kinect hand positions. Manipulation deltas go through the
 * relative Move, which clamps scale and position and then hands absolute values to the public
 * Move. The public Move stores Center, Orientation and Radius and rebuilds them into one
 * MatrixTransform. Text and byte commands are parsed here and passed on to page buttons, GoToPage,
 * procedure slices, mirror objects or other ExecuteSingleCommand overloads. Hand updates hit-test
 * the current slice's motherboard, and single-hand actions run only while the hand flag set by
 * ConsoleCommand is closed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using eBook.Utility;
using System.Windows.Interactivity;
using System.Net;
using System.Net.Sockets;
using System.Diagnostics;
using eBook.Buttons.ClickFunction;
using eBook.Resources;
using eBook.Model;
using System.Windows.Input.Manipulations;
using System.Windows.Media;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Browser;
using System.Security.Cryptography;


namespace eBook
{
    public partial class CalvaVo : UserControl
    {
        #region Move

        /// <summary>
        /// Performs movement relative to current position
        /// </summary>
        private void Move(Point manipulationOrigin, Vector deltaTranslation, double deltaRotationInRadians, double deltaScale)
        {
            // Touch input can lead to uncontrolable scaling, sometimes resulting 
            // in invalid zero or NaN values. Do not allow content to be smaller than 60x60 pixels.
            deltaScale = Math.Max(Math.Min(deltaScale, 240 / Radius), 60 / Radius);
            
            // The clamp above keeps Radius * deltaScale between 60 and 240. With Radius 100, a
            // requested deltaScale of 3 becomes 2.4 and 0.2 becomes 0.6. When translation is
            // allowed, the delta is corrected so rotation and scale pivot about the manipulation
            // origin. Otherwise the delta is zeroed, so only rotation and scale apply.
            if (CanTranslate)
            {
                AdjustTranslation(Center, manipulationOrigin, ref deltaTranslation, deltaRotationInRadians, deltaScale);
            }
            else
            {
                deltaTranslation = default(Vector);
            }

            // The proposed center is clamped into the parent's RenderSize and the delta is
            // recomputed from the clamped point, so the center cannot leave the parent. A parent
            // 800 wide turns a proposed X of 850 into 800. Without a UIElement parent no clamping
            // happens.
            UIElement parent = Parent as UIElement;
            if (parent != null)
            {
                Point newCenter = deltaTranslation + Center;
                Size size = parent.RenderSize;
                newCenter.X = Math.Max(0, Math.Min(newCenter.X, size.Width));
                newCenter.Y = Math.Max(0, Math.Min(newCenter.Y, size.Height));
                deltaTranslation = Vector.Subtruct(newCenter, Center);
            }

            // Orientation is kept in degrees, so the radian delta is converted before it is added;
            // π/2 becomes 90.
            double deltaRotationInDegrees = deltaRotationInRadians * 180 / Math.PI;

            // Here the deltas become absolute values: the moved center, the summed orientation and
            // the scaled radius.
            Move(deltaTranslation + Center, deltaRotationInDegrees + Orientation, Radius * deltaScale);
        }

        /// <summary>
        /// Finds the translation that puts the element's midpoint on center once the element is
        /// rotated by orientation about its RenderTransformOrigin. That origin is relative, so
        /// (0.5,0.5) on a 200x200 element becomes the pixel point (100,100). The unrotated midpoint
        /// is run through the rotation, and the result is taken from center with Vector.Subtruct.
        /// </summary>
        static Vector CalculateRenderOffset(Point center, double orientation, double width, double height, Point renderTransformOrigin)
        {
            Point actualTransformOrigin = new Point(width * renderTransformOrigin.X, height * renderTransformOrigin.Y);
            Matrix m = Matrix.Identity;
            MatrixHelper.RotateAt(ref m, orientation, actualTransformOrigin);

            Point currentPosition = m.Transform(
                                         new Point(width * 0.5,
                                                   height * 0.5));
            Vector offset = Vector.Subtruct(center, currentPosition);
            return offset;
        }

        /// <summary>
        /// Sets the absolute placement and rebuilds RenderTransform from it. Width and height are
        /// both the diameter, so radius 60 gives a 120x120 element.
        /// </summary>
        public void Move(Point center, double orientation, double radius)
        {
            Center = center;
            // Every placement clears the pivot. UpdatePivot(false) reads neither Center nor
            // Radius, so calling it before Radius is assigned changes nothing.
            UpdatePivot(false);
            Orientation = orientation;
            Radius = radius;

            Width = 2 * radius;
            Height = 2 * radius;

            Matrix m = Matrix.Identity;

            // A zero orientation skips the rotation step, but the offset is still applied.
            if (Orientation != 0)
            {
                MatrixHelper.Rotate(ref m, Orientation);
            }

            // The offset depends on the new Width and Height, so it must come after they are set
            // above.
            Vector offset = CalculateRenderOffset(Center, Orientation, Width, Height, RenderTransformOrigin);

            MatrixHelper.Translate(ref m, offset.X, offset.Y);

            RenderTransform =
                new MatrixTransform
                {
                    Matrix = m
                };
        }

        /// <summary>
        /// Adjusts translation vector to take into account current rotation and scale.
        /// </summary>
        static void AdjustTranslation(Point center, Point manipulationOrigin, ref Vector deltaTranslation, double deltaRotationInRadians, double deltaScale)
        {
            // translationToCenter links the manipulation origin to the center after this frame's
            // movement. Rotating or scaling it shows where the center must move so that the
            // content turns or grows about the touch point, and that change is added to the delta.
            Vector translationToCenter = Vector.Subtruct(center, manipulationOrigin) + deltaTranslation;

            if (deltaRotationInRadians != 0)
            {
                Vector p1 = translationToCenter;
                p1.Rotate(deltaRotationInRadians);
                deltaTranslation = deltaTranslation + (p1 - translationToCenter);
            }

            // Scale works on the unrotated translationToCenter, not on the rotated p1. With
            // translationToCenter (50,0) and deltaScale 2, p1 is (100,0) and deltaTranslation
            // grows by (50,0). A deltaScale of exactly 1 leaves the delta unchanged.
            if (deltaScale != 1)
            {
                Vector p1 = translationToCenter * deltaScale;
                deltaTranslation = deltaTranslation + (p1 - translationToCenter);
            }

        }

        /// <summary>
        /// Returns the manipulation kind stored in a toggle button's Tag when it is checked, and
        /// None otherwise. IsChecked must not be null, because Value on an empty Nullable throws.
        /// Tag must hold a Manipulations2D to unbox.
        /// </summary>
        static Manipulations2D GetManipulations(System.Windows.Controls.Primitives.ToggleButton checkbox)
        {
            return checkbox.IsChecked.Value ? (Manipulations2D)(checkbox).Tag : Manipulations2D.None;
        }

        /// <summary>
        /// Only translation and rotation are offered; the Scale flag is not included.
        /// </summary>
        private Manipulations2D SupportedManipulations
        {
            get
            {
                return Manipulations2D.None | Manipulations2D.Translate | Manipulations2D.Rotate;
            }
        }


        /// <summary>
        /// Page commands create the matching page button object and call click on it. Hand commands
        /// only set the flags that OnHandPositionUpdated reads. Matching ignores case because cmd
        /// is lowered first, and a null cmd throws at ToLower. Every call is logged with the
        /// lowered text, including unknown commands, which otherwise do nothing.
        /// </summary>
        public void ConsoleCommand(string cmd)
        {
            cmd = cmd.ToLower();
            switch (cmd)
            {
                case "pageup":
                    PrevPage p = new PrevPage();
                    p.click();
                    break;
                case "pagedown":
                    NextPage np = new NextPage();
                    np.click();
                    break;
                case "gotofirstpage":
                    CoverPage cp = new CoverPage();
                    cp.click();
                    break;
                case "gotolastpage":
                    BackCoverPage bcp = new BackCoverPage();
                    bcp.click();
                    break;
                case "righthandclosed":
                    rightHandClosed = true;
                    break;
                case "righthandopen":
                    rightHandClosed = false;
                    break;
                case "lefthandclosed":
                    leftHandClosed = true;
                    break;
                case "lefthandopen":
                    leftHandClosed = false;
                    break;
                default:
                    break;
            }
            silverlightWirteLog("ConsoleCommand:" + cmd);
           
        }

        
        /// <summary>
        /// Only gotopage acts. Zoom, drag and anything else are accepted and ignored.
        /// </summary>
        public void ConsoleCommand(string cmd, string[] args)
        {

            cmd = cmd.ToLower();
            switch (cmd)
            {
                case "zoom":
                    {
                        break;
                    }
                case "drag":
                    break;
                case "gotopage":
                    {
                        // The first argument must parse as a non-negative integer. {"12"} goes to
                        // page 12, while {"-3"} or {"x"} is dropped, and any extra arguments are
                        // ignored. A null args throws at Count().
                        if (args.Count() > 0)
                        {
                            int pageResult = -1;
                            if (int.TryParse(args[0], out pageResult))
                            {
                                if (pageResult > -1)
                                {
                                    // When a goto cannot run yet, the page is kept in
                                    // PendingGotopageCommand instead of being lost.
                                    if (CanAcceptGotoCmd)
                                    {
                                        GoToPage(pageResult);
                                    }
                                    else
                                        PendingGotopageCommand = pageResult;

                                }
                            }
                        }
                        break;

                    }


                default:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Puts this element above its Canvas siblings. The comparer sorts this element last and
        /// the others by ascending ZIndex, then ZIndex values are reassigned as 0..n-1. For A(z=5),
        /// this(z=0) and B(z=2), the order becomes B=0, A=1, this=2. A parent that is not a Canvas
        /// leaves everything unchanged.
        /// </summary>
        private void BringToFront()
        {
            Canvas panel = Parent as Canvas;
            if (panel == null) return;
            UIElement[] array = new UIElement[panel.Children.Count];
            panel.Children.CopyTo(array, 0);
            Array.Sort(array,
                       (e1, e2) => ReferenceEquals(e1, this) ? int.MaxValue :
                                   ReferenceEquals(e2, this) ? int.MinValue : Canvas.GetZIndex(e1) - Canvas.GetZIndex(e2));
            for (int i = 0; i < array.Length; i++)
            {
                Canvas.SetZIndex(array[i], i);
            }
        }

        /// <summary>
        /// With isPivotActive the manipulation processor pivots about the current Center and
        /// Radius, and false removes the pivot. Nothing happens when there is no processor.
        /// </summary>
        private void UpdatePivot(bool isPivotActive)
        {
            if (manipulationProcessor != null)
            {
                manipulationProcessor.Pivot =
                    isPivotActive
                    ? new ManipulationPivot2D
                    {
                        X = (float)Center.X,
                        Y = (float)Center.Y,
                        Radius = (float)Radius
                    }
                    : null;
            }

        }
        #endregion
        #region trigger
        /// <summary>
        /// Runs on each hand update. sender must be a Kinect.Hand whose RenderTransform is a
        /// TranslateTransform, and its X and Y give the hand's position in this control.
        /// </summary>
        public void OnHandPositionUpdated(object sender, EventArgs e)
        {
            UIElement clickedElement = null;
            Kinect.Hand h = sender as Kinect.Hand;
            TranslateTransform tranT = h.RenderTransform as TranslateTransform;
            double x = tranT.X;
            double y = tranT.Y;
            IProcedureSlice p = CurrentProject.ProcedureList.ProcedureSlice[CurrentProjectSliceIndex];
            if (p != null)
            {
                System.Diagnostics.Debug.WriteLine(p.GetType().ToString());
                DefaultMotherboard dmb = p.Motherboard as DefaultMotherboard;
                if (dmb != null)
                {

                    Rect r = GetRectOfUIElement(dmb, this);

                    double scaleX = 1, scaleY =1;
                    // Only the last ScaleTransform in the group counts, because each one found
                    // overwrites scaleX and scaleY. Without a TransformGroup the scale stays 1.
                    if (dmb.RenderTransform as TransformGroup != null)
                        foreach (var tt in (dmb.RenderTransform as TransformGroup).Children){
                            if (tt is ScaleTransform)
                            {
                                ScaleTransform st = (tt as ScaleTransform);
                                scaleX = st.ScaleX;
                                scaleY = st.ScaleY; 
                            }
                        }

                    // Moves the hand position into motherboard coordinates. The motherboard offset
                    // is removed, half of LeftHand's size is added for both hands, and the result
                    // is divided by the scale. For example, x 300, r.Left 100, LeftHand.Width 40
                    // and scaleX 2 give 110. The rectangle uses the unscaled RenderSize, which is
                    // why the scale is divided out here.
                    clickedElement = PlayFunction.GetSelectedItem(dmb, (x - r.Left + LeftHand.Width / 2) / scaleX, (y - r.Top + LeftHand.Height / 2) / scaleY);

                    (sender as Kinect.Hand).clickElement = clickedElement;

                    Point os = new Point(x- r.Left + LeftHand.Width / 2, y - r.Top + LeftHand.Height / 2);

                    // With nothing under the hand, the hand returns to its normal state.
                    if(clickedElement == null)
                        h.normal();
                    else{
                        //two hand
                        if ((clickedElement is InteractiveTouchRectangleObject && String.IsNullOrEmpty((clickedElement as InteractiveTouchRectangleObject).Answer)) || clickedElement is JumpRectangleObject)
                        {
                            // The check compares full runtime type names, so only slices of
                            // exactly MouseDragDropProcedureSlice, not subclasses, reach
                            // TwoHandCheck. This also requires h.counting() to return true, and it
                            // does not depend on the closed flags.
                            switch (p.GetType().ToString())
                            {
                                case "eBook.Model.MouseDragDropProcedureSlice":
                                    if(h.counting())
                                        TwoHandCheck(p as MouseDragDropProcedureSlice);
                                    break;
                            }

                        }

                        //single hand

                        if ("righthand".Equals(h.Tag) ? this.rightHandClosed : this.leftHandClosed)
                        {
                            // Single-hand actions need the closed flag for this hand. The right
                            // flag is used when Tag equals the string righthand, and the left flag
                            // for any other Tag. Exact runtime type names pick the action, and
                            // PictureScrollObject does nothing here.
                            switch (clickedElement.GetType().ToString())
                            {
                                case "eBook.Model.PictureScrollObject":
                                    break;
                                case "eBook.Model.ShadowStickresObject":
                                    (clickedElement as ShadowStickresObject).outerRectangle_MouseLeftButtonDown(this, null);
                                    break;
                                case "eBook.Model.AdditionalFileObject":
                                    (clickedElement as AdditionalFileObject).Launch();
                                    break;
                            }
                            // prevSelectedItem is updated only while the hand is closed, including
                            // for element types with no action.
                            prevSelectedItem = clickedElement;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Get the rectangle of certain UI element related to base ui element
        /// </summary>
        /// <param name="uieTarget">The UI element which you want to know its rectangle.</param>
        /// <param name="uieBase">The base UI element which the rectangle of target ui element refers to.</param>
        /// <returns></returns>
        public Rect GetRectOfUIElement(UIElement uieTarget, UIElement uieBase)
        {
            // The rectangle is the target's top-left corner mapped into the base's coordinates,
            // with the target's RenderSize. Under a scale or rotation it is therefore not the
            // on-screen bounding box.
            GeneralTransform gt1 = uieTarget.TransformToVisual(uieBase);
            Point p1 = gt1.Transform(new Point(0, 0));
            return new Rect(p1, uieTarget.RenderSize);
        
        }

        /// <summary>
        /// Acts only when both hands report isClick. Each hand's element is passed to setObject in
        /// both orders, and then both hands are reset to normal.
        /// </summary>
        public void TwoHandCheck(MouseDragDropProcedureSlice mddps)
        {
            if (LeftHand.isClick && RightHand.isClick)
            {
                mddps.setObject(LeftHand.clickElement, RightHand.clickElement);
                mddps.setObject(RightHand.clickElement, LeftHand.clickElement);
                LeftHand.normal();
                RightHand.normal();
            }
            
        }
        #endregion
        /// <summary>
        /// Does anything only when Config.ExtendCoverInSinglePage is set, and presentationProject
        /// must be a DefaultProject for the cast. With LastSliceIndex 10, sheet index 0 or 1 fills
        /// the left page and 9 or more fills the right. Above 2 the left dummy page is removed, and
        /// below 8 the right one is. At index 2 or 8 the matching dummy is left as it is.
        /// </summary>
        public void FillPage()
        {
            if (Config.ExtendCoverInSinglePage)
            {
                // The left page-turn mode and every other mode run the same steps.
                if (((DefaultProject)presentationProject).PageTurnMode == "left")
                {
                    if (flipContent.book.CurrentSheetIndex <= 1)
                    {
                        FillLeftPage();
                    }

                    if (flipContent.book.CurrentSheetIndex >= PlayFunction.PlayController.project.LastSliceIndex - 1)
                    {
                        FillRightPage();
                    }

                    if (flipContent.book.CurrentSheetIndex > 2)
                    {
                        if (dummyPageLeft != null)
                        {
                            CanvasBase.Children.Remove(dummyPageLeft);
                            dummyPageLeft = null;
                        }
                    }
                    if (flipContent.book.CurrentSheetIndex < PlayFunction.PlayController.project.LastSliceIndex - 2)
                    {
                        if (dummyPageRight != null)
                        {
                            CanvasBase.Children.Remove(dummyPageRight);
                            dummyPageRight = null;
                        }
                    }
                }
                else
                {
                    if (flipContent.book.CurrentSheetIndex <= 1)
                    {
                        FillLeftPage();
                    }

                    if (flipContent.book.CurrentSheetIndex >= PlayFunction.PlayController.project.LastSliceIndex - 1)
                    {
                        FillRightPage();
                    }

                    if (flipContent.book.CurrentSheetIndex > 2)
                    {
                        if (dummyPageLeft != null)
                        {
                            CanvasBase.Children.Remove(dummyPageLeft);
                            dummyPageLeft = null;
                        }
                    }
                    if (flipContent.book.CurrentSheetIndex < PlayFunction.PlayController.project.LastSliceIndex - 2)
                    {
                        if (dummyPageRight != null)
                        {
                            CanvasBase.Children.Remove(dummyPageRight);
                            dummyPageRight = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Splits msg on &lt;EOF&gt; terminators and runs each non-empty segment in order through
        /// the string overload. "a&lt;EOF&gt;&lt;EOF&gt;b&lt;EOF&gt;c" runs a and b; c is dropped
        /// because no marker follows it.
        /// </summary>
        internal void ExecuteSocketCMD(string msg)
        {
            string EOF = "<EOF>";
            string s = msg;
            List<string> list = new List<string>();
            while (s.IndexOf(EOF) != -1)
            {
                string temp = s.Substring(0, s.IndexOf(EOF));
                if (string.IsNullOrEmpty(temp) == false)
                {
                    list.Add(temp);
                }

                // The test is true whenever a marker was found, since the five-character marker
                // ends within the string. So s always moves past it and the loop ends.
                if (s.IndexOf(EOF) + 5 <= s.Length)
                {
                    s = s.Substring(s.IndexOf(EOF) + 5);
                }
            }

		    for(int index=0; index < list.Count; index++)
		    {
			    ExecuteSingleCommand(list[index]);
		    }
        }


        /// <summary>
        /// The current project must be a DefaultProject, since the cast result is used directly.
        /// After the notes are updated, the screenshot timer is set.
        /// </summary>
        public void FeedNoteXML(string str)
        {
            DefaultProject p = GetCurrentProject() as DefaultProject;
            p.UpdateAllNote(str);
            setScreenShotTimer();
        }
        /// <summary>
        /// The saved-notes message is not shown while silentSaveNote is set.
        /// </summary>
        public void SaveNoteXMLSuccessful()
        {
            if (!silentSaveNote)
            {
                eBook.Model.PlayFunction.AnimationMessageBox.CallShow(Localization.notesaved);
            }
        }


        /// <summary>
        /// Reads an 8-byte header: bytes 0–3 hold the command and bytes 4–7 the length. Each value
        /// comes from Text.GetIntegerValue and is converted from network (big-endian) to host byte
        /// order.
        /// </summary>
        public void ExecuteSingleCommand(byte[] msg)
        {
            int command = System.Net.IPAddress.NetworkToHostOrder(Text.GetIntegerValue(msg, 0, 4));
            int length = System.Net.IPAddress.NetworkToHostOrder(Text.GetIntegerValue(msg, 4, 4));
            byte[] bytecontent = msg.Skip(8).ToArray();
            // The payload keeps every byte after the header whatever the length value is; length
            // only chooses between that payload and null. A length field of 3 with 10 trailing
            // bytes still passes 10 bytes, and zero or a negative length passes null.
            if (length > 0)
                bytecontent = msg.Skip(8).ToArray();
            else
                bytecontent = null;
            ExecuteSingleCommand(command, bytecontent);
        }



        /// <summary>
        /// Expects "pageIndex,sliceName,content". Commas inside content are joined back, so
        /// "3,slideA,1,2,3" gives page 3, slice slideA and content "1,2,3". Null input, fewer than
        /// three fields or a non-numeric index return early.
        /// </summary>
        public void ExecuteSingleCommandBookSyncMessage(string BookSyncMessageStr)
        {
            if (BookSyncMessageStr == null)
                return;
            string[] strArray = BookSyncMessageStr.Split(new char[]{','});//page index, slice name, content
            if (strArray.Length < 3)
                return;
            int pageIndex;
            if (!int.TryParse(strArray[0], out pageIndex))//page index
                return;
            string sliceName = strArray[1];//slice name
            string content = strArray[2];
            for(int i=3;i<strArray.Length;i++)
            {
		        content = content+ ","+ strArray[i];
	        }//content

            // Page indexes outside the slice list are ignored.
            if (pageIndex > -1 && pageIndex < CurrentProject.ProcedureList.ProcedureSlice.Count)
            {
                IProcedureSlice p = CurrentProject.ProcedureList.ProcedureSlice[pageIndex];
                if(p!=null)
                {
                    if (p.SliceIdentifier == sliceName)
                    {
                        GeneralProcedureSlice g = p as GeneralProcedureSlice;
                        if (g != null)
                        {
                            // Slices whose ProcedureSliceType names the drag-and-drop type use the
                            // MouseDragDropProcedureSlice method. If that cast fails, the content
                            // is not applied.
                            if (g.ProcedureSliceType.Equals("eBook.Model.MouseDragDropProcedureSlice"))
                            {
                                MouseDragDropProcedureSlice mddps = p as MouseDragDropProcedureSlice;
                                if (mddps != null)
                                    mddps.syncWhiteBoradObject(content);
                            }
                            else
                                g.syncWhiteBoradObject(content);
                        }
                    }
                    else
                    {
                        // Only the first mirror object that exists and is not IsNull is checked,
                        // in the order scroll, video, rotation. If its identifier differs, the
                        // later ones are skipped and the message falls through to the image
                        // sections.
                        if (PlayFunction.MirrorPictureScrollObject != null && !PlayFunction.MirrorPictureScrollObject.IsNull)//handle scroll control
                        {
                            if (PlayFunction.MirrorPictureScrollObject.getIdentifier() == sliceName)
                            {
                                PlayFunction.MirrorPictureScrollObject.startSync(content);
                                return;
                            }
                        }
                        else if (PlayFunction.MirrorVideoObject != null && !PlayFunction.MirrorVideoObject.IsNull)//handle video control
                        {
                            if (PlayFunction.MirrorVideoObject.getIdentifier() == sliceName)
                            {
                                PlayFunction.MirrorVideoObject.startSync(content);
                                return;
                            }
                        }
                        else if (PlayFunction.MirrorRotationImageObject != null && !PlayFunction.MirrorRotationImageObject.IsNull)//handle rotation control
                        {
                            if (PlayFunction.MirrorRotationImageObject.getIdentifier() == sliceName)
                            {
                                PlayFunction.MirrorRotationImageObject.startSync(content);
                                return;
                            }
                        }

                        // Every ImageSection on the slice's motherboard receives the name and
                        // content.
                        DefaultMotherboard dmb = p.Motherboard as DefaultMotherboard;
                        if (dmb != null)
                        {
                            foreach (UIElement u in dmb.Children)
                            {
                                if (u is ImageSection)
                                {
                                    ImageSection image = u as ImageSection;
                                    image.syncWhiteBoradObject(sliceName,content);
                                }
                            }
                        }
                    }
                }
            }
        }

        #region handle Zoom and Drag
        /// <summary>
        /// Expects "scale;{x,y}", for example "0.8;{0,0}".
        /// </summary>
        void handleScaleAndScrollString(string s)
        {
            //0.8;{0,0}
            try
            {
                string[] strs = s.Split(';');
                string scaleStr = strs[0];

                double result = -1;
                // A scale of -1, like unparseable text, means no zoom change.
                if (!double.TryParse(scaleStr, out result)) result = -1;
                if (result != -1)
                {

                    PlayFunction.ZoomAnimationController.SetZoomRangeDirectly(result);
                    // && binds tighter than ||, so the shift resets when the new scale is 1 or
                    // when both environment scales are 1.
                    if (result == 1 || PlayFunction.CalvaVo.EnvironmentSetting.ScaleX == 1 && PlayFunction.CalvaVo.EnvironmentSetting.ScaleY == 1)
                        MakeBookFlipShift(0, 0);

                }
                // At slider value 1 the scroll part is skipped. Because this return is inside the
                // try, resetDragingValue at the end is not reached.
                if (ToolBar.Slider.Value == 1)
                {
                    return;
                }


                string ScrollStr = strs[1];

                //update scroll 
                ScrollStr = ScrollStr.Replace("{", "").Replace("}", "");
                string[] donePosition = ScrollStr.Split(',');
                // Exactly two comma-separated parts are needed once the braces are stripped.
                if (donePosition.Length == 2)
                {
                    double x = -1, y = -1;
                    // A failed TryParse leaves 0, not -1, so only a literal -1 blocks the shift.
                    // {12.5,-1} is ignored, while {abc,5} shifts to (0,5).
                    double.TryParse(donePosition[0], out x);
                    double.TryParse(donePosition[1], out y);
                    if (x != -1 && y != -1)
                    {
                        MakeBookFlipShift(x, y);
                    }
                }

            }
            catch (Exception ex)
            {
                Utilities.Log(ex.Message + ex.StackTrace);
            }
            // Also reached after a logged failure. A string with no ';' throws at strs[1], is
            // logged, and then the dragging value is still reset.
            PlayFunction.resetDragingValue();
        }

        #endregion
       
        /// <summary>
        /// On every ImageSection of the current slice, skips the animations named by each
        /// ';'-separated identifier. Empty segments, such as one from a trailing ';', are passed as
        /// well. A slice that is not general does nothing, and errors such as a null motherboard
        /// are logged instead of thrown.
        /// </summary>
        void handleAnimationsString(string AnimationsString)
        {
            try
            {
                string[] strs = AnimationsString.Split(';');
                IProcedureSlice ps = CurrentProject.ProcedureList.ProcedureSlice[CurrentProject.CurrentSliceIndex];
                if (ps is GeneralProcedureSlice)
                {
                    GeneralProcedureSlice gps = ps as GeneralProcedureSlice;
                    DefaultMotherboard dmb = gps.Motherboard as DefaultMotherboard;
                    foreach (UIElement u in dmb.Children)
                    {
                        if (u is ImageSection)
                        {
                            ImageSection image = u as ImageSection;
                            foreach (var value in strs)
                            {
                                image.skipAnimationByIdentifier(value);
				            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Utilities.Log(ex.Message + ex.StackTrace);
            }
        }


    }
}
