/*
 * Runs a two-page flip-book presentation in which project.CurrentSliceIndex and the FlipContent
 * sheet index are kept in step. PlayNext and PlayPrev either start a flip animation or set
 * CurrentSliceIndex directly. ProcedureSliceIndexChanged, subscribed to
 * PlayFunction.OnBookSheetIndexChanged, maps the new sheet back to a slice index and clears
 * isPageTurning. LoadNextProcedureSlice then rebuilds the spread. It attaches boards close to the
 * current slice to flip.pages, parks the others off-screen, re-wires hints, Flash and video for
 * the current slice and its facing partner, and resets sizes. The partner is found by parity: an
 * odd index pairs with the next slice and an even index with the previous one. In "right"
 * PageTurnMode the flip page index is mirrored as LastSliceIndex minus the slice index.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Resources;
using eBook.Resources;
using eBook.Utility;
using eBook.Model;
using System.Windows.Controls.Primitives;
using SLMitsuControls;

namespace eBook.Control
{
    /// <summary>
    /// Two-page play control. It keeps the facing pair of procedure slices in the flip book, loads
    /// boards near the current slice, and parks the rest off-screen under CalvaVo.CanvasLeft.
    /// </summary>
    public class DoublePagePlayControl : PlayControlBase
    {
        /// <summary>
        /// The flip-book control that every method here reads. It is null after Dispose, or after
        /// Flip has been set to null.
        /// </summary>
        private FlipContent flip = null;
        private Border pageBall = null;
        /// <summary>
        /// Extra shift added to the computed Flash overlay origin in
        /// ReloadFlashSectionOrObjectOnWhiteboard.
        /// </summary>
        private Point flipContentOffset = new Point(0, 0);
        /// <summary>
        /// Written only by SetSliceIndex; -1 means there is no slice on that side of the spread.
        /// </summary>
        private int leftProcedureSliceIndex;
        private int rightProcedureSliceIndex;
        /// <summary>
        /// Set to true when PlayNext or PlayPrev starts a flip animation, and cleared by
        /// ProcedureSliceIndexChanged. While it is true, both methods return at once, except that
        /// PlayNext first clears it when the current slice is 0.
        /// </summary>
        public bool isPageTurning = false;
        #region private data
        /// <summary>
        /// Holds the DoublePageLayoutState saved on entering a run of Flash pages.
        /// ReloadPageContent restores it when the next non-Flash page is shown.
        /// </summary>
        private LayoutState PreviousLayoutStateSetting = LayoutState.Distortion;
        #endregion

        public Point FlipContentOffset
        {
            get
            {
                return flipContentOffset;
            }
            set
            {
                flipContentOffset = value;
                // Clearing offset makes the following call recompute the overlay origin with the
                // new shift. isSourceChanged false only repositions the Flash rectangle and keeps
                // the loaded SWF.
                offset = new Point(0, 0);
                ReloadFlashSectionOrObjectOnWhiteboard(currentProcedure, false);
            }
        }

        public FlipContent Flip
        {
            get
            {
                return flip;
            }
            set
            {
                // The null branch hides the current flip and its book before dropping the
                // reference. A previous non-null value is therefore required here, or the
                // Visibility writes throw.
                if (value == null)
                {
                    PlayFunction.OnBookSheetIndexChanged -= ProcedureSliceIndexChanged;
                    flip.Visibility = Visibility.Collapsed;
                    flip.book.Visibility = Visibility.Collapsed;
                    flip = value;
                }
                else
                {
                    flip = value;

                    // A C# event removal of a handler that is not subscribed does nothing, so
                    // removing before adding leaves exactly one subscription no matter how often
                    // Flip is set.
                    PlayFunction.OnBookSheetIndexChanged -= ProcedureSliceIndexChanged;

                    PlayFunction.OnBookSheetIndexChanged += ProcedureSliceIndexChanged;

                    flip.book.Visibility = Visibility.Visible;
                    flip.Visibility = Visibility.Visible;

                }
            }
        }

        public Border PageBall
        {
            get
            {
                return pageBall;
            }
            set
            {
                pageBall = value;
            }
        }



        public void SetData()
        {
            // The explicit cast requires project to be a PresentationProject; any other type
            // throws InvalidCastException.
            this.flip.SetData((PresentationProject)this.project);
        }


        /// <summary>
        /// Scale factors applied to the Flip size when the Flash overlay is placed. With the
        /// default 1, the (1 - scale) centring terms in the offset formula are zero.
        /// </summary>
        public double scaleX = 1;
        public double scaleY = 1;

        /// <summary>
        /// Cached screen origin of the Flash overlay. (0,0) or NaN in either coordinate means it
        /// must be recomputed; SetSize and the FlipContentOffset setter reset it to (0,0) for that
        /// purpose.
        /// </summary>
        public Point offset = new Point(0, 0);
        public DoublePagePlayControl()
        {
            // Stops whatever the base-class media player, CalvaVo media elements and timer may
            // still be running, then starts in the None play state with auto mode.
            if (mediaElement != null)
                mediaElement.Stop();

            PlayFunction.CalvaVo.StopMediaElements();
            if (timer != null)
            {
                timer.Stop();
                timer = null;
            }

            PlayFunction.playState = PlayState.None;
            this.playMode = PlayMode.Auto;

        }

        public override void LoadNextProcedureSlice()
        {
            // The order matters. LoadPageContent clamps the index, rebuilds flip.pages and sets
            // currentProcedure, and the media, volume and ReloadPageContent steps below all read
            // that field.
            StopAllFlashObjects();
            FlashSolution.ClearFlashObjects();
            LoadPageContent();     
            SetSize();
            
            // JudgeMedia runs for every project while playing. When not playing, it runs only for
            // ProjectVersion "1".
            if (PlayFunction.playState == PlayState.Playing)
            {
                if (currentProcedure != null)
                    JudgeMedia();
            }
            else
            {   
               if (currentProcedure != null)
               {
                   if (eBook.Utility.Config.ProjectVersion == "1")
                   {
                       JudgeMedia();
                   }
               }
            }  
                // BackgroundVolumeControl is called even when currentProcedure is null.
                BackgroundVolumeControl(currentProcedure);
            ReloadPageContent();
            DisplayAnswer();
        }

        public override void DisplayAnswer()
        {
            // Applies the current hint switch to the current slice and to three slices on each
            // side, which covers the facing partner and the neighbouring spreads. For current
            // index 5 this touches slices 2 to 8; indexes outside the project are skipped by the
            // overload.
            DisplayAnswer(project.CurrentSliceIndex, PlayFunction.AnswerHintSwitch);
            DisplayAnswer(project.CurrentSliceIndex + 1, PlayFunction.AnswerHintSwitch);
            DisplayAnswer(project.CurrentSliceIndex + 2, PlayFunction.AnswerHintSwitch);
            DisplayAnswer(project.CurrentSliceIndex + 3, PlayFunction.AnswerHintSwitch);
            DisplayAnswer(project.CurrentSliceIndex - 1, PlayFunction.AnswerHintSwitch);
            DisplayAnswer(project.CurrentSliceIndex - 2, PlayFunction.AnswerHintSwitch);
            DisplayAnswer(project.CurrentSliceIndex - 3, PlayFunction.AnswerHintSwitch);
        }


        /// <summary>
        /// Sets the hint flags of one slice from isShow and then shows them. For keyboard and knob
        /// slices the AnswerId comes from the first correlation item. In Show mode any non-empty
        /// list supplies it, while in Hidden mode the list must hold exactly one item. Any other
        /// isShow value sets no flags but still calls ShowHints and ShowColor.
        /// </summary>
        public void DisplayAnswer(int sliceIndex, AnswerHint isShow)
        {
            IProcedureSlice procedure = null;
            // Returns before the list lookup when the index falls below 0 or above LastSliceIndex,
            // for example 5 - 3 - 3 = -1 from the neighbour calls.
            if (sliceIndex < 0 || sliceIndex > project.LastSliceIndex) return;
            procedure = project.ProcedureList.ProcedureSlice[sliceIndex];
			if (isShow == AnswerHint.Show)
			{
				if (procedure is KeyboardProcedureSlice)
				{
					string _ansId = null;
					// Show mode: any non-empty correlation list supplies item 0 as the answer id;
					// an empty list leaves it null.
					if (!(((KeyboardProcedureSlice)procedure).CorelationItems.Count < 1))
					{
						_ansId = ((KeyboardProcedureSlice)procedure).CorelationItems[0].Identifier;
					}

					procedure.AnswerId = _ansId;
					procedure.CanShowHandImage = true;
					procedure.CanShowRectangle = false;
					procedure.CanShowTextBox = true;
					procedure.CanShowConnector = true;
					procedure.CankeyInText = false;
					procedure.CanShowTextHint = true;
					procedure.CanShowAnswerHook = false;
					procedure.CanShowColor = true;
				}
				else if (procedure is KnobProcedureSlice)
				{
					string _ansId = null;
					if (!(((KnobProcedureSlice)procedure).CorelationItems.Count < 1))
					{
						_ansId = ((KnobProcedureSlice)procedure).CorelationItems[0].Identifier;
					}
					procedure.AnswerId = _ansId;
					procedure.CanShowHandImage = true;
					procedure.CanShowRectangle = false;
					procedure.CanShowTextBox = true;
					procedure.CanShowConnector = true;
					procedure.CankeyInText = false;
					procedure.CanShowTextHint = true;
					procedure.CanShowAnswerHook = false;
					procedure.CanShowColor = true;
				}
				else
				{
					// Only slices that are neither keyboard nor knob show the rectangle in Show
					// mode, and they never carry an AnswerId.
					procedure.AnswerId = null;
					procedure.CanShowHandImage = true;
					procedure.CanShowRectangle = true;
					procedure.CanShowTextBox = true;
					procedure.CanShowConnector = true;
					procedure.CankeyInText = false;
					procedure.CanShowTextHint = true;
					procedure.CanShowAnswerHook = false;
					procedure.CanShowColor = true;
				}
			}
			else if (isShow == AnswerHint.Hidden)
			{
				if (procedure is KeyboardProcedureSlice)
				{
					string _ansId = null;
					// Hidden mode: the answer id is taken only when there is exactly one
					// correlation item. With zero, or with two or more, AnswerId stays null.
					if (((KeyboardProcedureSlice)procedure).CorelationItems.Count == 1)
                    {
						_ansId = ((KeyboardProcedureSlice)procedure).CorelationItems[0].Identifier;
                    }

					procedure.AnswerId = _ansId;
					// In Hidden mode the hand image and connector are off for all three kinds.
					// Keyboard slices keep the text hint and colour, while knob and other slices
					// turn them off.
					procedure.CanShowHandImage = false;
					procedure.CanShowRectangle = false;
					procedure.CanShowTextBox = true;
					procedure.CanShowConnector = false;
					procedure.CankeyInText = false;
					procedure.CanShowTextHint = true;
					procedure.CanShowAnswerHook = false;
					procedure.CanShowColor = true;
				}
				else if (procedure is KnobProcedureSlice)
                {
					string _ansId = null;
					if (((KnobProcedureSlice)procedure).CorelationItems.Count == 1)
					{
						_ansId = ((KnobProcedureSlice)procedure).CorelationItems[0].Identifier;
					}
					procedure.AnswerId = _ansId;
					procedure.CanShowHandImage = false;
					procedure.CanShowRectangle = false;
					procedure.CanShowTextBox = true;
					procedure.CanShowConnector = false;
					procedure.CankeyInText = false;
					procedure.CanShowTextHint = false;
					procedure.CanShowAnswerHook = false;
					procedure.CanShowColor = false;
				}
				else
				{
					procedure.AnswerId = null;
					procedure.CanShowHandImage = false;
					procedure.CanShowRectangle = false;
					procedure.CanShowTextBox = true;
					procedure.CanShowConnector = false;
					procedure.CankeyInText = false;
					procedure.CanShowTextHint = false;
					procedure.CanShowAnswerHook = false;
					procedure.CanShowColor = false;
				}

			}

			// ShowHints and ShowColor apply the flags set above to the slice's board.
			if (procedure != null)
            {
				procedure.ShowHints();
				procedure.ShowColor();
			}

				
		}

        /// <summary>
        /// Refreshes the whiteboard, then switches the page layout in or out of Distortion
        /// depending on whether the current slice holds a FlashSection. It then re-wires events,
        /// drawing, video, Flash, volume and scaling for the current slice, and does a lighter pass
        /// for its facing partner.
        /// </summary>
        private void ReloadPageContent()
        {
            //刷新白板
            CalvaVo Page = Application.Current.RootVisual as CalvaVo;
            // The whiteboard refresh happens before the project null check, so it runs even when
            // there is no project.
            Page.FlashRefreshMethod(false);
            if (project == null)
            {
                return;
            }
            if (currentProcedure != null)
            {
                // A slice counts as a Flash page when its board has at least one direct
                // FlashSection child.
                if ((currentProcedure.Motherboard as DefaultMotherboard).Children.OfType<FlashSection>().Any()) 
                {
                    // The state is saved only when the page before was not a Flash page, so a
                    // run of Flash pages keeps the state from before the first one.
                    if (PlayFunction.CanChangeRaioAndLayoutState)
                        PreviousLayoutStateSetting = PlayFunction.DoublePageLayoutState;
                    // CanChangeRaioAndLayoutState false marks that a Flash run is in progress. The
                    // else branch tests this flag to know that the saved layout must be restored.
                    PlayFunction.CanChangeRaioAndLayoutState = false;
                    Debug.WriteLine("[FlashLayout] FlashSection Founded");
                    // Content_Resized has to follow the layout-state assignment, since it scales
                    // to whichever state is current at that moment.
                    PlayFunction.CalvaVo.btnRefresh_Click();  //Refresh Page
                    PlayFunction.DoublePageLayoutState = LayoutState.Distortion;      //Force Layoutstate to Distortion
                    PlayFunction.CalvaVo.Content_Resized();   //Scale Page to fit layoutstate
                }
                else
                {
                    // The flag is false only when the previous reload showed a Flash page.
                    // Consecutive non-Flash pages therefore skip the refresh and resize.
                    if (!PlayFunction.CanChangeRaioAndLayoutState)
                    {
                        Debug.WriteLine("[FlashLayout] Previouse FlashSection End, Back To Default Layoutstate");
                        PlayFunction.CalvaVo.btnRefresh_Click();  //Refresh Page
                        PlayFunction.DoublePageLayoutState = PreviousLayoutStateSetting;  //Restore Layoutstate
                        PlayFunction.CalvaVo.Content_Resized();   //Scale Page to fit  Layoutstate
                    }

                    PlayFunction.CanChangeRaioAndLayoutState = true;
                }

                // The current slice gets the full treatment: switch-event wiring, delegation plus
                // whiteboard drawing capture, video and Flash reload with a fresh SWF source,
                // foreground volume, and rescaling to the motherboard size.
                DelegateMethod(currentProcedure);
                DelegateDrawingMethod(currentProcedure, true, true);

                ReloadVideoObjectOnWhiteboard(currentProcedure);
                ReloadFlashSectionOrObjectOnWhiteboard(currentProcedure, true);

                ForegroundVolumeControl(currentProcedure);
                currentProcedure.Motherboard.ReScaling(PlayFunction.PlayControlProperty.MotherboardWidth, PlayFunction.PlayControlProperty.MotherboardHeight, 0);

            }

            // Finds the facing partner by parity. Current 3 gives partner 4 and current 4 gives
            // partner 3. Current 0 gives -1, which is dropped when it is below FirstSliceIndex,
            // and an index past LastSliceIndex is dropped as well.
            IProcedureSlice anotherProcedure = null;
            int index = project.CurrentSliceIndex;

            if (project.CurrentSliceIndex % 2 == 1)
            {
                index = index + 1;
                if (!(index > project.LastSliceIndex))
                {
                    anotherProcedure = project.ProcedureList.ProcedureSlice[index];
                }
            }
            else
            {
                index = index - 1;
                if (!(index < project.FirstSliceIndex))
                {
                    anotherProcedure = project.ProcedureList.ProcedureSlice[index];
                }
            }

            if (anotherProcedure != null)
            {
                DelegateMethod(anotherProcedure);
                // The partner is delegated but does not capture the whiteboard drawing target, and
                // its Flash is not reloaded. Its hints come from ReloadProcedureHint, which uses
                // the play state instead of the global hint switch.
                DelegateDrawingMethod(anotherProcedure, true, false);

                ReloadVideoObjectOnWhiteboard(anotherProcedure);

                ReloadProcedureHint(anotherProcedure);

                anotherProcedure.Motherboard.ReScaling(PlayFunction.PlayControlProperty.MotherboardWidth, PlayFunction.PlayControlProperty.MotherboardHeight, 0);
                ForegroundVolumeControl(anotherProcedure);
            }
        }

        /// <summary>
        /// Sets hint flags for the partner slice from the play state. While playing, the hand image
        /// is on and the rectangle is off for all slices. When not playing, the hand image is off
        /// and only non-keyboard slices show the rectangle. A keyboard slice gets an AnswerId only
        /// when it has exactly one correlation item, and a null Procedure does nothing.
        /// </summary>
        private void ReloadProcedureHint(IProcedureSlice Procedure)
        {
            String _ansId;

            if (PlayFunction.playState == PlayState.Playing)
            {
                if (Procedure != null)
                {
                    if (Procedure is KeyboardProcedureSlice)
                    {
                        _ansId = null;
                        if (((KeyboardProcedureSlice)Procedure).CorelationItems.Count == 1)
                        {
                            _ansId = ((KeyboardProcedureSlice)Procedure).CorelationItems[0].Identifier;
                        }
                        Procedure.AnswerId = _ansId;
                        Procedure.CanShowHandImage = true;
                        Procedure.CanShowRectangle = false;
                        Procedure.CanShowTextBox = true;
                        Procedure.CanShowConnector = true;
                        Procedure.CankeyInText = false;
                        Procedure.CanShowTextHint = true;
                        Procedure.CanShowAnswerHook = false;
                        Procedure.CanShowColor = true;
                    }
                    else
                    {
                        Procedure.AnswerId = null;

                        Procedure.CanShowHandImage = true;
                        Procedure.CanShowRectangle = false;
                        Procedure.CanShowTextBox = true;
                        Procedure.CanShowConnector = true;
                        Procedure.CankeyInText = false;
                        Procedure.CanShowTextHint = true;
                        Procedure.CanShowAnswerHook = false;
                        Procedure.CanShowColor = true;
                    }
                    Procedure.ShowHints();
                    Procedure.ShowColor();
                }
            }
            else
            {
                if (Procedure != null)
                {
                    if (Procedure is KeyboardProcedureSlice)
                    {
                        _ansId = null;
                        if (((KeyboardProcedureSlice)Procedure).CorelationItems.Count == 1)
                        {
                            _ansId = ((KeyboardProcedureSlice)Procedure).CorelationItems[0].Identifier;
                        }

                        Procedure.AnswerId = _ansId;
                        Procedure.CanShowHandImage = false;
                        Procedure.CanShowRectangle = false;
                        Procedure.CanShowTextBox = true;
                        Procedure.CanShowConnector = true;
                        Procedure.CankeyInText = false;
                        Procedure.CanShowTextHint = true;
                        Procedure.CanShowAnswerHook = false;
                        Procedure.CanShowColor = true;
                    }
                    else
                    {
                        Procedure.AnswerId = null;
                        Procedure.CanShowHandImage = false;
                        Procedure.CanShowRectangle = true;
                        Procedure.CanShowTextBox = true;
                        Procedure.CanShowConnector = true;
                        Procedure.CankeyInText = false;
                        Procedure.CanShowTextHint = true;
                        Procedure.CanShowAnswerHook = false;
                        Procedure.CanShowColor = true;
                    }

                    Procedure.ShowHints();

                    Procedure.ShowColor();
                }
            }
        }


        /// <summary>
        /// Does nothing when the board is not a PresentationMotherboard. isDelegate and
        /// isUseWhiteboard independently control the Delegate and CatchDrawingTarget calls.
        /// </summary>
        private void DelegateDrawingMethod(IProcedureSlice procedureSlice, bool isDelegate, bool isUseWhiteboard)
        {
            PresentationMotherboard pMotherboard = procedureSlice.Motherboard as PresentationMotherboard;

            if (pMotherboard != null)
            {
                if (isDelegate)
                    pMotherboard.Delegate();
                if (isUseWhiteboard)
                    pMotherboard.CatchDrawingTarget();
            }
        }

        private void ReloadVideoObjectOnWhiteboard(IProcedureSlice procedureSlice)
        {
            // Only VideoObjects nested one level inside an ImageSection are reloaded; VideoObjects
            // placed directly on the board are not touched. The board must be a
            // DefaultMotherboard, otherwise the foreach runs over a null cast.
            foreach (UIElement element in (procedureSlice.Motherboard as DefaultMotherboard).Children)
            {
                ImageSection imgSection = element as ImageSection;

                if (imgSection != null)
                {
                    foreach (UIElement elementOfImageSec in imgSection.Children)
                    {
                        VideoObject videoOfImageSec = elementOfImageSec as VideoObject;

                        if (videoOfImageSec != null)
                        {
                            videoOfImageSec.LoadVideo(false, "uri");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Each ImageSection whose CanLoadGifCompletely is false is flagged true and reloaded
        /// through LoadImageA. Setting the flag first means a repeat call does not reload the same
        /// section again.
        /// </summary>
        private void ReloadImageSection(IProcedureSlice procedureSlice)
        {
            foreach (UIElement element in (procedureSlice.Motherboard as DefaultMotherboard).Children)
            {
                ImageSection img = element as ImageSection;

                if (img != null)
                {
                    Debug.WriteLine("ReloadImageSec " + project.CurrentSliceIndex.ToString());
                    if (!img.CanLoadGifCompletely)
                    {
                        img.CanLoadGifCompletely = true;
                        img.LoadImageA();
                    }
                }
            }
        }

        /// <summary>
        /// Clears the Flash host and then places slot 1 over the slice's Flash content. A
        /// FlashSection covers one half of the flip, and a FlashObject inside an ImageSection is
        /// mapped from board coordinates to screen coordinates. The SWF source is set only when
        /// isSourceChanged is true, and a null procedureSlice falls back to the project's current
        /// procedure.
        /// </summary>
        public void ReloadFlashSectionOrObjectOnWhiteboard(IProcedureSlice procedureSlice, bool isSourceChanged)
        {
            if (project == null)
            {
                return;
            }

            FlashSolution.ClearFlash();

            if (procedureSlice == null)
                procedureSlice = (project as DefaultProject).CurrentProcedure;

            // The origin is the flip's Canvas position, plus the margin lost when it is scaled
            // about its centre, plus FlipContentOffset. For example, Left 100, Width 1000 and
            // scaleX 0.8 give 100 + 0.2 × 1000 / 2 = 200 before the offset X is added.
            if (offset == new Point(0, 0) || double.IsNaN(offset.X) || double.IsNaN(offset.Y))
            {
                offset = new Point(Canvas.GetLeft(this.Flip) + (1 - scaleX) * this.Flip.Width / 2 + FlipContentOffset.X, Canvas.GetTop(this.Flip) + (1 - scaleY) * this.Flip.Height / 2 + FlipContentOffset.Y);



            }

            foreach (UIElement element in (procedureSlice.Motherboard as DefaultMotherboard).Children)
            {
                FlashSection flash = element as FlashSection;

                if (flash != null)
                {
                    double offsetX = 0;
                    // Picks the half of the spread for a FlashSection. In "LEFT" mode, compared
                    // without regard to case, an odd current index uses the left half (0) and an
                    // even one the right half. Any other mode reverses this. With Width 1000 and
                    // scaleX 1, an even index in left mode gives offsetX 500.
                    if ((Project as DefaultProject).PageTurnMode.ToUpper() == "LEFT")
                        offsetX = project.CurrentSliceIndex % 2 == 1 ? 0 : this.Flip.Width / 2 * this.scaleX;
                    else
                        offsetX = project.CurrentSliceIndex % 2 == 1 ? this.Flip.Width / 2 * this.scaleX : 0;
                    // The rectangle is half the scaled flip width and the full scaled height.
                    // Every FlashSection and FlashObject on the board writes to the same slot 1.
                    FlashSolution.SetFlashRectangle(1, this.Flip.Width / 2 * this.scaleX, this.Flip.Height * this.scaleY, this.offset.X + offsetX, this.offset.Y + 50);

                    if (isSourceChanged)
                        FlashSolution.SetFlashSource(1, "Resource\\" + flash.SwfFileName);
                }

                ImageSection imgSection = element as ImageSection; //內頁
                if (imgSection != null)  
                {
                    Canvas canvasOfImageSec = imgSection as Canvas;

                    foreach (UIElement elementOfImageSec in canvasOfImageSec.Children) //依序繪入flash物件
                    {
                        // The exact type comparison excludes subclasses of FlashObject, which an
                        // "is" test would accept.
                        if (elementOfImageSec.GetType() == typeof(FlashObject))
                        {
                            FlashObject flashObject = elementOfImageSec as FlashObject;
                            //計算出flash物件所在的座標
                            Point position = new Point(flashObject.OBJ_X, flashObject.OBJ_Y);
                            // The object's stored coordinates are passed through the
                            // RenderTransform of the ImageSection's parent board and then through
                            // the environment scale set up below.
                            position = ((flashObject.Parent as Canvas).Parent as Canvas).RenderTransform.Transform(position);
                            Point position2 = PlayFunction.UILocation((Application.Current.RootVisual as CalvaVo).CanvasBase, flashObject.Parent as Canvas);

                            TransformGroup transformGroup = new TransformGroup();

                            ScaleTransform scale = new ScaleTransform();
                            scale.CenterX = 0.5;
                            scale.CenterY = 0.5;
                            scale.ScaleX = PlayFunction.CalvaVo.EnvironmentSetting.ScaleX;
                            scale.ScaleY = PlayFunction.CalvaVo.EnvironmentSetting.ScaleY;

                            transformGroup.Children.Add(scale);
                            position = transformGroup.Transform(position);

                            // position2 is the ImageSection's location within
                            // ConatinerOfContentGrid; this value is the one used below.
                            position2 = PlayFunction.UILocation((Application.Current.RootVisual as CalvaVo).ConatinerOfContentGrid, flashObject.Parent as Canvas);

                            Debug.WriteLine("[position] " + position.ToString());
                            Debug.WriteLine("[position offset] " + position2.ToString());

                            // The container offset and header height are added only when both
                            // coordinates of position2 are under 5000. Otherwise position stays in
                            // the transformed-board frame.
                            if (position2.X < 5000 && position2.Y < 5000)
                            {
                                position.X += position2.X;
                                position.Y += position2.Y + (Application.Current.RootVisual as CalvaVo).gridHeader.ActualHeight;
                            }

                            Debug.WriteLine("[total] " + position.ToString());

                            //計算出flash物件的大小
                            Point size = new Point(flashObject.OBJ_W, flashObject.OBJ_H);
                            // The size goes through the same board transform and environment scale
                            // as the position, so width and height scale together with it.
                            size = ((flashObject.Parent as Canvas).Parent as Canvas).RenderTransform.Transform(size);
                            size = transformGroup.Transform(size);
                            Debug.WriteLine("[size] " + size.ToString());

                            //設定flash物件的大小及座標
                            FlashSolution.SetFlashRectangle(1, size.X, size.Y, position.X, position.Y);

                            if (isSourceChanged)
                                FlashSolution.SetFlashSource(1, "Resource\\" + flashObject.FlashFileName);//設定flash物件的SWF檔
                        }
                    }
                }
            }
        }

        private void DelegateMethod(IProcedureSlice procedureSlice)
        {
            // Only a SwitchProcedureSlice with at least one correlation item is wired. The -=
            // before += keeps repeated reloads of the same slice from stacking ActionComplete
            // handlers.
            if (procedureSlice.CorelationItems.Count > 0)
            {
                if (procedureSlice is SwitchProcedureSlice)
                {
                    ((SwitchProcedureSlice)procedureSlice).ActionComplete -= ProcedureActionComplete;
                    ((SwitchProcedureSlice)procedureSlice).ActionComplete += ProcedureActionComplete;
                }
            }
        }
        protected override void ProcedureActionComplete(object sender, EventArgs e)
        {
            //判斷是否點到的是JumpRectangle..如果是的話，就更改project的CurrentSliceIndex
            if (sender is JumpRectangleObject)
            {
                int index = (sender as JumpRectangleObject).JumpToProcedureSliceIndex;
                // A jump target outside 0..LastSliceIndex is ignored. A valid one moves the flip
                // first and then sets CurrentSliceIndex.
                if (index >= 0 && index <= project.LastSliceIndex)
                {
                    flip.JumpTo_SelectedPage(index);
                    project.CurrentSliceIndex = index;
                }
            }
        }

        /// <summary>
        /// Stops all playing media and timers, clamps CurrentSliceIndex into range, and then
        /// rebuilds flip.pages around it. The six slices of the current spread and its neighbours
        /// are attached to the flip with media loaded, and the remaining slices within 15 are
        /// parked off-screen. Finally it jumps the flip to the current slice and refreshes
        /// currentProcedure.
        /// </summary>
        private void LoadPageContent()
        {
            if (mediaElement != null)
            {
                mediaElement.Stop();
                mediaElement.Source = null;
            }
            PlayFunction.CalvaVo.StopMediaElements();
            if (timer != null)
            {
                timer.Stop();
                timer = null;
            }

            StopVideoSection();

            if (project != null)
            {
                // Clamping past the last slice also ends auto-play: the state becomes Stopped and
                // the players are stopped.
                if (project.CurrentSliceIndex > project.LastSliceIndex)
                {
                    project.CurrentSliceIndex = project.LastSliceIndex;

                    if (PlayFunction.playState == PlayState.Playing)
                    {
                        PlayFunction.playState = PlayState.Stopped;
                        timer = null;
                        if (mediaElement != null)
                        {
                            mediaElement.Stop();
                        }
                        PlayFunction.CalvaVo.StopMediaElements();
                    }
                }

                if (project.CurrentSliceIndex < 0)
                {
                    project.CurrentSliceIndex = 0;
                }
            }
            // The window is clamped to the project. With current 4 and LastSliceIndex 40, start is
            // max(4 - 15, 0) = 0 and end is 19; with current 30, end becomes 40.
            int loadRangeCount = 15; //圖片的緩衝，可依記憶體狀況，調整緩衝區大小
            int interval = 0;
            int start = project.CurrentSliceIndex - loadRangeCount;
            int end = project.CurrentSliceIndex + loadRangeCount;
            int s = start >= 0 ? project.CurrentSliceIndex - loadRangeCount : 0;
            start = s;
            int e = end <= project.LastSliceIndex ? project.CurrentSliceIndex + loadRangeCount : project.LastSliceIndex;
            end = e;
            for (int i = start; i <= end; i++)
            {
                interval = project.CurrentSliceIndex - i;
                // interval is current minus i, so an even current keeps slices current-3 to
                // current+2, and an odd current keeps current-2 to current+3. For current 4 that
                // is slices 1 to 6, and for current 5 it is 3 to 8. All other slices in the window
                // are parked.
                if (project.CurrentSliceIndex % 2 == 0)
                {
                    if (interval >= -2 && interval <= 3)//緩衝區內的procedure將不置放回null頁
                    {
                        LoadPageContent(i, false);
                    }
                    else
                    {
                        LoadPageContent(i, true);//每次將null頁置放到緩衝區外的procedure
                    }
                }
                else
                {
                    if (interval >= -3 && interval <= 2) //緩衝區內的procedure將不置放回null頁
                    {
                        LoadPageContent(i, false);
                    }
                    else
                    {
                        LoadPageContent(i, true);//每次將null頁置放到緩衝區外的procedure
                    }
                }
            }
            // The sheet-index handler is detached around SetData and the jump. Any
            // OnBookSheetIndexChanged raised by this programmatic rebuild then cannot reach
            // ProcedureSliceIndexChanged and rewrite CurrentSliceIndex.
            CombinePageChangedEvent(false);
            flip.book.SetData(flip);
            // In modes other than "left", compared case-sensitively, the flip page is mirrored.
            // With LastSliceIndex 9 and current 2, the flip jumps to page 7.
            if ((project as DefaultProject).PageTurnMode == "left")
            {
                flip.JumpTo_SelectedPage(project.CurrentSliceIndex);
            }
            else
            {
                flip.JumpTo_SelectedPage(project.LastSliceIndex - project.CurrentSliceIndex);
            }
            CombinePageChangedEvent(true);
            // Taken after clamping, so it refers to the slice the flip now shows.
            currentProcedure = (project as DefaultProject).CurrentProcedure;
        }

        /// <summary>
        /// Moves one board between the flip and the parking canvas. When isNull is false, the board
        /// goes into its flip.pages slot if that slot is empty, and its media is loaded once. When
        /// isNull is true, the board is moved to (-5000, -5000) and its media released, and if it
        /// occupied a slot it is taken out of the flip and added back to CanvasLeft. A PageTurnMode
        /// other than "left" or "right" does nothing.
        /// </summary>
        private void LoadPageContent(int loadIndex, bool isNull)
        {
            CalvaVo Page = PlayFunction.CalvaVo;
            IProcedureSlice procedure = null;
            DefaultMotherboard board = null;
            if (loadIndex < 0 || loadIndex > project.LastSliceIndex)
            {
                return;
            }
            procedure = project.ProcedureList.ProcedureSlice[loadIndex];
            board = procedure.Motherboard as DefaultMotherboard;

            switch ((project as DefaultProject).PageTurnMode)
            {
                case "left":
                    if (!isNull)
                    {
                        board.Visibility = Visibility.Visible;

                        if (flip.pages[loadIndex] == null)
                        {
                            // A visual element can have only one parent, so a board still sitting
                            // on CanvasLeft is removed from it before the flip receives it.
                            if (board.Parent != null)
                            {
                                Page.CanvasLeft.Children.Remove(board);
                            }

                            flip.pages[loadIndex] = board;
                        }

                        if (!board.hasLoadMedia)
                        {
                            board.LoadMedia();
                        }

                    }
                    else
                    {
                        board.SetValue(Canvas.LeftProperty, -5000.0);
                        board.SetValue(Canvas.TopProperty, -5000.0);

                        if (board.hasLoadMedia)
                        {
                            board.ReleaseMedia();
                        }

                        // Re-parenting happens only when the slot was occupied. A board that is
                        // already out of the flip is just moved and has its media released.
                        if (flip.pages[loadIndex] != null)
                        {
                            flip.pages[loadIndex] = null;

                            if (board.Parent as Canvas != null)
                            {
                                (board.Parent as Canvas).Children.Remove(board);
                            }

                            // The Parent check keeps a board from being added to CanvasLeft twice
                            // when it was already there.
                            if (board.Parent == null)
                            {
                                Page.CanvasLeft.Children.Add(board);
                            }
                        }
                        Debug.WriteLine("清除第 " + loadIndex + " 頁內容");

                    }
                    break;
                case "right":
                    if (!isNull)
                    {
                        board.Visibility = Visibility.Visible;

                        // Same steps as "left", except that the slot is mirrored. With
                        // LastSliceIndex 9, slice 2 uses flip.pages[7].
                        if (flip.pages[project.LastSliceIndex - loadIndex] == null)
                        {
                            if (board.Parent != null)
                            {
                                Page.CanvasLeft.Children.Remove(board);
                            }

                            flip.pages[project.LastSliceIndex - loadIndex] = board;
                        }

                        if (!board.hasLoadMedia)
                        {
                            board.LoadMedia();
                        }

                    }
                    else
                    {
                        board.SetValue(Canvas.LeftProperty, -5000.0);
                        board.SetValue(Canvas.TopProperty, -5000.0);

                        if (board.hasLoadMedia)
                        {
                            board.ReleaseMedia();
                        }

                        if (flip.pages[project.LastSliceIndex - loadIndex] != null)
                        {
                            flip.pages[project.LastSliceIndex - loadIndex] = null;

                            if (board.Parent as Canvas != null)
                            {
                                (board.Parent as Canvas).Children.Remove(board);
                            }

                            if (board.Parent == null)
                            {
                                Page.CanvasLeft.Children.Add(board);
                            }
                        }
                        Debug.WriteLine("清除第 " + loadIndex + " 頁內容");
                    }
                    break;
            }
        }

        #region 影音物件播放．MediaElement事件處理

        protected override void PlayVideo()
        {
            // Restarts every PresentationVideoSection on the current slice from position zero. The
            // board must be a PresentationMotherboard.
            int _index = project.CurrentSliceIndex;
            IProcedureSlice _Procedure = project.ProcedureList.ProcedureSlice[_index];

            foreach (UIElement element in (_Procedure.Motherboard as PresentationMotherboard).Children)
            {
                PresentationVideoSection _Video = element as PresentationVideoSection;
                if (_Video != null)
                {
                    _Video.ObjMedia.AutoPlay = true;

                    _Video.ObjMedia.Position = new TimeSpan(0);

                    _Video.ObjMedia.Play();


                    _Video.ObjMedia.CurrentStateChanged += new RoutedEventHandler(Video_MediaElement1_CurrentStateChanged);
                }
            }
        }

        #endregion

        #region 雙面頁處理跳頁事件
        public override void PlayNext()
        {
            // Advances one slice; the manual next button calls the overload with 2 when not
            // playing.
            PlayNext(1);
        }


        private void PlayNext(int interval)
        {
            if (project == null)
            {
                return;
            }
            // On the first slice any stale isPageTurning flag is cleared, so turning on from the
            // cover is never blocked.
            if (project.CurrentSliceIndex == 0)
            {
                isPageTurning = false;
            }
            if (isPageTurning)
            {
                return;
            }
            ClearSelectedItem();//Clear Selected
            int count;
            switch ((project as DefaultProject).PageTurnMode)
            {
                case "left":
                    // In left mode the current sheet shows slices up to CurrentSheetIndex × 2. A
                    // target beyond that starts a forward flip, and ProcedureSliceIndexChanged
                    // later sets the index. A target within it is set directly. With sheet 2, a
                    // move from 3 by 1 gives 4 and is set directly, while a move from 3 by 2 gives
                    // 5 and flips.
                    count = project.CurrentSliceIndex + interval;
                    if (project.CurrentSliceIndex < project.LastSliceIndex)//在最後一頁時，不執行翻頁
                    {
                        if (count > project.LastSliceIndex)
                        {
                            count = project.LastSliceIndex;
                            isPageTurning = false;
                        }

                        if (count > flip.book.CurrentSheetIndex * 2)
                        {
                            isPageTurning = true;
                            flip.ToNextPage(flipPageInterval);
                        }
                        else
                        {
                            project.CurrentSliceIndex = count;
                            isPageTurning = false;
                        }
                    }
                    else
                    {
                        // At the last slice, playback ends. Version "1" projects instead loop back
                        // to slice 0 and sheet 0 while playing.
                        isPageTurning = false;
                        if (PlayFunction.playState == PlayState.Playing)
                        {
                            if (eBook.Utility.Config.ProjectVersion == "1")
                            {
                                project.CurrentSliceIndex = 0;
                                flip.book.CurrentSheetIndex = 0;
                            }
                            else
                            {
                                PlayFunction.playState = PlayState.Stopped;
                                mediaElement.Stop();
                                PlayFunction.CalvaVo.StopMediaElements();

                                StopVideoSection();

                                bgMusicMediaElement.Stop();
                                if (timer != null)
                                {
                                    timer.Stop();
                                    timer = null;
                                }
                            }


                        }

                        // ChangeImage on the toolbar's button image control runs only when the
                        // toolbar is visible.
                        if (CalvaVo.ToolBar.Visibility == Visibility.Visible)
                            CalvaVo.buttonImageControl.ChangeImage();
                    }
                    break;
                case "right":
                    count = project.CurrentSliceIndex + interval;
                    if (project.CurrentSliceIndex < project.LastSliceIndex)//在最後一頁時，不執行翻頁
                    {
                        if (count > project.LastSliceIndex)
                        {
                            count = project.LastSliceIndex;

                        }

                        // Mirrored test for right mode. With SliceCount 10 and sheet 3, a target
                        // of 5 gives 10 - 5 = 5 < 6 and flips backward, while a target of 3 gives
                        // 7 and is set directly.
                        if (project.SliceCount - count < flip.book.CurrentSheetIndex * 2)
                        {
                            isPageTurning = true;
                            flip.ToPrevPage(flipPageInterval);
                        }
                        else
                        {
                            project.CurrentSliceIndex = count;

                        }
                    }
                    else
                    {
                        isPageTurning = false;
                        if (PlayFunction.playState == PlayState.Playing)
                        {
                            PlayFunction.playState = PlayState.Stopped;
                            mediaElement.Stop();
                            PlayFunction.CalvaVo.StopMediaElements();

                            StopVideoSection();

                            bgMusicMediaElement.Stop();
                            if (timer != null)
                            {
                                timer.Stop();
                                timer = null;
                            }
                        }

                        if (CalvaVo.ToolBar.Visibility == Visibility.Visible)
                            CalvaVo.buttonImageControl.ChangeImage();
                    }
                    break;
            }
        }
        public override void PlayPrev()
        {
            // PlayPrev does no slice arithmetic. Above FirstSliceIndex it always animates one flip
            // in the mode's backward direction and leaves the new index to
            // ProcedureSliceIndexChanged.
            if (isPageTurning)
            {
                return;
            }
            ClearSelectedItem();//Clear Selected
            switch ((project as DefaultProject).PageTurnMode)
            {
                case "left":
                    if (project.CurrentSliceIndex > project.FirstSliceIndex)
                    {
                        isPageTurning = true;
                        flip.ToPrevPage(flipPageInterval);
                    }
                    else
                    {
                        isPageTurning = false;
                        if (PlayFunction.playState == PlayState.Playing)
                        {
                            PlayFunction.playState = PlayState.Stopped;
                            mediaElement.Stop();
                            PlayFunction.CalvaVo.StopMediaElements();

                            bgMusicMediaElement.Stop();
                            if (timer != null)
                            {
                                timer.Stop();
                                timer = null;
                            }
                        }
                    }
                    break;
                case "right":
                    if (project.CurrentSliceIndex > project.FirstSliceIndex)
                    {
                        isPageTurning = true;
                        flip.ToNextPage(flipPageInterval);
                    }
                    else
                    {
                        isPageTurning = false;
                        if (PlayFunction.playState == PlayState.Playing)
                        {
                            PlayFunction.playState = PlayState.Stopped;
                            mediaElement.Stop();
                            PlayFunction.CalvaVo.StopMediaElements();

                            bgMusicMediaElement.Stop();
                            if (timer != null)
                            {
                                timer.Stop();
                                timer = null;
                            }
                        }
                    }
                    break;
            }

        }

        private void ProcedureSliceIndexChanged(object sender, EventArgs e)
        {

            if (flip != null)
            {
                int sheetIndex = flip.book.CurrentSheetIndex;
                int leftPageIndex = flip.LeftPageIndex;
                int rightPageIndex = flip.RightPageIndex;
                int procedureSliceIndex = project.CurrentSliceIndex;
                int intervalValue = 0;//翻頁與 CurrentSliceIndex相差的張數

                // Any sheet change ends the pending turn, so PlayNext and PlayPrev accept input
                // again from here.
                isPageTurning = false;
                switch ((project as DefaultProject).PageTurnMode)
                {
                    case "left":
                        // Left mode rounds an odd index up to the even slice of its spread and
                        // compares it with CurrentSheetIndex × 2. On a difference, the index
                        // becomes sheet × 2 - 1, with a floor of 0. For example, sheet 3 and
                        // current 3 give 4 against 6, so current becomes 5; sheet 0 gives -1,
                        // which becomes 0.
                        if (procedureSliceIndex % 2 == 1)
                        {
                            procedureSliceIndex = procedureSliceIndex + 1;
                        }

                        intervalValue = Math.Abs(sheetIndex * 2 - procedureSliceIndex);//差幾頁 
                        if (intervalValue >= 1)
                        {
                            procedureSliceIndex = sheetIndex * 2 - 1;
                            if (procedureSliceIndex < 0)
                            {
                                procedureSliceIndex = 0;
                            }
                            project.CurrentSliceIndex = procedureSliceIndex; //更改CurrentSlice
                        }
                        break;
                    case "right":
                        if (procedureSliceIndex % 2 == 1)
                        {
                            procedureSliceIndex = procedureSliceIndex + 1;
                        }

                        // Right mode compares the mirrored spread number (SliceCount - index) / 2,
                        // in integer division, with the sheet. With SliceCount 10 and current 5,
                        // rounding gives 6 and 4 / 2 = 2. Against sheet 1 that is a difference of
                        // 1, so current becomes 10 - 2 - 1 = 7.
                        intervalValue = Math.Abs((project.SliceCount - procedureSliceIndex) / 2 - sheetIndex);//差幾頁 
                        if (intervalValue >= 1)
                        {
                            procedureSliceIndex = project.SliceCount - sheetIndex * 2 - 1;
                            if (procedureSliceIndex < 0)
                            {
                                procedureSliceIndex = 0;
                            }
                            project.CurrentSliceIndex = procedureSliceIndex; //更改CurrentSlice
                        }
                        break;
                }
            }
        }

        public override void SetSize()
        {
            double width = PlayFunction.PlayControlProperty.PlayControlWidth;
            double height = PlayFunction.PlayControlProperty.PlayControlHeight;
            double x = PlayFunction.PlayControlProperty.PlayControlX;
            double y = PlayFunction.PlayControlProperty.PlayControlY;

            // The flip is sized and placed only when both dimensions are positive. Resetting
            // offset makes the next Flash placement recompute its origin.
            if (width > 0 && height > 0)
            {
                flip.Width = width;
                flip.Height = height;
                flip.SetValue(Canvas.LeftProperty, x);
                flip.SetValue(Canvas.TopProperty, y);
                flip.SetSize(width, height);
                offset = new Point(0, 0);
            }

            // Without Config.UsingTransform, mediaElement is sized by hand. The default is one
            // page (half the width, full height). The last video section on the current slice with
            // a non-negative width replaces it; a NaN width fails the >= 0 test and keeps the
            // default.
            if (!Config.UsingTransform)
            {
                int currentSliceIndex = project.CurrentSliceIndex;
                double videoWidth = width / 2;
                double videoHeight = height;
                IProcedureSlice currentProcedure = project.ProcedureList.ProcedureSlice[currentSliceIndex];

                foreach (UIElement element in (currentProcedure.Motherboard as PresentationMotherboard).Children)
                {
                    PresentationVideoSection _Video = element as PresentationVideoSection;

                    if (_Video != null)
                    {

                        if (_Video.ObjMedia.Width >= 0)
                        {
                            videoWidth = _Video.ObjMedia.Width;
                            videoHeight = _Video.ObjMedia.Height;
                        }
                    }
                }
                SetVideoElementSize(currentSliceIndex, videoWidth, videoHeight);
            }



        }

        #region For left/right page impl
        /// <summary>
        /// Converts the flip's page indexes, which are one higher than slice indexes, into slice
        /// indexes. Left 3 and right 4 give slices 2 and 3, with current 2. A negative left page
        /// means the cover (slice 0), and a negative right page means the end. When both are
        /// negative, the end case is applied last and wins.
        /// </summary>
        public void SetSliceIndex()
        {
            if (flip.LeftPageIndex < 0 || flip.RightPageIndex < 0)
            {
                if (flip.LeftPageIndex < 0)
                {
                    leftProcedureSliceIndex = -1;
                    rightProcedureSliceIndex = 0;
                    project.CurrentSliceIndex = 0;
                }
                if (flip.RightPageIndex < 0)
                {
                    leftProcedureSliceIndex = (flip as FlipContent).LastSliceIndex;
                    rightProcedureSliceIndex = -1;
                    project.CurrentSliceIndex = (flip as FlipContent).LastSliceIndex;
                }
            }
            else
            {
                leftProcedureSliceIndex = flip.LeftPageIndex - 1;
                rightProcedureSliceIndex = flip.RightPageIndex - 1;
                project.CurrentSliceIndex = leftProcedureSliceIndex;
            }

        }

        #endregion

        #endregion

        #region UI Event handler

        protected override void btnPrevPage_Click(object sender, RoutedEventArgs e)
        {
            prevPage();
        }

        public void prevPage()
        {
            // mediaElement must be non-null here. Media and the timer are stopped before the page
            // turn starts.
            mediaElement.Stop();
            PlayFunction.CalvaVo.StopMediaElements();
            if (timer != null)
            {
                timer.Stop();
                timer = null;
            }
                PlayPrev();
        }

        protected override void btnNextPage_Click(object sender, RoutedEventArgs e)
        {
            nextPage();
        }

        public void nextPage()
        {
            mediaElement.Stop();
            PlayFunction.CalvaVo.StopMediaElements();
            if (timer != null)
            {
                timer.Stop();
                timer = null;
            }
            // When not playing, the step is 2, so a manual click moves by a whole spread; from
            // slice 1 the target is 3. While playing, the step is 1.
            if (PlayFunction.playState == PlayState.Playing)
            {
                PlayNext(1);
            }
            else
            {
                PlayNext(2);
            }
        }

        protected override void btnPlay_Click(object sender, RoutedEventArgs e)
        {

            // Nothing happens when already playing. Playing is set before LoadNextProcedureSlice
            // so that JudgeMedia runs for the loaded slice.
            if (PlayFunction.playState != PlayState.Playing)
            {
                PlayBackgroundMusic(true);
                PlayFunction.playState = PlayState.Playing;
                LoadNextProcedureSlice();
            }
        }

        public void Play()
        {
            if (PlayFunction.playState != PlayState.Playing)
            {
                PlayBackgroundMusic(true);
                PlayFunction.playState = PlayState.Playing;
                LoadNextProcedureSlice();
            }
        }

        protected override void btnStop_Click(object sender, System.EventArgs e)
        {
            // Stops background music, the main player, the CalvaVo media elements and the timer,
            // and hides the main player. The call is ignored when already Stopped.
            if (PlayFunction.playState != PlayState.Stopped)
            {

                PlayBackgroundMusic(false);
                PlayFunction.playState = PlayState.Stopped;
                mediaElement.Stop();
                mediaElement.Visibility = System.Windows.Visibility.Collapsed;
                PlayFunction.CalvaVo.StopMediaElements();
                if (timer != null)
                {
                    timer.Stop();
                    timer = null;
                }
            }
        }

        public void Stop()
        {
            // CalvaVo media elements are stopped even when already Stopped. Unlike btnStop_Click,
            // this method also stops video sections, and it leaves the background music running
            // for version "1" projects.
            PlayFunction.CalvaVo.StopMediaElements();
            if (PlayFunction.playState != PlayState.Stopped)
            {
                if (eBook.Utility.Config.ProjectVersion != "1")
                {
                    PlayBackgroundMusic(false);
                }
                PlayFunction.playState = PlayState.Stopped;
                mediaElement.Stop();
                StopVideoSection();
                mediaElement.Visibility = System.Windows.Visibility.Collapsed;
                if (timer != null)
                {
                    timer.Stop();
                    timer = null;
                }
            }
        }

        #region 播放控制事件

        #region Dispose

        public override void Dispose()
        {
            // After base cleanup and unhooking the state handler, every VideoObject found directly
            // on a board or inside an ImageSection is stopped. The project list is walked before
            // project is set to null; the background player is kept for version "1".
            Disposing();

            mediaElement.CurrentStateChanged -= MediaElement1_CurrentStateChanged;
            mediaElement = null;
            if (eBook.Utility.Config.ProjectVersion != "1")
            {
                bgMusicMediaElement = null;

            }

            #region ImageSection(內頁影片播放)
            foreach (IProcedureSlice element in project.ProcedureList.ProcedureSlice)
            {
                DefaultMotherboard defaultMotherboard = element.Motherboard as DefaultMotherboard;
                if (defaultMotherboard != null)
                {
                    foreach (UIElement motherboartElement in defaultMotherboard.Children)
                    {
                        VideoObject video = motherboartElement as VideoObject;
                        if (video != null)
                        {
                            if (video.MediaObject != null)
                            {
                                video.MediaObject.Stop();
                            }
                        }

                        ImageSection imgSection = motherboartElement as ImageSection;
                        if (imgSection != null)
                        {
                            foreach (UIElement elementOfImageSec in imgSection.Children)
                            {
                                VideoObject videoOfImageSec = elementOfImageSec as VideoObject;

                                if (videoOfImageSec != null)
                                {
                                    if (videoOfImageSec.MediaObject != null)
                                    {
                                        if (videoOfImageSec.MediaObject != null)
                                        {
                                            videoOfImageSec.MediaObject.Stop();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            #endregion

            project = null;
            currentProcedure = null;
            // The flip's book content is destroyed before the reference is dropped, and the timer
            // is stopped last.
            if (flip != null)
            {
                (flip as FlipContent).DistroyBookContent();
                flip = null;
            }
            if (timer != null)
            {
                timer.Stop();
                timer = null;
            }
        }

        #endregion

        //手動播放與自動播放切換
        protected override void btnAuto_Click(object sender, EventArgs e)
        {

            // Toggles between Auto and Manual; Auto() below does the same for callers outside the
            // button.
            if (playMode == PlayMode.Auto)
            {
                playMode = PlayMode.Manual;
            }
            else
            {
                playMode = PlayMode.Auto;
            }
        }

        public void Auto()
        {
            if (playMode == PlayMode.Auto)
            {
                playMode = PlayMode.Manual;
            }
            else
            {
                playMode = PlayMode.Auto;
            }
        }

        protected override void SlFgVolumeControl_ValueChanged(object sender, EventArgs e)
        {
            VolumeControl();
        }

        protected override void btnMute_Click(object sender, EventArgs e)
        {
            // Switches which target, Foreground or Background, the volume display controls.
            if (PlayFunction.VolumeTarget == VolumeControlTarget.Foreground)
            {
                SwitchVolumeControlDisplay(VolumeControlTarget.Background);
            }
            else
            {
                SwitchVolumeControlDisplay(VolumeControlTarget.Foreground);
            }
        }

        #endregion

        #endregion

        #region Volume Control

        private void SetVideoElementSize(int index, double videoWidth, double videoHeight)
        {
            // An even slice index places the player on the right page (X + MotherboardWidth), and
            // an odd index places it on the left page at PlayControlX. The size is applied only
            // when both dimensions are positive, and the video is stretched to fill it.
            if (index % 2 == 0)
            {
                mediaElement.SetValue(Canvas.LeftProperty, PlayFunction.PlayControlProperty.PlayControlX + PlayFunction.PlayControlProperty.MotherboardWidth);
                mediaElement.SetValue(Canvas.TopProperty, PlayFunction.PlayControlProperty.PlayControlY);
            }
            else
            {
                mediaElement.SetValue(Canvas.LeftProperty, PlayFunction.PlayControlProperty.PlayControlX);
                mediaElement.SetValue(Canvas.TopProperty, PlayFunction.PlayControlProperty.PlayControlY);
            }

            if (videoWidth > 0 && videoHeight > 0)
            {
                mediaElement.Width = videoWidth;
                mediaElement.Height = videoHeight;
            }

            mediaElement.Stretch = Stretch.Fill;
        }



        #endregion

        #region Delete Object

        private void DeleteAllWhiteboardObjects(object sender, EventArgs e)
        {
            // After confirmation, clears the whiteboard objects of the current slice and of its
            // facing partner, which is found by the same parity rule as in ReloadPageContent.
            if (MessageBox.Show(Localization.ConfirmDeleteAll, Localization.ConfirmBeforeDelete, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                Canvas cPage;

                if (currentProcedure != null)
                {
                    cPage = currentProcedure.Motherboard as Canvas;
                    PlayFunction.DeleteAllWhiteboardObjects(cPage);
                }

                IProcedureSlice anotherProcedure = null;
                int index = project.CurrentSliceIndex;
                if (project.CurrentSliceIndex % 2 == 1)
                {
                    index = index + 1;
                    if (!(index > project.LastSliceIndex))
                    {
                        anotherProcedure = project.ProcedureList.ProcedureSlice[index];
                    }
                }
                else
                {
                    index = index - 1;
                    if (!(index < project.FirstSliceIndex))
                    {
                        anotherProcedure = project.ProcedureList.ProcedureSlice[index];
                    }
                }

                if (anotherProcedure != null)
                {
                    Canvas cPage2 = anotherProcedure.Motherboard as Canvas;
                    PlayFunction.DeleteAllWhiteboardObjects(cPage2);
                }
            }

        }

        public void DeleteAllWhiteboardObjects()
        {
            // Same as the handler above, for callers that have no event arguments.
            if (MessageBox.Show(Localization.ConfirmDeleteAll, Localization.ConfirmBeforeDelete, MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                Canvas cPage;

                if (currentProcedure != null)
                {
                    cPage = currentProcedure.Motherboard as Canvas;
                    PlayFunction.DeleteAllWhiteboardObjects(cPage);
                }

                IProcedureSlice anotherProcedure = null;
                int index = project.CurrentSliceIndex;
                if (project.CurrentSliceIndex % 2 == 1)
                {
                    index = index + 1;
                    if (!(index > project.LastSliceIndex))
                    {
                        anotherProcedure = project.ProcedureList.ProcedureSlice[index];
                    }
                }
                else
                {
                    index = index - 1;
                    if (!(index < project.FirstSliceIndex))
                    {
                        anotherProcedure = project.ProcedureList.ProcedureSlice[index];
                    }
                }

                if (anotherProcedure != null)
                {
                    Canvas cPage2 = anotherProcedure.Motherboard as Canvas;
                    PlayFunction.DeleteAllWhiteboardObjects(cPage2);
                }
            }

        }

        private void DeleteSelectedWhiteboardObject(object sender, EventArgs e)
        {
            Canvas cPage;

            if (currentProcedure != null)
                cPage = currentProcedure.Motherboard as Canvas;

            IProcedureSlice anotherProcedure = null;
            int index = project.CurrentSliceIndex;
            if (project.CurrentSliceIndex % 2 == 1)
            {
                index = index + 1;
                if (!(index > project.LastSliceIndex))
                {
                    anotherProcedure = project.ProcedureList.ProcedureSlice[index];
                }
            }
            else
            {
                index = index - 1;
                if (!(index < project.FirstSliceIndex))
                {
                    anotherProcedure = project.ProcedureList.ProcedureSlice[index];
                }
            }

            if (anotherProcedure != null)
            {
                Canvas cPage2 = anotherProcedure.Motherboard as Canvas;
            }


            // Leaves drawing mode and switches the screen into object-selecting state.
            PlayFunction.DrawingType = DrawingType.None;
            PlayFunction.ScreenOpState = ScreenOpState.ObjectSelecting;
        }

        private void ClearSelectedItem()
        {
            // Returns at once when there is no project, for example after Dispose.
            if (project == null)
            {
                return;
            }

            Canvas cPage;
            if (currentProcedure != null)
                cPage = currentProcedure.Motherboard as Canvas;

            IProcedureSlice anotherProcedure = null;
            int index = project.CurrentSliceIndex;
            if (project.CurrentSliceIndex % 2 == 1)
            {
                index = index + 1;
                if (!(index > project.LastSliceIndex))
                {
                    anotherProcedure = project.ProcedureList.ProcedureSlice[index];
                }
            }
            else
            {
                index = index - 1;
                if (!(index < project.FirstSliceIndex))
                {
                    anotherProcedure = project.ProcedureList.ProcedureSlice[index];
                }
            }

            if (anotherProcedure != null)
            {
                Canvas cPage2 = anotherProcedure.Motherboard as Canvas;
            }
        }



        #endregion

        #region 前頁復原

        private void VolumeControl()
        {
            // Applies the foreground volume to both visible pages: the current slice and its
            // parity partner, which may be null at either end of the project.
            ForegroundVolumeControl(currentProcedure);

            IProcedureSlice anotherProcedure = null;
            int index;
            if (project.CurrentSliceIndex % 2 == 1)
            {
                index = project.CurrentSliceIndex + 1;
                if (!(index > project.LastSliceIndex))
                {
                    anotherProcedure = project.ProcedureList.ProcedureSlice[index];
                }
            }
            else
            {
                index = project.CurrentSliceIndex - 1;
                if (!(index < project.FirstSliceIndex))
                {
                    anotherProcedure = project.ProcedureList.ProcedureSlice[index];
                }
            }

            ForegroundVolumeControl(anotherProcedure);
        }

        /// <summary>
        /// false detaches and true attaches the sheet-index handler. A true call does not remove
        /// first, so calls must be paired false then true, as LoadPageContent does, to keep a
        /// single subscription.
        /// </summary>
        public void CombinePageChangedEvent(bool isDo)
        {
            if (isDo == false)
            {
                PlayFunction.OnBookSheetIndexChanged -= ProcedureSliceIndexChanged;
            }
            else
            {
                PlayFunction.OnBookSheetIndexChanged += ProcedureSliceIndexChanged;
            }
        }

        #endregion

        #region  前後十頁清記憶體，Release前後十頁記憶體的沒有關係，越前面顯示的圖片記憶體會Release後再load回記憶體
        public void ReleaseMemory()
        {
            int interval;
            for (int i = 0; i < PlayFunction.PlayController.Project.SliceCount; i++)
            {
                Canvas temp = PlayFunction.PlayController.Project.ProcedureList.ProcedureSlice[i].Motherboard as Canvas;
                // Slices within 4 of the current index keep their boards. For current 10, slices 6
                // to 14 are untouched, and every other board is detached, put on CanvasBase and
                // has its media released.
                interval = Math.Abs(project.CurrentSliceIndex - i);
           
                if (interval < 5)
                {
                    continue;
                }
                if (temp.Parent != null)
                {
                    (temp.Parent as Canvas).Children.Remove(temp);
                }
                // After the removal above, Parent no longer refers to CanvasBase, so the board is
                // added to CanvasBase.
                if (temp.Parent != PlayFunction.CalvaVo.CanvasBase)
                {
                    PlayFunction.CalvaVo.CanvasBase.Children.Add(temp);
                }
                else
                {
                    (temp.Parent as Canvas).Children.Remove(temp);
                }
                (temp as DefaultMotherboard).ReleaseMedia();
            }
            // Forces the book to lay out again now that boards have left it.
            flip.book.UpdateLayout();
        }

        public void AddMotherboardIntoCanvas()
        {
            // i follows the position in the slice list, including slices whose board is not a
            // DefaultMotherboard, so it stays equal to the slice index.
            int i = 0;
            CalvaVo Page = PlayFunction.CalvaVo;
            foreach (IProcedureSlice proc in project.ProcedureList.ProcedureSlice)
            {
                DefaultMotherboard board = proc.Motherboard as DefaultMotherboard;
                if (board != null)
                {
                    board.SetValue(Canvas.LeftProperty, -5000.0);
                    board.SetValue(Canvas.TopProperty, -5000.0);
                    // Only a board with no parent is added to CanvasLeft. It gets media loaded
                    // only when it is the current slice, and released otherwise. Boards that
                    // already have a parent are only moved off-screen and collapsed.
                    if (board.Parent == null)
                    {
                        Page.CanvasLeft.Children.Add(board);
                        board.Visibility = Visibility.Visible;
                        if (i == project.CurrentSliceIndex)
                        {
                            if (!board.hasLoadMedia)
                            {
                                board.LoadMedia();
                            }
                        }
                        else
                        {
                            if (board.hasLoadMedia)
                            {
                                board.ReleaseMedia();
                            }
                        }
                    }
                    // Every board ends collapsed here; LoadPageContent makes a board visible again
                    // when it enters the flip.
                    board.Visibility = Visibility.Collapsed;
                }
                i++;
            }
        }
        #endregion
    }
}
