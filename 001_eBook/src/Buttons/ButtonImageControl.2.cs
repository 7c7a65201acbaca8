using System.Collections.Generic;
using eBook.Utility;
using eBook.Model;

namespace eBook.Buttons
{
    /// <summary>
    /// Holds the toolbar buttons and redraws their pressed or unpressed images from the shared
    /// PlayFunction state.
    /// </summary>
    public class ButtonImageControl
    {
        public ButtonImageControl()
        {
            Buttons = new List<ButtonBase>();
        }
        List<ButtonBase> Buttons;
        public void addButtons(ButtonBase button)
        {
            Buttons.Add(button);
        }
        public void Clear()
        {
            Buttons.Clear();
        }
        /// <summary>
        /// Returns the first button whose state equals the given name, or null if none matches;
        /// each lookup scans the whole list.
        /// </summary>
        public ButtonBase getButton(string state)
        {
            foreach (ButtonBase button in Buttons)
            {
                if (button.state == state) return button;
            }
            return null;
        }
        /// <summary>
        /// Resets every changeable button to unpressed, then presses those matching the current
        /// PlayFunction states, so the latest section wins when a button is named in two.
        /// </summary>
        public void ChangeImage()
        {
            #region AllButton
            // Buttons that are not image-changeable keep whatever image they had; only the
            // sections below can still press them.
            foreach (ButtonBase button in Buttons)
            {
                if (button.IsImageChangeable)
                    button.setUnPressImage();
            }
            #region PlayState
            // A play-state value not listed here leaves the play buttons as reset above.
            switch (PlayFunction.playState)
            {
                case PlayState.Playing:
                    if (getButton(PlayState.Playing.ToString()) != null)
                        getButton(PlayState.Playing.ToString()).setPressImage();
                    // PlayStop is one toggle button: pressed while playing, unpressed otherwise.
                    if (getButton("PlayStop") != null)
                        getButton("PlayStop").setPressImage();
                    break;
                case PlayState.Stopped:
                    if (getButton(PlayState.Stopped.ToString()) != null)
                        getButton(PlayState.Stopped.ToString()).setPressImage();
                    if (getButton("PlayStop") != null)
                        getButton("PlayStop").setUnPressImage();
                    break;
                // With nothing playing, the Stopped button shows pressed, the same as an explicit
                // stop.
                case PlayState.None:
                    // The test uses the enum name and the call uses a literal; both must name the
                    // same button.
                    if (getButton(PlayState.Stopped.ToString()) != null)
                        getButton("Stopped").setPressImage();
                    if (getButton("PlayStop") != null)
                        getButton("PlayStop").setUnPressImage();
                    break;
            }
            #endregion PlayState

            #region OperationMode
            // Only the button for the current mode is pressed; the others stay unpressed from the
            // reset.
            switch (PlayFunction.OpMode)
            {
                case OperationMode.Presentation:
                    if (getButton(OperationMode.Presentation.ToString()) != null)
                        getButton(OperationMode.Presentation.ToString()).setPressImage();
                    break;
                case OperationMode.Presentation2:
                    if (getButton(OperationMode.Presentation2.ToString()) != null)
                        getButton(OperationMode.Presentation2.ToString()).setPressImage();
                    break;
                case OperationMode.Practice:
                    if (getButton(OperationMode.Practice.ToString()) != null)
                        getButton(OperationMode.Practice.ToString()).setPressImage();
                    break;
            }
            #endregion OperationMode

            #region ObjectInsertType
            // Only Sticky has a button image; other insert types leave nothing pressed here.
            switch (PlayFunction.objectInsertType)
            {
                case ObjectInsertType.Sticky:
                    if (getButton("Sticky") != null)
                        getButton("Sticky").setPressImage();
                    break;
            }
            #endregion ObjectInsertType

            #region PlayMode
            switch (PlayFunction.PlayController.playMode)
            {
                case PlayMode.Auto:
                    if (getButton(PlayMode.Auto.ToString()) != null)
                        getButton(PlayMode.Auto.ToString()).setPressImage();
                    break;
                case PlayMode.Manual:
                    // Manual mode has no button of its own; it shows as the Auto button unpressed.
                    if (getButton(PlayMode.Auto.ToString()) != null)
                        getButton(PlayMode.Auto.ToString()).setUnPressImage();
                    break;
            }
            #endregion PlayMode

            #region DrawingBoardState
            // The outer null checks skip the switch when the toolbar lacks that button.
            if(getButton("DrawingBoard")!=null)
            {
                switch (PlayFunction.DrawingBoardState)
                {

                    case DrawingBoardState.DrawingBoardOpen:
                        if (getButton("DrawingBoard") != null)
                            getButton("DrawingBoard").setPressImage();
                        break;
                    case DrawingBoardState.DrawingBoardClose:
                        if (getButton("DrawingBoard") != null)
                            getButton("DrawingBoard").setUnPressImage();
                        break;
                }
            }
            
            #endregion DrawingBoardState

            #region ToolHideMode
            // The Hide button reflects both modes: pressed while tools are hidden, unpressed while
            // shown.
            if(getButton(ToolHideMode.Hide.ToString()) != null)
            {
                switch (PlayFunction.toolHideMode)
                {
                    case Utility.ToolHideMode.Hide:
                        if (getButton(ToolHideMode.Hide.ToString()) != null)
                            getButton(ToolHideMode.Hide.ToString()).setPressImage();
                        break;
                    case Utility.ToolHideMode.Show:
                        if (getButton(ToolHideMode.Hide.ToString()) != null)
                            getButton(ToolHideMode.Hide.ToString()).setUnPressImage();
                        break;
                }
            }
            #endregion ToolHideMode

            #region ToolBox
            // The single button named ToolBoxClose stands for the tool box: pressed when it is
            // open.
            if (getButton(Utility.ToolBox.ToolBoxClose.ToString()) != null)
            {
                switch (PlayFunction.toolBoxState)
                {
                    case Utility.ToolBox.ToolBoxOpen:
                        if (getButton(Utility.ToolBox.ToolBoxClose.ToString()) != null)
                            getButton(Utility.ToolBox.ToolBoxClose.ToString()).setPressImage();
                        break;
                    case Utility.ToolBox.ToolBoxClose:
                        if (getButton(Utility.ToolBox.ToolBoxClose.ToString()) != null)
                            getButton(Utility.ToolBox.ToolBoxClose.ToString()).setUnPressImage();
                        break;
                }
            }
            #endregion ToolBox

            #region ScreenOpState
            switch (PlayFunction.screenOpState)
            {
                case Utility.ScreenOpState.Drag:
                    if (getButton(Utility.ScreenOpState.Drag.ToString()) != null)
                        getButton(Utility.ScreenOpState.Drag.ToString()).setPressImage();
                    break;
                case Utility.ScreenOpState.ObjectSelecting:
                    if (getButton(Utility.ScreenOpState.ObjectSelecting.ToString()) != null)
                        getButton(Utility.ScreenOpState.ObjectSelecting.ToString()).setPressImage();
                    break;
            }
            #endregion ScreenOpState

            #region DrawingType
            // Drawing type names map to button states by enum name, except LineNotes, which uses
            // the LineNote button.
            switch (PlayFunction.DrawingType)
            {
                case DrawingType.LineNotes:
                    if (getButton("LineNote") != null)
                        getButton("LineNote").setPressImage();
                    break;
                case DrawingType.Arrow:
                    if (getButton(DrawingType.Arrow.ToString()) != null)
                        getButton(DrawingType.Arrow.ToString()).setPressImage();
                    break;
                // A brush with opacity set shows as the Highlighter button rather than Brush.
                case DrawingType.Brush:
                    if (PlayFunction.isOpacity)
                    {
                        if (getButton(DrawingType.Highlighter.ToString()) != null)
                            getButton(DrawingType.Highlighter.ToString()).setPressImage();
                    }
                    else
                    {
                        if (getButton(DrawingType.Brush.ToString()) != null)
                            getButton(DrawingType.Brush.ToString()).setPressImage();
                    }
                    break;
                case DrawingType.Ellipse:
                    if (getButton(DrawingType.Ellipse.ToString()) != null)
                        getButton(DrawingType.Ellipse.ToString()).setPressImage();
                    break;
                case DrawingType.Text:
                    if (getButton(DrawingType.Text.ToString()) != null)
                        getButton(DrawingType.Text.ToString()).setPressImage();
                    break;
                case DrawingType.Line:
                    if (getButton(DrawingType.Line.ToString()) != null)
                        getButton(DrawingType.Line.ToString()).setPressImage();
                    break;
                case DrawingType.Rectangle:
                    if (getButton(DrawingType.Rectangle.ToString()) != null)
                        getButton(DrawingType.Rectangle.ToString()).setPressImage();
                    break;
                case DrawingType.RedBrush:
                    if (getButton(DrawingType.RedBrush.ToString()) != null)
                        getButton(DrawingType.RedBrush.ToString()).setPressImage();
                    break;
                case DrawingType.BlueBrush:
                    if (getButton(DrawingType.BlueBrush.ToString()) != null)
                        getButton(DrawingType.BlueBrush.ToString()).setPressImage();
                    break;
                case DrawingType.BlackBrush:
                    if (getButton(DrawingType.BlackBrush.ToString()) != null)
                        getButton(DrawingType.BlackBrush.ToString()).setPressImage();
                    break;
                case DrawingType.Erase:
                    if (getButton(DrawingType.Erase.ToString()) != null)
                        getButton(DrawingType.Erase.ToString()).setPressImage();
                    break;
                case DrawingType.Capture:
                    if (getButton(DrawingType.Capture.ToString()) != null)
                        getButton(DrawingType.Capture.ToString()).setPressImage();
                    break;
            }
            #endregion DrawingType

            #region ShowClue
            // The ShowClue button is pressed while answer hints are shown and unpressed while they
            // are hidden.
            if (getButton("ShowClue") != null)
            {
                switch (PlayFunction.AnswerHintSwitch)
                {
                    case AnswerHint.Show:
                        if (getButton("ShowClue") != null)
                            getButton("ShowClue").setPressImage();
                        break;
                    case AnswerHint.Hidden:
                        if (getButton("ShowClue") != null)
                            getButton("ShowClue").setUnPressImage();
                        break;
                }
            }
            #endregion ShowClue
            #endregion AllButton

        }
    }
}
