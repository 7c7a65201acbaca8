/*
 * Completes a left-button press on the book canvas. The shared PlayFunction state holds a pending
 * insert type. Depending on it, the handler either places a prepared picture, video, GIF or
 * attachment, or a newly built sticky note, at the release point on the board held in
 * downMotherBoard. Otherwise it closes the current drawing gesture with WhiteboardDrawing.endDraw
 * and treats the result as an erase, text copy, capture, partial zoom or a kept stroke or shape.
 * Most branches then reset the shared insert type, drawing type and screen state, refresh the page
 * notes and may queue a record call to the web service on the dispatcher. A separate mouse-leave
 * handler hides images inside an ink presenter.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using eBook.Model;
using System.Linq;
using ImageTools.IO.Gif;
using ImageTools;
using ImageTools.IO;
using eBook.Buttons;
using System.Diagnostics.CodeAnalysis;
using eBook.Control;
using System.Windows.Threading;
using eBook.Utility;
using eBook.Buttons.ClickFunction;
using IT = ImageTools.IO.Png;
using eBook.Model.ObjectV2;
using System.Windows.Media.Effects;
using System.Windows.Resources;
namespace eBook
{
    public partial class CalvaVo : UserControl
    {
        /// <summary>
        /// Runs on every left-button release over the canvas base. The insert and drawing work only
        /// happens when downMotherBoard is set and the drawing type is neither Fill nor Thumb. In
        /// every case the release then reaches the pending-select handling and the thumbnail
        /// note-mark refresh at the end.
        /// </summary>
        private void CanvasBase_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            // The picture, video, GIF and drawing branches clear downMotherBoard to null when they
            // finish. A second release without the field being set again therefore skips this
            // whole block.
            if (downMotherBoard != null && eBook.Model.PlayFunction.DrawingType != DrawingType.Fill && eBook.Model.PlayFunction.DrawingType != DrawingType.Thumb)
            {
                // The project may be of another type, in which case the cast gives null; every
                // IsDirty assignment below is guarded against that.
                DefaultProject defaultProject = Model.PlayFunction.PlayController.Project as DefaultProject;
                // objectInsertType separates placing a pending object from finishing a drawing
                // gesture. None and any value not listed fall to the default branch.
                switch (eBook.Model.PlayFunction.objectInsertType)
                {
                    case ObjectInsertType.Picture:
                        {
                            // The picture object is prepared before the click and only placed
                            // here. If it is null, nothing is added, but the shared state below is
                            // still reset.
                            WhiteboardObjectBaseV2 wbpobj = eBook.Model.PlayFunction.InsertedPictureObjectV2;
                            if (wbpobj != null)
                            {
                                try
                                {
                                    // Only this add is guarded. The failure is logged and
                                    // execution continues, so position, page links and the state
                                    // reset still run even if the add threw.
                                    downMotherBoard.Children.Add(wbpobj);
                                }
                                catch (Exception ex)
                                {
                                    // sometimes, it will crash at Silverlight
                                    Utilities.Log("插入圖片發生錯誤：" + ex.Message);
                                }
                                // The release point is measured in downMotherBoard's own
                                // coordinate space. For example, a release 120 px right of and 80
                                // px below the board's origin gives OBJ_X 120 and OBJ_Y 80.
                                wbpobj.OBJ_X = e.GetPosition(downMotherBoard).X;
                                wbpobj.OBJ_Y = e.GetPosition(downMotherBoard).Y;

                                // When the press is not on the drawing board, the object is tied
                                // to both page boards and the current sheet index, and setLocation
                                // is called with those values. On the drawing board these stay
                                // unset.
                                if (!onDrawingBoard)
                                {
                                    wbpobj.LPage = LeftMotherBoard;
                                    wbpobj.RPage = RightMotherBoard;
                                    wbpobj.SheetOwner = getSheetindex();
                                    wbpobj.setLocation();
                                }
                                // Flags the project as having unsaved changes.
                                if (defaultProject != null) defaultProject.IsDirty = true;
                            }
                            // Clears the pending insert and returns to object selecting with no
                            // drawing tool. Without this, the next release would try to insert
                            // again.
                            eBook.Model.PlayFunction.InsertedPictureObject = null;
                            eBook.Model.PlayFunction.objectInsertType = ObjectInsertType.None;
                            eBook.Model.PlayFunction.ScreenOpState = ScreenOpState.ObjectSelecting;
                            eBook.Model.PlayFunction.DrawingType = DrawingType.None;
                            downMotherBoard = null;
                            // The record call is queued with Dispatcher.BeginInvoke, so the web
                            // request runs after this handler returns instead of inline during the
                            // mouse event.
                            if (eBook.Utility.Config.IsRecordByExternal)
                            {
                                Model.PlayFunction.CalvaVo.Dispatcher.BeginInvoke(() =>
                                {
                                    WebService.Web.syncRecord(RecordService.RecordBehavior.InsertPicture, "合適的位置", "物件插入", "");
                                });
                            }
                            break;
                        }
                    // Follows the picture branch, but the board add is not wrapped in try/catch.
                    // An exception from Children.Add leaves the handler before the state reset
                    // below.
                    case ObjectInsertType.Video:
                        {
                            // The video object comes from InsertedVideoObjectV2 and is placed at
                            // the release point in the same way as a picture.
                            WhiteboardObjectBaseV2 wbpobj = Model.PlayFunction.InsertedVideoObjectV2;
                            if (wbpobj != null)
                            {
                                downMotherBoard.Children.Add(wbpobj);
                                wbpobj.OBJ_X = e.GetPosition(downMotherBoard).X;
                                wbpobj.OBJ_Y = e.GetPosition(downMotherBoard).Y;
                                if (!onDrawingBoard)
                                {
                                    wbpobj.LPage = LeftMotherBoard;
                                    wbpobj.RPage = RightMotherBoard;
                                    wbpobj.SheetOwner = getSheetindex();
                                    wbpobj.setLocation();
                                }
                                if (defaultProject != null) defaultProject.IsDirty = true;
                            }
                            eBook.Model.PlayFunction.InsertedPictureObject = null;
                            eBook.Model.PlayFunction.objectInsertType = ObjectInsertType.None;
                            eBook.Model.PlayFunction.ScreenOpState = ScreenOpState.ObjectSelecting;
                            eBook.Model.PlayFunction.DrawingType = DrawingType.None;
                            downMotherBoard = null;
                            if (eBook.Utility.Config.IsRecordByExternal)
                            {
                                Model.PlayFunction.CalvaVo.Dispatcher.BeginInvoke(() =>
                                {
                                    // The behavior passed is InsertVideo, so the external record
                                    // distinguishes video inserts from picture inserts.
                                    WebService.Web.syncRecord(RecordService.RecordBehavior.InsertVideo, "合適的位置", "物件插入", "");
                                });
                            }
                            break;
                        }
                    // Same pattern as the picture branch, using InsertedGifObjectV2 and the
                    // InsertGif record behavior.
                    case ObjectInsertType.Gif:
                        {
                            WhiteboardObjectBaseV2 wbpobj = Model.PlayFunction.InsertedGifObjectV2;
                            if (wbpobj != null)
                            {
                                downMotherBoard.Children.Add(wbpobj);
                                wbpobj.OBJ_X = e.GetPosition(downMotherBoard).X;
                                wbpobj.OBJ_Y = e.GetPosition(downMotherBoard).Y;
                                if (!onDrawingBoard)
                                {
                                    wbpobj.LPage = LeftMotherBoard;
                                    wbpobj.RPage = RightMotherBoard;
                                    wbpobj.SheetOwner = getSheetindex();
                                    wbpobj.setLocation();
                                }
                                if (defaultProject != null) defaultProject.IsDirty = true;
                            }
                            eBook.Model.PlayFunction.InsertedPictureObject = null;
                            eBook.Model.PlayFunction.objectInsertType = ObjectInsertType.None;
                            eBook.Model.PlayFunction.ScreenOpState = ScreenOpState.ObjectSelecting;
                            eBook.Model.PlayFunction.DrawingType = DrawingType.None;
                            downMotherBoard = null;
                            if (eBook.Utility.Config.IsRecordByExternal)
                            {
                                Model.PlayFunction.CalvaVo.Dispatcher.BeginInvoke(() =>
                                {
                                    WebService.Web.syncRecord(RecordService.RecordBehavior.InsertGif, "合適的位置", "物件插入", "");
                                });
                            }

                            break;
                        }                                                                   
                    // Builds a new text-mode sticky note rather than placing a prepared object.
                    // The note is moveable, changeable, erasable, sizeable and marked as drawn by
                    // the user.
                    case ObjectInsertType.TextSticky:
                        TextObjectV3 wbpt = new TextObjectV3()
                        {
                            Type = "Sticky",

                            DrawingMode = TextObjectV3.DrawingModes.text,
                            IsMoveable = true,
                            IsChangeable = true,
                            IsEraseable = true,
                            IsSizeable = true,
							IsUserDrawing = true,
                        };
                        // Sizes the note from the origin to the configured default. For example, a
                        // default of 200×150 gives a note spanning 0..200 by 0..150 before it is
                        // positioned.
                        wbpt.SetSize(
                            new Point(0, 0),
                            new Point(
                                eBook.Utility.Config.DefaultTextobjectV3Size.Width, 
                                eBook.Utility.Config.DefaultTextobjectV3Size.Height));
                        wbpt.PressentMode = TextObjectV3.PressentModes.Draw;

                        // The boundary starts at the release point with the same default size. A
                        // release at (300, 40) with a 200×150 default gives a rectangle from (300,
                        // 40) to (500, 190).
                        Rect r = new Rect
                        {
                            X = e.GetPosition(downMotherBoard).X,
                            Y = e.GetPosition(downMotherBoard).Y,
                            Width = Utility.Config.DefaultTextobjectV3Size.Width,
                            Height = Utility.Config.DefaultTextobjectV3Size.Height
                        };
                        wbpt.BoundaryPoint = r;
                        // The note is added to the board before SliceIndex, position and fitBound
                        // are applied.
                        downMotherBoard.Children.Add(wbpt);
                        var motherboard = downMotherBoard as DefaultMotherboard;
                        // SliceIndex is copied only when the board is a DefaultMotherboard;
                        // otherwise the note keeps its own value.
                        if (motherboard != null) wbpt.SliceIndex = motherboard.SliceIndex;
                        wbpt.OBJ_X = e.GetPosition(downMotherBoard).X;
                        wbpt.OBJ_Y = e.GetPosition(downMotherBoard).Y;
                        // fitBound is called after OBJ_X and OBJ_Y are set.
                        wbpt.fitBound();
                        if (!onDrawingBoard)
                        {
                            wbpt.LPage = LeftMotherBoard;
                            wbpt.RPage = RightMotherBoard;
                            wbpt.SheetOwner = getSheetindex();
                            wbpt.setLocation();
                        }

                        eBook.Model.PlayFunction.InsertedGifObject = null;
                        // Clears the insert type and drawing type so the next press does not
                        // create another note.
                        eBook.Model.PlayFunction.objectInsertType = ObjectInsertType.None;
                        eBook.Model.PlayFunction.ScreenOpState = ScreenOpState.ObjectSelecting;
                        eBook.Model.PlayFunction.DrawingType = DrawingType.None;
                        if (defaultProject != null) defaultProject.IsDirty = true;
                        // Returns the text tool button to its unpressed image. The second
                        // toolbar's button is updated only when rightSideiPadToolBar is on.
                        if (eBook.Buttons.ButtonController.Controller.GetButton(DrawingType.Text1.ToString()) != null)
                        {
                            eBook.Buttons.ButtonController.Controller.GetButton(DrawingType.Text1.ToString()).setUnPressImage();
                        }
                        if (eBook.Utility.Config.rightSideiPadToolBar == true && eBook.Buttons.ButtonController.Controller.GetButton2(DrawingType.Text1.ToString()) != null)
                        {
                            eBook.Buttons.ButtonController.Controller.GetButton2(DrawingType.Text1.ToString()).setUnPressImage();
                        }

                        // Refreshes the page notes so they include the new note, then switches to
                        // the select tool.
                        eBook.Model.PlayFunction.PlayController.PageNoteObjectsUpdate();
                        (new SelectFunction()).click();
                        // A slider value above 1 puts the screen into drag state after selecting;
                        // at 1 it stays in object selecting. ToolBar is not null-checked in this
                        // branch.
                        if (ToolBar.Slider.Value > 1)
                        {
                            GlobalSetting.IsDraging = true;
                            eBook.Model.PlayFunction.ScreenOpState = ScreenOpState.Drag;
                        }
                        if (eBook.Utility.Config.IsRecordByExternal)
                        {
                            Model.PlayFunction.CalvaVo.Dispatcher.BeginInvoke(() =>
                            {
                                WebService.Web.syncRecord(RecordService.RecordBehavior.InsertTextSticky, "合適的位置", "物件插入", "");
                            });
                        }

                        break;
                    // Builds a draw-mode sticky note with the same flags, size and placement steps
                    // as the text-mode note above.
                    case ObjectInsertType.Sticky:
                        TextObjectV3 wbpt2 = new TextObjectV3();
                        wbpt2.DrawingMode = TextObjectV3.DrawingModes.draw;
                        wbpt2.Type = "Sticky";

                        wbpt2.IsMoveable = true;
                        wbpt2.IsChangeable = true;
                        wbpt2.IsEraseable = true;
                        wbpt2.IsSizeable = true;
                        wbpt2.IsUserDrawing = true;
                        wbpt2.SetSize(
                            new Point(0, 0),
                            new Point(
                                eBook.Utility.Config.DefaultTextobjectV3Size.Width,
                                eBook.Utility.Config.DefaultTextobjectV3Size.Height));
                        wbpt2.PressentMode = TextObjectV3.PressentModes.Draw;

                        Rect r2 = new Rect
                        {
                            X = e.GetPosition(downMotherBoard).X,
                            Y = e.GetPosition(downMotherBoard).Y,
                            Width = Utility.Config.DefaultTextobjectV3Size.Width,
                            Height = Utility.Config.DefaultTextobjectV3Size.Height
                        };
                        wbpt2.BoundaryPoint = r2;
                        downMotherBoard.Children.Add(wbpt2);
						var mb = downMotherBoard as DefaultMotherboard;
						if (mb != null) wbpt2.SliceIndex = mb.SliceIndex;
                        wbpt2.OBJ_X = e.GetPosition(downMotherBoard).X;
                        wbpt2.OBJ_Y = e.GetPosition(downMotherBoard).Y;
                        wbpt2.fitBound();

                        if (!onDrawingBoard)
                        {
                            wbpt2.LPage = LeftMotherBoard;
                            wbpt2.RPage = RightMotherBoard;
                            wbpt2.SheetOwner = getSheetindex();
                            wbpt2.setLocation();
                        }

                        eBook.Model.PlayFunction.InsertedGifObject = null;
                        eBook.Model.PlayFunction.objectInsertType = ObjectInsertType.None;
                        eBook.Model.PlayFunction.ScreenOpState = ScreenOpState.ObjectSelecting;
                        // Unlike the text-mode note, this sets both the drawing type and
                        // currnetPanState to Brush so the next press draws. Strokes made while the
                        // pressed board is a draw-mode TextObjectV3 are handed to that note by the
                        // default branch.
                        eBook.Model.PlayFunction.DrawingType = DrawingType.Brush;
                        eBook.Model.PlayFunction.currnetPanState = DrawingType.Brush;
                        // Returns the Sticky button to its unpressed image on the primary toolbar,
                        // and on the second toolbar when rightSideiPadToolBar is on.
                        if (eBook.Buttons.ButtonController.Controller.GetButton("Sticky") != null) eBook.Buttons.ButtonController.Controller.GetButton("Sticky").setUnPressImage();
                        if (eBook.Utility.Config.rightSideiPadToolBar == true && eBook.Buttons.ButtonController.Controller.GetButton2("Sticky") != null) eBook.Buttons.ButtonController.Controller.GetButton2("Sticky").setUnPressImage();
                        if (defaultProject != null) defaultProject.IsDirty = true;

                        // Clears the flag that marks a whiteboard object's board as selected.
                        wbobjMotherBoardSelected = false;

                        eBook.Model.PlayFunction.PlayController.PageNoteObjectsUpdate();
                        // Here ToolBar is null-checked before its slider is read. A value above 1
                        // switches to drag state, as in the text-mode note branch.
                        if (ToolBar != null && ToolBar.Slider.Value > 1)
                        {
                            GlobalSetting.IsDraging = true;
                            eBook.Model.PlayFunction.ScreenOpState = ScreenOpState.Drag;
                        }
                        // Refreshes the toolbar button images to match the Brush state set above.
                        buttonImageControl.ChangeImage();

                        if (eBook.Utility.Config.IsRecordByExternal)
                        {
                            Model.PlayFunction.CalvaVo.Dispatcher.BeginInvoke(() =>
                            {
                                WebService.Web.syncRecord(RecordService.RecordBehavior.InsertSticky, "合適的位置", "物件插入", "");
                            });
                        }

                        buttonImageControl.ChangeImage();
                        break;
                    // Places the prepared attachment at the release point. Unlike the other
                    // inserts, it sets the page links and sheet whether or not onDrawingBoard is
                    // set.
                    case ObjectInsertType.Attachment:
                        downMotherBoard.Children.Add(Model.PlayFunction.InsertedObjectV2);
                        Model.PlayFunction.InsertedObjectV2.LPage = LeftMotherBoard;
                        Model.PlayFunction.InsertedObjectV2.RPage = RightMotherBoard;
                        Model.PlayFunction.InsertedObjectV2.OBJ_X = e.GetPosition(downMotherBoard).X;
                        Model.PlayFunction.InsertedObjectV2.OBJ_Y = e.GetPosition(downMotherBoard).Y;
						Model.PlayFunction.InsertedObjectV2.SheetOwner = getSheetindex();
                        Model.PlayFunction.InsertedObjectV2.setLocation();
                        // Clears the shared reference so a later release cannot add the same
                        // object a second time.
                        Model.PlayFunction.InsertedObjectV2 = null;
                        Model.PlayFunction.objectInsertType = ObjectInsertType.None;
                        break;
                    default:
                        // Partial zoom: the rectangle returned by endDraw is passed to ChangeScale
                        // as the sender. The screen then returns to object selecting with the drag
                        // tool.
                        if (eBook.Model.PlayFunction.ScreenOpState == ScreenOpState.PartialZoomIn)
                        {
                            WhiteboardObjectBaseV2 retObj2 = WhiteboardDrawing.endDraw();
                            eBook.Model.PlayFunction.ChangeScale(retObj2, EventArgs.Empty);
                            eBook.Model.PlayFunction.ScreenOpState = ScreenOpState.ObjectSelecting;
                            (new DargBook()).click();
                            buttonImageControl.ChangeImage();
                        }
                        else if (eBook.Model.PlayFunction.DrawingType != DrawingType.None)
                        {
                            // Finishes a drawing gesture. Erase, TextCopy and Capture consume the
                            // drawn shape; every other tool keeps the result as a new object.
                            switch (eBook.Model.PlayFunction.DrawingType)
                            {
                                // The shape from endDraw only marks the erase area, so it is
                                // deleted at once. WhiteboardDrawing.EraseCount decides whether
                                // the user must confirm.
                                case DrawingType.Erase:
                                    WhiteboardObjectBaseV2 retObj = WhiteboardDrawing.endDraw();
                                    retObj.Delete();
                                    bool doDel = true;
                                    // Two or more hits ask for confirmation. For example,
                                    // EraseCount 1 deletes without a prompt. EraseCount 3 followed
                                    // by Cancel calls EraseingCancle, and nothing is removed.
                                    if (WhiteboardDrawing.EraseCount >= 2)
                                    {
                                        MessageBoxResult unSelectChanged = MessageBox.Show(eBook.Resources.Localization.ConfirmToDeleteSelectedObjs, "", MessageBoxButton.OKCancel);
                                        if (unSelectChanged == MessageBoxResult.OK)doDel = true;
                                        else
                                        {
                                            doDel = false;
                                            WhiteboardDrawing.EraseingCancle();
                                        }
                                    }
                                    if (doDel)
                                    {
                                       // Removes a trailing RectangleObjectV2 from the board.
                                       // Children must not be empty here, because Enumerable.Last
                                       // throws on an empty sequence.
                                       if (downMotherBoard.Children.Last() is RectangleObjectV2)
                                        {
                                            downMotherBoard.Children.RemoveAt(downMotherBoard.Children.Count - 1);
                                        }
                                       // Runs EraseingChangeOpacity(true) and then refreshes the
                                       // book.
                                       WhiteboardDrawing.EraseingChangeOpacity(true);
                                       
                                       eBook.Model.PlayFunction.BookRefreshMethod();
                                    }
                                    // Runs after both a confirmed and a cancelled erase: it
                                    // refreshes the page notes, selects, updates the button images
                                    // and resets dragging.
                                    eBook.Model.PlayFunction.PlayController.PageNoteObjectsUpdate();
                                    (new SelectFunction()).click();
                                    buttonImageControl.ChangeImage();
                                    eBook.Model.PlayFunction.resetDragingValue();
                                    break;
                                // The height of the drawn rectangle chooses which lines of the
                                // slice's text are copied. Only its vertical span is used.
                                case DrawingType.TextCopy:
                                    WhiteboardObjectBaseV2 retOb = WhiteboardDrawing.endDraw();
                                    if (WhiteboardDrawing.MouseDownMotherBoard != null && WhiteboardDrawing.MouseDownMotherBoard is DefaultMotherboard)
                                    {
                                        DefaultMotherboard mboard = WhiteboardDrawing.MouseDownMotherBoard as DefaultMotherboard;
                                        // The board's SliceIndex indexes the current project's
                                        // procedure slices. The as-cast gives null when that slice
                                        // is not a GeneralProcedureSlice.
                                        GeneralProcedureSlice slice = GetCurrentProject().ProcedureList.ProcedureSlice[mboard.SliceIndex] as GeneralProcedureSlice;
                                        double sY = retOb.BoundaryPoint.Y;
                                        double eY = retOb.BoundaryPoint.Y + retOb.BoundaryPoint.Height;
                                        // Converts board pixels into the text boundary's units.
                                        // For example, TextInfoBoundary.Height 1000 over a board
                                        // height of 500 gives ratioY 2, so a selection from y 100
                                        // to 150 asks for text between 200 and 300.
                                        double ratioY = slice.TextInfoBoundary.Height / mboard.Height;
                                        string retText = slice.GetTextInHeightRange(sY * ratioY, eY * ratioY);
                                        // The copy window is created once, placed in LayoutRoot
                                        // row 1 at 650×700, and reused and made visible again on
                                        // later copies.
                                        if (textCopyWindow == null)
                                        {
                                            textCopyWindow = new Control.TextCopyWidow();
                                            Grid.SetRow(textCopyWindow, 1);
                                            textCopyWindow.Width = 650;
                                            textCopyWindow.Height = 700;
                                            LayoutRoot.Children.Add(textCopyWindow);
                                        }
                                        textCopyWindow.Visibility = Visibility.Visible;
                                        textCopyWindow.TextBox.Text = retText;
                                    }
                                    // The selection rectangle is deleted whether or not a window
                                    // was shown. The tool then goes back to select when the slider
                                    // is at 1, or to drag otherwise.
                                    retOb.Delete();
                                    if (ToolBar.Slider.Value == 1) (new SelectFunction()).click(); else (new DargBook()).click();
                                    buttonImageControl.ChangeImage();
                                    eBook.Model.PlayFunction.resetDragingValue();
                                    break;
                                // The drawn rectangle's OBJ_X, OBJ_Y, OBJ_W and OBJ_H become the
                                // capture area on downMotherBoard. The shape itself is deleted
                                // first.
                                case DrawingType.Capture:
                                    WhiteboardObjectBaseV2 retObj4 = WhiteboardDrawing.endDraw();
                                    retObj4.Delete();
                                    Model.PlayFunction.CalvaVo.cb.SetCapturePicture(
                                        downMotherBoard,
                                        new Rect(retObj4.OBJ_X, retObj4.OBJ_Y, retObj4.OBJ_W, retObj4.OBJ_H)
                                    );

                                    // Shows the capture panel, plays the packaged sound from a
                                    // relative resource URI and returns to object selecting.
                                    Model.PlayFunction.CalvaVo.cb.Visibility = Visibility.Visible;
                                    Model.PlayFunction.DrawingType = DrawingType.None;
                                    string u = "/eBook;component/Images/CAMERA.mp3";
                                    Model.PlayFunction.CalvaVo.MediaElement2.Source = new Uri(u, UriKind.Relative);
                                    Model.PlayFunction.CalvaVo.MediaElement2.Play();
                                    Model.PlayFunction.DrawingType = DrawingType.None;
                                    Model.PlayFunction.ScreenOpState = ScreenOpState.ObjectSelecting;
                                    buttonImageControl.ChangeImage();
                                    break;
                                // Every other tool: the stroke or shape from endDraw is kept as a
                                // new object if it passes the size test.
                                default:
                                    WhiteboardObjectBaseV2 retObj3 = WhiteboardDrawing.endDraw();
                                    // Clears the drawing state after endDraw has returned the
                                    // finished object.
                                    WhiteboardDrawing.CleanDrawObject();
                                    // A null result, or a non-text object whose OBJ_W and OBJ_H
                                    // are both exactly 0, is dropped. A text object, any non-zero
                                    // width or height, or a NaN size is kept.
                                    if (retObj3 != null && (retObj3 is TextObjectV3 || retObj3.OBJ_H > 0 || retObj3.OBJ_W > 0 || double.IsNaN(retObj3.OBJ_H) || double.IsNaN(retObj3.OBJ_W)))
                                    {
                                        retObj3.IsUserDrawing = true;
                                        // This route is used when drawing on the drawing board or
                                        // when the press started on a TextObjectV3; otherwise the
                                        // object goes onto a book page.
                                        if (onDrawingBoard || WhiteboardDrawing.MouseDownMotherBoard is TextObjectV3)
                                        {
                                            var brushTry3 = retObj3 as BrushObjectV2;
                                            // Only brush objects with points are kept on this
                                            // route. Other shapes and empty strokes are not added
                                            // to any board.
                                            if (brushTry3 != null && brushTry3.HasPoint)
                                            {
												if (WhiteboardDrawing.MouseDownMotherBoard is TextObjectV3)
                                                {
													//把此次筆劃傳給textObj
                                                    TextObjectV3 tbobj = downMotherBoard as TextObjectV3;
                                                    // Only a draw-mode note takes the stroke. tbobj
                                                    // comes from downMotherBoard, so that board must be
                                                    // the same TextObjectV3 seen by WhiteboardDrawing.
                                                    if (tbobj.DrawingMode == TextObjectV3.DrawingModes.draw)
                                                    {
                                                        // SheetOwner -1 and the cleared move and size flags
                                                        // bind the stroke to the note's inner layer instead
                                                        // of a page sheet.
                                                        retObj3.SheetOwner = -1;
                                                        retObj3.IsMoveable = false;
                                                        retObj3.IsSizeable = false;
                                                        tbobj.coverInnerSense.Children.Add(retObj3);
                                                        wbobjMotherBoardSelected = false;
                                                        // The red pen button is looked up once and cached in
                                                        // redbrbtn for later strokes.
                                                        if (redbrbtn == null) redbrbtn = GetPen();
                                                            //iPad紅色筆的效果
                                                        var clickFunction = redbrbtn.buttonClick as BrushFunction;
                                                        // With CanCancelBrush, a release outside the note's
                                                        // actual bounds ends inking and switches to select.
                                                        // For example, on a note 200 px wide, a release at x
                                                        // 230 switches to select, while a release at x 150
                                                        // keeps the pen.
                                                        if (clickFunction.CanCancelBrush)
                                                        {
                                                            Point point1;
                                                            bool end = false;
                                                            point1 = e.GetSafePosition(downMotherBoard);
                                                            if (point1.X < 0 || point1.Y < 0 || point1.X > tbobj.ActualWidth || point1.Y > tbobj.ActualHeight) end = true;
                                                            if (end)
                                                            {
                                                                (new SelectFunction()).click();
                                                            }
                                                        }
                                                        else
                                                        {
                                                            // In iPad style, the selected border colour follows
                                                            // the current pen: red, black or blue, and red for
                                                            // any other pen state.
                                                            if (eBook.Utility.Config.IsUsingiPadStyle)
                                                            {
                                                                if (Model.PlayFunction.currnetPanState == DrawingType.RedBrush)
                                                                {
                                                                    Model.PlayFunction.SelectedBorderColor = new SolidColorBrush(Colors.Red);
                                                                }
                                                                else if (Model.PlayFunction.currnetPanState == DrawingType.BlackBrush)
                                                                {
                                                                    Model.PlayFunction.SelectedBorderColor = new SolidColorBrush(Colors.Black);
                                                                }
                                                                else if (Model.PlayFunction.currnetPanState == DrawingType.BlueBrush)
                                                                {
                                                                    Model.PlayFunction.SelectedBorderColor = new SolidColorBrush(Colors.Blue);
                                                                }
                                                                else
                                                                {
                                                                    Model.PlayFunction.SelectedBorderColor = new SolidColorBrush(Colors.Red);
                                                                }
                                                            }
                                                        }
                                                        // Restores the drawing type to the current pen so
                                                        // the next stroke continues with the same pen.
                                                        Model.PlayFunction.DrawingType = Model.PlayFunction.currnetPanState;
                                                    }
                                                }
                                                else
                                                {
                                                    // Strokes on the drawing board belong to no sheet
                                                    // and go straight onto the pressed board.
                                                    retObj3.SheetOwner = -1;
                                                    downMotherBoard.Children.Add(retObj3);
                                                }
                                            }
                                            // Applies to the whole route, even when the stroke was
                                            // not kept. If the pen state is None, the dragging
                                            // values are reset.
                                            Model.PlayFunction.DrawingType = Model.PlayFunction.currnetPanState;
                                            if (Model.PlayFunction.DrawingType == eBook.Utility.DrawingType.None)
                                            {
                                                eBook.Model.PlayFunction.resetDragingValue();
                                            }
                                        }
                                        else
                                        {
                                            // Page route: the object is tied to the current sheet
                                            // and to both page boards before it is placed.
                                            retObj3.SheetOwner = getSheetindex();
                                            retObj3.LPage = LeftMotherBoard;
                                            retObj3.RPage = RightMotherBoard;

                                            double realOBJ_X;
                                            // When retObj3.st.ScaleX is negative, the left edge is
                                            // taken as OBJ_X minus OBJ_W. For example, OBJ_X 300
                                            // with OBJ_W 80 gives 220.
                                            if (retObj3.st.ScaleX < 0)
                                                realOBJ_X = retObj3.OBJ_X - retObj3.OBJ_W;
                                            else
                                                realOBJ_X = retObj3.OBJ_X;

                                            // In single-page-note mode, the object always goes
                                            // onto the pressed board, with no overflow check.
                                            if (eBook.Utility.Config.meetingHubSinglePageNote)
                                            {
                                                downMotherBoard.Children.Add(retObj3);
                                                var board = downMotherBoard as DefaultMotherboard;
                                                if (board != null) retObj3.SliceIndex = board.SliceIndex;
                                            }
                                            else
                                            {
                                                // Goes to the over-page layer when in Summary mode
                                                // with the right edge past the board width, or in
                                                // any mode when the left edge is negative. For
                                                // example, on a 500-wide board in Summary mode, a
                                                // left edge of 450 with width 80 reaches 530 and
                                                // overflows.
                                                if ((eBook.Model.PlayFunction.OpMode == eBook.Utility.OperationMode.Summary)
                                                && ((realOBJ_X + retObj3.OBJ_W) > downMotherBoard.Width) || realOBJ_X < 0)
                                                {
                                                    // A negative left edge is shifted by the left
                                                    // board's width. For example, OBJ_X -20 with a
                                                    // 500-wide left board becomes 480 on the over-page
                                                    // layer.
                                                    if (realOBJ_X < 0)
                                                    {
                                                        retObj3.OBJ_X += LeftMotherBoard.Width;
                                                    }
                                                    OverPageCanvas.Children.Add(retObj3);
                                                    // isOverPage marks objects that live on
                                                    // OverPageCanvas rather than on a single page board.
                                                    retObj3.isOverPage = true;
                                                    var board = downMotherBoard as DefaultMotherboard;
                                                    if (board != null) retObj3.SliceIndex = board.SliceIndex;
                                                }
                                                else
                                                {
                                                    downMotherBoard.Children.Add(retObj3);
                                                    var board = downMotherBoard as DefaultMotherboard;
                                                    if (board != null) retObj3.SliceIndex = board.SliceIndex;
                                                }
                                            }
                                            // setLocation is called after the object is on its
                                            // final parent, whichever path was taken.
                                            retObj3.setLocation();
                                        }

                                        // Text and LineNotes act once per use and then return to
                                        // select. Other tools stay active for the next stroke.
                                        if (eBook.Model.PlayFunction.DrawingType == DrawingType.Text || eBook.Model.PlayFunction.DrawingType == DrawingType.LineNotes)
                                        {
                                            eBook.Model.PlayFunction.DrawingType = DrawingType.None;
                                            eBook.Model.PlayFunction.ScreenOpState = ScreenOpState.ObjectSelecting;
                                            buttonImageControl.ChangeImage();
                                        }

                                        // Refreshes the page notes so they include the new object,
                                        // then queues a DrawingAndNotes record when external
                                        // recording is on.
                                        eBook.Model.PlayFunction.PlayController.PageNoteObjectsUpdate();
                                        if (eBook.Utility.Config.IsRecordByExternal)
                                        {
                                            Model.PlayFunction.CalvaVo.Dispatcher.BeginInvoke(() =>
                                            {
                                                WebService.Web.syncRecord(RecordService.RecordBehavior.DrawingAndNotes, "合適的位置", "劃筆塗鴉", "");
                                            });
                                        }
                                    }
                                    break;
                            }
                            // Set for every drawing type in this branch, including a cancelled
                            // erase. Clearing the board ends this gesture.
                            _isDirty = true;
                            downMotherBoard = null;
                        }
                        break;
                }
            }
            // Handled on every release, even when the main block was skipped. The flag is cleared
            // in every mode, including Presentation2, where the select click itself is skipped.
            if (isNeedtoCallSelect)
            {
                if (eBook.Model.PlayFunction.OpMode != OperationMode.Presentation2)
                {
                    (new SelectFunction()).click();
                }
                isNeedtoCallSelect = false;
            }

            // Refreshes the note marks on the thumbnails after every release.
            UpdateNoteMarksOnThumb();
        }

        /// <summary>
        /// Hides every Image child of the ink presenter when the pointer leaves. The sender must be
        /// an InkPresenter, or the cast gives null.
        /// </summary>
        private void InkPresenter_MouseLeave(object sender, MouseEventArgs e)
        {
            foreach (var obj in (sender as System.Windows.Controls.InkPresenter).Children)
            {
                if (obj is System.Windows.Controls.Image)
                {
                    obj.Visibility = Visibility.Collapsed;
                }
            }
        }
        /// <summary>
        /// Returns the button stored under "RedBrush"; the as-cast gives null when that entry is
        /// not a BrushButton.
        /// </summary>
        private BrushButton GetPen()
        {
            return ButtonController.Controller.Buttons["RedBrush"] as BrushButton;
        }
    }
}
