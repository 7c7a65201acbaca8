/*
 * Brings the pressed or unpressed look of the toolbar buttons into line with the current
 * application state, read from PlayFunction, Config and the Silverlight host. ChangeImage first
 * returns every image-changeable button, except Connect buttons, to its unpressed image. It then
 * runs a fixed series of state checks, each pressing or unpressing the button whose name matches
 * that state. Buttons are looked up by string name through ButtonController.Controller, and the
 * second button set is touched only when Config.rightSideiPadToolBar is on. Besides images, the
 * method also enables the record button, shows or collapses the three colour-brush buttons and
 * sets their tooltips, and writes PlayFunction.currnetPanState for several drawing types.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;



namespace eBook.Buttons
{
    public partial class ButtonImageControl
    {
        /// <summary>
        /// Name-keyed buttons taken from the controller at construction. ChangeImage's reset loop
        /// iterates these values, while single lookups go through getButton and the controller
        /// instead.
        /// </summary>
        public Dictionary<string, ButtonBase> Buttons;
        /// <summary>
        /// Second name-keyed set taken from the controller. Its buttons are reset and updated only
        /// when Config.rightSideiPadToolBar is true.
        /// </summary>
        public Dictionary<string, ButtonBase> Buttons2;
        /// <summary>
        /// Both fields are read from ButtonController.Controller here, so that controller must
        /// already exist when this constructor runs.
        /// </summary>
        public ButtonImageControl()
        {
            this.Buttons = ButtonController.Controller.Buttons;
            Buttons2 = ButtonController.Controller.Buttons2;
        }

        /// <summary>
        /// Looks up a button in the first set by name. ChangeImage checks every result for null
        /// before using it, so a name with no button is simply skipped.
        /// </summary>
        private ButtonBase getButton(string name)
        {
            return ButtonController.Controller.GetButton(name);
        }
        /// <summary>
        /// Same lookup for the second set. Every call to it in ChangeImage sits behind a
        /// Config.rightSideiPadToolBar check.
        /// </summary>
        private ButtonBase getButton2(string name)
        {
            return ButtonController.Controller.GetButton2(name);
        }

        /// <summary>
        /// Recomputes every image from the current state instead of tracking what changed, so it
        /// can be called after any state change. The reset loops must stay first. Many branches
        /// below only press the active button and rely on the reset to clear older presses. Moving
        /// the reset later would wipe the state just applied, and dropping it would leave a
        /// previously chosen tool looking pressed.
        /// </summary>
        public void ChangeImage()
        {
            foreach (ButtonBase b in this.Buttons.Values)
            {
                // Connect buttons are skipped, so this method leaves their image as it was.
                if (b is Buttons.Connect) continue;
                // Only buttons flagged IsImageChangeable are reset. The others keep whatever image
                // they already had, including a press from an earlier call.
                if (b.IsImageChangeable) b.setUnPressImage();
            }

            // The second set is reset only in the right-side toolbar configuration; otherwise its
            // images are not touched here.
            if (eBook.Utility.Config.rightSideiPadToolBar)
            {
                foreach (ButtonBase b in Buttons2.Values)
                {
                    // Same rule as the first set: Connect buttons and buttons that are not
                    // image-changeable keep their current image.
                    if (b is Buttons.Connect) continue;
                    if (b.IsImageChangeable) b.setUnPressImage();
                }
            }
            // The record button is handled only if the button under this name is an
            // OperactionRecordButton; otherwise the whole block is skipped.
            ButtonBase undoButton = getButton("OperactionRecord");
            if (undoButton != null)
            {
                OperactionRecordButton undoBtn = undoButton as OperactionRecordButton;
                if (undoBtn != null)
                {
                    // The status is set to Enable and the image is chosen before SetButtonStatus
                    // and SetBindingState run, so those two calls happen after both have been
                    // applied.
                    undoBtn.ButtonStatus = ButtonBase.BtnStatus.Enable;
                    // Operacting shows the pressed image, while Initial and Finish show the
                    // unpressed one. Any other state value leaves the image as the reset loop left
                    // it.
                    switch (eBook.Model.PlayFunction.OperactionState)
                    {
                        case eBook.Model.PlayFunction.OperactionStates.Initial:
                            undoButton.setUnPressImage();
                            break;
                        case eBook.Model.PlayFunction.OperactionStates.Operacting:
                            undoButton.setPressImage();
                            break;
                        case eBook.Model.PlayFunction.OperactionStates.Finish:
                            undoButton.setUnPressImage();
                            break;
                    }
                    undoBtn.SetButtonStatus();
                    undoBtn.SetBindingState(eBook.Model.PlayFunction.OperactionState);
                }
            }


            // Enum ToString gives the member name, so Playing looks up the button named "Playing".
            // Stopped and None are handled the same way: both press the "Stopped" button and
            // unpress "PlayStop". As a result, PlayStop reads as pressed only while playing.
            switch (eBook.Model.PlayFunction.playState)
            {
                case Utility.PlayState.Playing:
                    if (getButton(Utility.PlayState.Playing.ToString()) != null) getButton(Utility.PlayState.Playing.ToString()).setPressImage();
                    if (getButton("PlayStop") != null) getButton("PlayStop").setPressImage();
                    break;
                case Utility.PlayState.Stopped:
                    if (getButton(Utility.PlayState.Stopped.ToString()) != null) getButton(Utility.PlayState.Stopped.ToString()).setPressImage();
                    if (getButton("PlayStop") != null) getButton("PlayStop").setUnPressImage();
                    break;
                // None borrows the Stopped look; no button named after None is looked up.
                case Utility.PlayState.None:
                    if (getButton(Utility.PlayState.Stopped.ToString()) != null) getButton(Utility.PlayState.Stopped.ToString()).setPressImage();
                    if (getButton("PlayStop") != null) getButton("PlayStop").setUnPressImage();
                    break;

            }

            // The record button follows the visibility of CalvaVo.MusicRecodeGrid: Collapsed means
            // unpressed, and any other visibility means pressed. The second-set copy is updated
            // only when the first-set button exists, because this check encloses both.
            if (getButton("MusicRecode") != null)
            {
                if (eBook.Model.PlayFunction.CalvaVo.MusicRecodeGrid.Visibility == Visibility.Collapsed)
                {
                    getButton("MusicRecode").setUnPressImage();
                    if (eBook.Utility.Config.rightSideiPadToolBar)
                        if (getButton2("MusicRecode") != null) getButton2("MusicRecode").setUnPressImage();
                }
                else
                {
                    getButton("MusicRecode").setPressImage();
                    if (eBook.Utility.Config.rightSideiPadToolBar)
                        if (getButton2("MusicRecode") != null) getButton2("MusicRecode").setPressImage();

                }
            }

            // Only the active mode's button is pressed. The other mode buttons rely on the earlier
            // reset to look unpressed, and any other mode value presses nothing.
            switch (eBook.Model.PlayFunction.OpMode)
            {
                case Utility.OperationMode.Presentation:
                    if (getButton(Utility.OperationMode.Presentation.ToString()) != null) getButton(Utility.OperationMode.Presentation.ToString()).setPressImage();
                    break;
                case Utility.OperationMode.Presentation2:
                    if (getButton(Utility.OperationMode.Presentation2.ToString()) != null) getButton(Utility.OperationMode.Presentation2.ToString()).setPressImage();
                    break;
                case Utility.OperationMode.Practice:
                    if (getButton(Utility.OperationMode.Practice.ToString()) != null) getButton(Utility.OperationMode.Practice.ToString()).setPressImage();
                    break;

            }

            // Only the Sticky insert type has a button to press; any other value presses nothing
            // here.
            switch (eBook.Model.PlayFunction.objectInsertType)
            {
                case Utility.ObjectInsertType.Sticky:
                    if (getButton("Sticky") != null) getButton("Sticky").setPressImage();
                    if (eBook.Utility.Config.rightSideiPadToolBar)
                        if (getButton2("Sticky") != null) getButton2("Sticky").setPressImage();
                    break;

            }

            // A single "Auto" button stands for both modes. It is pressed for Auto and explicitly
            // unpressed for Manual.
            switch (eBook.Model.PlayFunction.PlayController.playMode)
            {
                case Utility.PlayMode.Auto:
                    if (getButton(Utility.PlayMode.Auto.ToString()) != null) getButton(Utility.PlayMode.Auto.ToString()).setPressImage();
                    break;
                case Utility.PlayMode.Manual:
                    if (getButton(Utility.PlayMode.Auto.ToString()) != null) getButton(Utility.PlayMode.Auto.ToString()).setUnPressImage();
                    break;

            }


            // Pressed while the drawing board is open and unpressed when it is closed. Any other
            // state value leaves the button as the reset left it.
            if (getButton("DrawingBoard") != null)
            {
                switch (eBook.Model.PlayFunction.DrawingBoardState)
                {
                    case Utility.DrawingBoardState.DrawingBoardOpen:
                        if (getButton("DrawingBoard") != null) getButton("DrawingBoard").setPressImage();
                        break;
                    case Utility.DrawingBoardState.DrawingBoardClose:
                        if (getButton("DrawingBoard") != null) getButton("DrawingBoard").setUnPressImage();
                        break;

                }
            }

            // Full-screen state is read from the Silverlight host content, not from PlayFunction,
            // so the image follows the actual full-screen state at the moment of the call.
            if (getButton("FullScreen") != null)
            {
                bool fullScreen = Application.Current.Host.Content.IsFullScreen;
                if (fullScreen == true)
                {
                    if (getButton("FullScreen") != null) getButton("FullScreen").setPressImage();
                }
                else
                {
                    if (getButton("FullScreen") != null) getButton("FullScreen").setUnPressImage();
                }
            }

            // One button named "Hide" acts as a toggle: pressed in Hide mode, unpressed in Show
            // mode.
            if (getButton(Utility.ToolHideMode.Hide.ToString()) != null)
            {
                switch (eBook.Model.PlayFunction.toolHideMode)
                {
                    case Utility.ToolHideMode.Hide:
                        if (getButton(Utility.ToolHideMode.Hide.ToString()) != null) getButton(Utility.ToolHideMode.Hide.ToString()).setPressImage();
                        break;
                    case Utility.ToolHideMode.Show:
                        if (getButton(Utility.ToolHideMode.Hide.ToString()) != null) getButton(Utility.ToolHideMode.Hide.ToString()).setUnPressImage();
                        break;

                }
            }

            // The button named after ToolBoxClose is pressed while the tool box is open and
            // unpressed when it is closed.
            if (getButton(Utility.ToolBox.ToolBoxClose.ToString()) != null)
            {
                switch (eBook.Model.PlayFunction.toolBoxState)
                {
                    case Utility.ToolBox.ToolBoxOpen:
                        if (getButton(Utility.ToolBox.ToolBoxClose.ToString()) != null) getButton(Utility.ToolBox.ToolBoxClose.ToString()).setPressImage();
                        break;
                    case Utility.ToolBox.ToolBoxClose:
                        if (getButton(Utility.ToolBox.ToolBoxClose.ToString()) != null) getButton(Utility.ToolBox.ToolBoxClose.ToString()).setUnPressImage();
                        break;

                }
            }

            // Presses the button for the current screen operation. The literal "ZoomUp" and
            // "ZoomDown" match those enum member names. Any other state leaves these buttons as
            // reset.
            switch (eBook.Model.PlayFunction.screenOpState)
            {
                case Utility.ScreenOpState.Drag:
                    if (getButton(Utility.ScreenOpState.Drag.ToString()) != null) getButton(Utility.ScreenOpState.Drag.ToString()).setPressImage();
                    break;
                case Utility.ScreenOpState.ObjectSelecting:
                    if (getButton(Utility.ScreenOpState.ObjectSelecting.ToString()) != null) getButton(Utility.ScreenOpState.ObjectSelecting.ToString()).setPressImage();
                    break;
                case Utility.ScreenOpState.ZoomUp:
                    if (getButton("ZoomUp") != null) getButton("ZoomUp").setPressImage();
                    break;
                case Utility.ScreenOpState.ZoomDown:
                    if (getButton("ZoomDown") != null) getButton("ZoomDown").setPressImage();
                    break;
            }


            // None presses nothing, leaving every popup button as reset. Each other listed type
            // presses the button named after it.
            switch (eBook.Model.PlayFunction.PopupToolBarType)
            {
                case Utility.PopupToolBarType.None:
                    break;
                case Utility.PopupToolBarType.CreateExam:
                    if (getButton(Utility.PopupToolBarType.CreateExam.ToString()) != null) getButton(Utility.PopupToolBarType.CreateExam.ToString()).setPressImage();
                    break;
                case Utility.PopupToolBarType.ExamResult:
                    if (getButton(Utility.PopupToolBarType.ExamResult.ToString()) != null) getButton(Utility.PopupToolBarType.ExamResult.ToString()).setPressImage();
                    break;
                case Utility.PopupToolBarType.NoteTool:
                    if (getButton(Utility.PopupToolBarType.NoteTool.ToString()) != null) getButton(Utility.PopupToolBarType.NoteTool.ToString()).setPressImage();
                    break;
                case Utility.PopupToolBarType.Discussion:
                    if (getButton(Utility.PopupToolBarType.Discussion.ToString()) != null) getButton(Utility.PopupToolBarType.Discussion.ToString()).setPressImage();
                    break;

            }

            // Screenshot state is kept in its own field, apart from DrawingType below. The
            // ScreenShot button is therefore set both ways here, whatever the current drawing tool
            // is.
            if (eBook.Model.PlayFunction.screenShotType == Utility.DrawingType.ScreenShot)
            {
                if (getButton(Utility.DrawingType.ScreenShot.ToString()) != null) getButton(Utility.DrawingType.ScreenShot.ToString()).setPressImage();

                if (eBook.Utility.Config.rightSideiPadToolBar)
                    if (getButton2(Utility.DrawingType.ScreenShot.ToString()) != null) getButton2(Utility.DrawingType.ScreenShot.ToString()).setPressImage();
            }
            else
            {
                if (getButton(Utility.DrawingType.ScreenShot.ToString()) != null) getButton(Utility.DrawingType.ScreenShot.ToString()).setUnPressImage();

                if (eBook.Utility.Config.rightSideiPadToolBar)
                    if (getButton2(Utility.DrawingType.ScreenShot.ToString()) != null) getButton2(Utility.DrawingType.ScreenShot.ToString()).setUnPressImage();
            }


            // Presses the button for the current drawing tool and, for some tools, records a pen
            // state in PlayFunction.currnetPanState. Brush and the three colour brushes store
            // their own type, while Text1, Text, Erase and TextCopy store None. FileExport,
            // LineNotes, Arrow, Ellipse, Line, Rectangle, Capture and None leave it unchanged.
            switch (eBook.Model.PlayFunction.DrawingType)
            {
                case Utility.DrawingType.FileExport:
                    if (getButton(Utility.DrawingType.FileExport.ToString()) != null) getButton(Utility.DrawingType.FileExport.ToString()).setPressImage();
                    if (eBook.Utility.Config.rightSideiPadToolBar)
                        if (getButton2(Utility.DrawingType.FileExport.ToString()) != null) getButton2(Utility.DrawingType.FileExport.ToString()).setPressImage();
                    break;
                case Utility.DrawingType.LineNotes:
                    // LineNotes maps to a button named "LineNote", not to its enum name.
                    if (getButton("LineNote") != null) getButton("LineNote").setPressImage();
                    break;
                case Utility.DrawingType.Arrow:
                    if (getButton(Utility.DrawingType.Arrow.ToString()) != null) getButton(Utility.DrawingType.Arrow.ToString()).setPressImage();
                    break;
                case Utility.DrawingType.Brush:
                     // When isOpacity is set, a brush is shown on the Highlighter button instead
                     // of the Brush button. Either way the pan state records Brush.
                     if (eBook.Model.PlayFunction.isOpacity)
                     {
                         if (getButton(Utility.DrawingType.Highlighter.ToString()) != null) getButton(Utility.DrawingType.Highlighter.ToString()).setPressImage();
                     }
                     else
                     {
                        if (getButton(Utility.DrawingType.Brush.ToString()) != null) getButton(Utility.DrawingType.Brush.ToString()).setPressImage();
                    }
                    eBook.Model.PlayFunction.currnetPanState = Utility.DrawingType.Brush;
                    break;
                case Utility.DrawingType.Ellipse:
                    if (getButton(Utility.DrawingType.Ellipse.ToString()) != null) getButton(Utility.DrawingType.Ellipse.ToString()).setPressImage();
                    break;
                case Utility.DrawingType.Text1:
                    if (getButton(Utility.DrawingType.Text1.ToString()) != null) getButton(Utility.DrawingType.Text1.ToString()).setPressImage();
                    if (eBook.Utility.Config.rightSideiPadToolBar)
                        if (getButton2(Utility.DrawingType.Text1.ToString()) != null) getButton2(Utility.DrawingType.Text1.ToString()).setPressImage();
                    // Text1 and Text both press their own buttons, in both sets when the flag is
                    // on, and set the pan state to None.
                    eBook.Model.PlayFunction.currnetPanState = Utility.DrawingType.None;
                    break;
                case Utility.DrawingType.Text:
                    if (getButton(Utility.DrawingType.Text.ToString()) != null) getButton(Utility.DrawingType.Text.ToString()).setPressImage();
                    if (eBook.Utility.Config.rightSideiPadToolBar)
                        if (getButton2(Utility.DrawingType.Text.ToString()) != null) getButton2(Utility.DrawingType.Text.ToString()).setPressImage();
                    eBook.Model.PlayFunction.currnetPanState = Utility.DrawingType.None;
                    break;
                case Utility.DrawingType.Line:
                    if (getButton(Utility.DrawingType.Line.ToString()) != null) getButton(Utility.DrawingType.Line.ToString()).setPressImage();
                    break;
                case Utility.DrawingType.Rectangle:
                    if (getButton(Utility.DrawingType.Rectangle.ToString()) != null) getButton(Utility.DrawingType.Rectangle.ToString()).setPressImage();
                    break;
                case Utility.DrawingType.RedBrush:
                    // With threeColorButton on, the red, blue and black brush buttons share one
                    // slot. The active colour is made visible and pressed, and the other two are
                    // collapsed and unpressed. Here the red tooltip is set from the localization
                    // key "RedBrush"; the blue, black and None cases set it from "NoneBrush".
                    // Example: with both config flags on and DrawingType RedBrush, both sets show
                    // only a pressed red button, and currnetPanState becomes RedBrush.
                    if (Utility.Config.threeColorButton)
                    {
                        if (getButton(Utility.DrawingType.RedBrush.ToString()) != null)
                        {
                            getButton(Utility.DrawingType.RedBrush.ToString()).setToolTipService(Utility.GlobalSetting.GetLocalizationString("RedBrush"));
                            getButton(Utility.DrawingType.RedBrush.ToString()).setVisible();
                            getButton(Utility.DrawingType.RedBrush.ToString()).setPressImage();
                            // In this mode the pan state is written only if the red button exists.
                            // If no set has one, currnetPanState keeps its previous value.
                            eBook.Model.PlayFunction.currnetPanState = Utility.DrawingType.RedBrush;
                        }
                        if (getButton(Utility.DrawingType.BlueBrush.ToString()) != null)
                        {
                            getButton(Utility.DrawingType.BlueBrush.ToString()).setCollapsed();
                            getButton(Utility.DrawingType.BlueBrush.ToString()).setUnPressImage();
                        }
                        if (getButton(Utility.DrawingType.BlackBrush.ToString()) != null)
                        {
                            getButton(Utility.DrawingType.BlackBrush.ToString()).setCollapsed();
                            getButton(Utility.DrawingType.BlackBrush.ToString()).setUnPressImage();
                        }

                        // The second set gets the same slot arrangement. Writing currnetPanState
                        // again stores the same value as above.
                        if (eBook.Utility.Config.rightSideiPadToolBar)
                        {
                            if (getButton2(Utility.DrawingType.RedBrush.ToString()) != null)
                            {
                                getButton2(Utility.DrawingType.RedBrush.ToString()).setToolTipService(Utility.GlobalSetting.GetLocalizationString("RedBrush"));
                                getButton2(Utility.DrawingType.RedBrush.ToString()).setVisible();
                                getButton2(Utility.DrawingType.RedBrush.ToString()).setPressImage();
                                eBook.Model.PlayFunction.currnetPanState = Utility.DrawingType.RedBrush;
                            }
                            if (getButton2(Utility.DrawingType.BlueBrush.ToString()) != null)
                            {
                                getButton2(Utility.DrawingType.BlueBrush.ToString()).setCollapsed();
                                getButton2(Utility.DrawingType.BlueBrush.ToString()).setUnPressImage();
                            }
                            if (getButton2(Utility.DrawingType.BlackBrush.ToString()) != null)
                            {
                                getButton2(Utility.DrawingType.BlackBrush.ToString()).setCollapsed();
                                getButton2(Utility.DrawingType.BlackBrush.ToString()).setUnPressImage();
                            }
                        }
                    }
                    else
                    {
                        // Without threeColorButton the colour buttons are not shown or collapsed
                        // here; only the active one is pressed. The pan state is written whether
                        // or not the button exists.
                        if (getButton(Utility.DrawingType.RedBrush.ToString()) != null) getButton(Utility.DrawingType.RedBrush.ToString()).setPressImage();
                        if (eBook.Utility.Config.rightSideiPadToolBar)
                            if (getButton2(Utility.DrawingType.RedBrush.ToString()) != null) getButton2(Utility.DrawingType.RedBrush.ToString()).setPressImage();
                        eBook.Model.PlayFunction.currnetPanState = Utility.DrawingType.RedBrush;
                    }

                    break;
                case Utility.DrawingType.BlueBrush:
                    // Example: DrawingType BlueBrush with threeColorButton and
                    // rightSideiPadToolBar both on. In both sets, red is collapsed with the
                    // "NoneBrush" tooltip, blue is made visible and pressed, black is collapsed,
                    // and currnetPanState becomes BlueBrush.
                    if (Utility.Config.threeColorButton)
                    {
                        if (getButton(Utility.DrawingType.RedBrush.ToString()) != null)
                        {
                            getButton(Utility.DrawingType.RedBrush.ToString()).setToolTipService(Utility.GlobalSetting.GetLocalizationString("NoneBrush"));
                            getButton(Utility.DrawingType.RedBrush.ToString()).setCollapsed();
                            getButton(Utility.DrawingType.RedBrush.ToString()).setUnPressImage();
                        }
                        if (getButton(Utility.DrawingType.BlueBrush.ToString()) != null)
                        {
                            getButton(Utility.DrawingType.BlueBrush.ToString()).setVisible();
                            getButton(Utility.DrawingType.BlueBrush.ToString()).setPressImage();
                            eBook.Model.PlayFunction.currnetPanState = Utility.DrawingType.BlueBrush;
                        }
                        if (getButton(Utility.DrawingType.BlackBrush.ToString()) != null)
                        {
                            getButton(Utility.DrawingType.BlackBrush.ToString()).setCollapsed();
                            getButton(Utility.DrawingType.BlackBrush.ToString()).setUnPressImage();
                        }

                        if (eBook.Utility.Config.rightSideiPadToolBar)
                        {
                            if (getButton2(Utility.DrawingType.RedBrush.ToString()) != null)
                            {
                                getButton2(Utility.DrawingType.RedBrush.ToString()).setToolTipService(Utility.GlobalSetting.GetLocalizationString("NoneBrush"));
                                getButton2(Utility.DrawingType.RedBrush.ToString()).setCollapsed();
                                getButton2(Utility.DrawingType.RedBrush.ToString()).setUnPressImage();
                            }
                            if (getButton2(Utility.DrawingType.BlueBrush.ToString()) != null)
                            {
                                getButton2(Utility.DrawingType.BlueBrush.ToString()).setVisible();
                                getButton2(Utility.DrawingType.BlueBrush.ToString()).setPressImage();
                                eBook.Model.PlayFunction.currnetPanState = Utility.DrawingType.BlueBrush;
                            }
                            if (getButton2(Utility.DrawingType.BlackBrush.ToString()) != null)
                            {
                                getButton2(Utility.DrawingType.BlackBrush.ToString()).setCollapsed();
                                getButton2(Utility.DrawingType.BlackBrush.ToString()).setUnPressImage();
                            }
                        }
                    }
                    else
                    {
                        // Same fallback as the red case: press only the blue button and record
                        // BlueBrush unconditionally.
                        if (getButton(Utility.DrawingType.BlueBrush.ToString()) != null) getButton(Utility.DrawingType.BlueBrush.ToString()).setPressImage();
                        if (eBook.Utility.Config.rightSideiPadToolBar)
                            if (getButton2(Utility.DrawingType.BlueBrush.ToString()) != null) getButton2(Utility.DrawingType.BlueBrush.ToString()).setPressImage();
                        eBook.Model.PlayFunction.currnetPanState = Utility.DrawingType.BlueBrush;
                    }
                    break;
                case Utility.DrawingType.BlackBrush:
                    // Same slot arrangement as the other colours, with black as the visible,
                    // pressed colour and red carrying the "NoneBrush" tooltip.
                    if (Utility.Config.threeColorButton)
                    {
                        if (getButton(Utility.DrawingType.RedBrush.ToString()) != null)
                        {
                            getButton(Utility.DrawingType.RedBrush.ToString()).setToolTipService(Utility.GlobalSetting.GetLocalizationString("NoneBrush"));
                            getButton(Utility.DrawingType.RedBrush.ToString()).setCollapsed();
                            getButton(Utility.DrawingType.RedBrush.ToString()).setUnPressImage();
                        }
                        if (getButton(Utility.DrawingType.BlueBrush.ToString()) != null)
                        {
                            getButton(Utility.DrawingType.BlueBrush.ToString()).setCollapsed();
                            getButton(Utility.DrawingType.BlueBrush.ToString()).setUnPressImage();
                        }
                        if (getButton(Utility.DrawingType.BlackBrush.ToString()) != null)
                        {
                            getButton(Utility.DrawingType.BlackBrush.ToString()).setVisible();
                            getButton(Utility.DrawingType.BlackBrush.ToString()).setPressImage();
                            eBook.Model.PlayFunction.currnetPanState = Utility.DrawingType.BlackBrush;
                        }
                        if (eBook.Utility.Config.rightSideiPadToolBar)
                        {
                            if (getButton2(Utility.DrawingType.RedBrush.ToString()) != null)
                            {
                                getButton2(Utility.DrawingType.RedBrush.ToString()).setToolTipService(Utility.GlobalSetting.GetLocalizationString("NoneBrush"));
                                getButton2(Utility.DrawingType.RedBrush.ToString()).setCollapsed();
                                getButton2(Utility.DrawingType.RedBrush.ToString()).setUnPressImage();
                            }
                            if (getButton2(Utility.DrawingType.BlueBrush.ToString()) != null)
                            {
                                getButton2(Utility.DrawingType.BlueBrush.ToString()).setCollapsed();
                                getButton2(Utility.DrawingType.BlueBrush.ToString()).setUnPressImage();
                            }
                            if (getButton2(Utility.DrawingType.BlackBrush.ToString()) != null)
                            {
                                getButton2(Utility.DrawingType.BlackBrush.ToString()).setVisible();
                                getButton2(Utility.DrawingType.BlackBrush.ToString()).setPressImage();
                                eBook.Model.PlayFunction.currnetPanState = Utility.DrawingType.BlackBrush;
                            }
                        }
                    }
                    else
                    {
                        if (getButton(Utility.DrawingType.BlackBrush.ToString()) != null) getButton(Utility.DrawingType.BlackBrush.ToString()).setPressImage();
                        if (eBook.Utility.Config.rightSideiPadToolBar)
                            if (getButton2(Utility.DrawingType.BlackBrush.ToString()) != null) getButton2(Utility.DrawingType.BlackBrush.ToString()).setPressImage();
                        eBook.Model.PlayFunction.currnetPanState = Utility.DrawingType.BlackBrush;
                    }
                    break;
                // Erase presses its button in both sets when the flag is on and sets the pan state
                // to None.
                case Utility.DrawingType.Erase:
                    if (getButton(Utility.DrawingType.Erase.ToString()) != null) getButton(Utility.DrawingType.Erase.ToString()).setPressImage();
                    eBook.Model.PlayFunction.currnetPanState = Utility.DrawingType.None;
                    if (eBook.Utility.Config.rightSideiPadToolBar)
                        if (getButton2(Utility.DrawingType.Erase.ToString()) != null) getButton2(Utility.DrawingType.Erase.ToString()).setPressImage();
                    break;
                // TextCopy follows the same pattern as Erase: it presses its button, in the second
                // set too when the flag is on, and sets the pan state to None.
                case Utility.DrawingType.TextCopy:
                    if (getButton(Utility.DrawingType.TextCopy.ToString()) != null) getButton(Utility.DrawingType.TextCopy.ToString()).setPressImage();
                    eBook.Model.PlayFunction.currnetPanState = Utility.DrawingType.None;
                    if (eBook.Utility.Config.rightSideiPadToolBar)
                        if (getButton2(Utility.DrawingType.TextCopy.ToString()) != null) getButton2(Utility.DrawingType.TextCopy.ToString()).setPressImage();
                    break;
                // Capture presses only its first-set button and leaves currnetPanState unchanged.
                case Utility.DrawingType.Capture:
                    if (getButton(Utility.DrawingType.Capture.ToString()) != null) getButton(Utility.DrawingType.Capture.ToString()).setPressImage();
           
                    break;
                // With no drawing tool and threeColorButton on, the shared slot falls back to the
                // red button: visible but unpressed, with the "NoneBrush" tooltip, while blue and
                // black are collapsed. currnetPanState is not touched. Without threeColorButton
                // this case does nothing, so the colour buttons keep their reset look.
                case Utility.DrawingType.None:
                    if (Utility.Config.threeColorButton)
                    {
                        if (getButton(Utility.DrawingType.RedBrush.ToString()) != null)
                        {
                            getButton(Utility.DrawingType.RedBrush.ToString()).setToolTipService(Utility.GlobalSetting.GetLocalizationString("NoneBrush"));
                            getButton(Utility.DrawingType.RedBrush.ToString()).setVisible();
                            getButton(Utility.DrawingType.RedBrush.ToString()).setUnPressImage();
                        }
                        if (getButton(Utility.DrawingType.BlueBrush.ToString()) != null)
                        {
                            getButton(Utility.DrawingType.BlueBrush.ToString()).setCollapsed();
                            getButton(Utility.DrawingType.BlueBrush.ToString()).setUnPressImage();
                        }
                        if (getButton(Utility.DrawingType.BlackBrush.ToString()) != null)
                        {
                            getButton(Utility.DrawingType.BlackBrush.ToString()).setCollapsed();
                            getButton(Utility.DrawingType.BlackBrush.ToString()).setUnPressImage();
                        }

                        if (eBook.Utility.Config.rightSideiPadToolBar)
                        {
                            if (getButton2(Utility.DrawingType.RedBrush.ToString()) != null)
                            {
                                getButton2(Utility.DrawingType.RedBrush.ToString()).setToolTipService(Utility.GlobalSetting.GetLocalizationString("NoneBrush"));
                                getButton2(Utility.DrawingType.RedBrush.ToString()).setVisible();
                                getButton2(Utility.DrawingType.RedBrush.ToString()).setUnPressImage();
                            }
                            if (getButton2(Utility.DrawingType.BlueBrush.ToString()) != null)
                            {
                                getButton2(Utility.DrawingType.BlueBrush.ToString()).setCollapsed();
                                getButton2(Utility.DrawingType.BlueBrush.ToString()).setUnPressImage();
                            }
                            if (getButton2(Utility.DrawingType.BlackBrush.ToString()) != null)
                            {
                                getButton2(Utility.DrawingType.BlackBrush.ToString()).setCollapsed();
                                getButton2(Utility.DrawingType.BlackBrush.ToString()).setUnPressImage();
                            }
                        }
                    } 
                    break;

            }

            // The jump-page button is pressed while CalvaVo reports its thumbnails as open. The
            // unbraced else pairs with the IsThumbOpend check, so a missing button skips both
            // branches.
            ButtonBase jumpButton = getButton("JumpPage");
            if (jumpButton != null)
                if (eBook.Model.PlayFunction.CalvaVo.IsThumbOpend())
                    jumpButton.setPressImage();
                else
                    jumpButton.setUnPressImage();

            // ShowClue follows AnswerHintSwitch: pressed for Show, unpressed for Hidden. Any other
            // value leaves it as the reset left it.
            if (getButton("ShowClue") != null)
            {
                switch (eBook.Model.PlayFunction.AnswerHintSwitch)
                {
                    case eBook.Utility.AnswerHint.Show:
                        if (getButton("ShowClue") != null) getButton("ShowClue").setPressImage();
                        break;
                    case eBook.Utility.AnswerHint.Hidden:
                        if (getButton("ShowClue") != null) getButton("ShowClue").setUnPressImage();
                        break;

                }
            }

            // Nothing is returned; the method's effects are the button images, visibility,
            // tooltips and status, plus PlayFunction.currnetPanState.
            return;
        }
    }
}
