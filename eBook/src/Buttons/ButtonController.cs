/*
 * Keeps one shared registry of toolbar buttons, keyed by a state string. Buttons can be built on
 * demand by name or registered from outside. CreateButton works as get-or-create: a known name
 * maps to a concrete button type, a default image and sometimes a click function. Each new button
 * is then fixed in place, given a localized tooltip and the shared image control, and stored under
 * its name. A second registry, Buttons2, exists only when Config.rightSideiPadToolBar is set when
 * the controller is first built, and the AddButton2 and GetButton2 calls depend on it.
 */
using System;
using System.Collections.Generic;
using eBook.Buttons.ClickFunction;
using eBook.Utility;

namespace eBook.Buttons
{
    public class ButtonController
    {
        private static ButtonController buttonController;
        /// <summary>
        /// Builds the instance on first read and returns the same object afterwards. The
        /// constructor is private, so this getter is the only way to obtain a controller.
        /// </summary>
        public static ButtonController Controller
        {
            get
            {
                if (buttonController == null)
                {
                    buttonController = new ButtonController();
                }
                return buttonController;
            }
        }

        /// <summary>
        /// Main registry, filled by both AddButton and CreateButton. Its keys are state strings.
        /// </summary>
        private Dictionary<String, ButtonBase> buttons;
        public Dictionary<String, ButtonBase> Buttons
        {
            get { return buttons; }
            private set { buttons = value; }
        }

        /// <summary>
        /// Stays null unless the right-side toolbar flag was true when the singleton was
        /// constructed.
        /// </summary>
        private Dictionary<String, ButtonBase> buttons2;
        public Dictionary<String, ButtonBase> Buttons2
        {
            get { return buttons2; }
            private set { buttons2 = value; }
        }

        /// <summary>
        /// The flag is read only here, so changing Config.rightSideiPadToolBar later never creates
        /// Buttons2.
        /// </summary>
        private ButtonController()
        {
            Buttons = new Dictionary<string, ButtonBase>();
            if (Config.rightSideiPadToolBar)
                Buttons2 = new Dictionary<string, ButtonBase>();
        }

        /// <summary>
        /// Keys by button.state. If that state is already present, the new button is silently
        /// dropped and the earlier one stays registered.
        /// </summary>
        public void AddButton(ButtonBase button)
        {
            if (!Buttons.ContainsKey(button.state))
                Buttons.Add(button.state, button);
        }

        /// <summary>
        /// Needs Buttons2 to exist. With the right-side toolbar flag off, Buttons2 is null and this
        /// call throws NullReferenceException.
        /// </summary>
        public void AddButton2(ButtonBase button)
        {
            if (!Buttons2.ContainsKey(button.state))
                Buttons2.Add(button.state, button);
        }

        /// <summary>
        /// Empties both registries but keeps the dictionary objects. The null check lets this run
        /// when Buttons2 was never created. After clearing, CreateButton builds fresh button
        /// instances.
        /// </summary>
        public void Clear()
        {
            if (Buttons != null) Buttons.Clear();
            if (Buttons2 != null) Buttons2.Clear();
        }

        /// <summary>
        /// Returns null for an unknown state instead of throwing, so callers must check the result.
        /// </summary>
        public ButtonBase GetButton(String state)
        {
            if (Buttons.ContainsKey(state))
            {
                return Buttons[state];
            }
            return null;
        }

        /// <summary>
        /// Has the same precondition as AddButton2: Buttons2 must have been created.
        /// </summary>
        public ButtonBase GetButton2(String state)
        {
            if (Buttons2.ContainsKey(state))
                return Buttons2[state];
            return null;
        }

        /// <summary>
        /// If buttonName is already registered, the existing button is returned unchanged and
        /// buttonImageName is ignored.
        /// </summary>
        public ButtonBase CreateButton(String buttonName, String buttonImageName = null)
        {
            if (!Buttons.ContainsKey(buttonName))
            {
                ButtonBase button = null;
                // A name matching none of these cases leaves button null, so nothing is added and
                // the lookup at the end throws KeyNotFoundException. Callers must pass one of
                // these names or one already registered.
                switch (buttonName)
                {
                    // Each coloured pen gets a BrushFunction with a fixed solid colour and the
                    // matching DrawingType. The three colour cases differ only in those values and
                    // their default image.
                    case "RedBrush":
                        button = new BrushButton();
                        button.buttonClick = new BrushFunction(new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Red), DrawingType.RedBrush, true);
                        if (buttonImageName != null)
                        {
                            button.ImageFileName = buttonImageName;
                        }
                        else
                        {
                            button.ImageFileName = "btnRedpen";
                        }

                        break;
                    case "BlueBrush":
                        button = new BrushButton();
                        button.buttonClick = new BrushFunction(new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Blue), DrawingType.BlueBrush, true);
                        if (buttonImageName != null)
                        {
                            button.ImageFileName = buttonImageName;
                        }
                        else
                        {
                            button.ImageFileName = "btnBluepen";
                        }
                        break;

                    case "BlackBrush":
                        button = new BrushButton();
                        button.buttonClick = new BrushFunction(new System.Windows.Media.SolidColorBrush(System.Windows.Media.Colors.Black), DrawingType.BlackBrush, true);
                        if (buttonImageName != null)
                        {
                            button.ImageFileName = buttonImageName;
                        }
                        else
                        {
                            button.ImageFileName = "btnBlackpen";
                        }
                        break;

                    case "DrawToolBox":
                        button = new DrawToolBoxButton(null);
                        if (buttonImageName != null)
                        {
                            button.ImageFileName = buttonImageName;
                        }
                        else
                        {
                            button.ImageFileName = "qpenToolStripButton.Image";
                        }
                        break;

                    case "Sticky":
                        button = new StickyButton(null);
                        if (buttonImageName != null)
                        {
                            button.ImageFileName = buttonImageName;
                        }
                        else
                        {
                            button.ImageFileName = "paste";
                        }
                        break;

                    case "Erase":
                        button = new EraseButton(null);
                        if (buttonImageName != null)
                        {
                            button.ImageFileName = buttonImageName;
                        }
                        else
                        {
                            button.ImageFileName = "btndeleteV2_";
                        }
                        break;

                    case "Text1":
                        button = new TextBoxButton1(null);
                        if (buttonImageName != null)
                        {
                            button.ImageFileName = buttonImageName;
                        }
                        else
                        {
                            button.ImageFileName = "btnTextbox";
                        }
                        break;

                    case "InsertPicture":
                        button = new InsertPictureButton(null);
                        if (buttonImageName != null)
                        {
                            button.ImageFileName = buttonImageName;
                        }
                        else
                        {
                            button.ImageFileName = "btnPic";
                        }
                        break;

                    case "MusicRecode":
                        button = new MusicRecodeButton(null);
                        if (buttonImageName != null)
                        {
                            button.ImageFileName = buttonImageName;
                        }
                        else
                        {
                            button.ImageFileName = "btnrecording";
                        }
                        break;

                    case "UploadNote":
                        button = new UploadLineNoteButton(null);
                        if (buttonImageName != null)
                        {
                            button.ImageFileName = buttonImageName;
                        }
                        else
                        {
                            button.ImageFileName = "btnupload";
                        }
                        break;

                    case "NoteSwitch":
                        button = new NoteSwitchButton(null);
                        button.state = "LoadNotes";
                        if (buttonImageName != null)
                        {
                            button.ImageFileName = buttonImageName;
                        }
                        else
                        {
                            // ImageDir is set only in the fallback branch. For example,
                            // CreateButton("NoteSwitch") uses Images/Standard/btnchange, while
                            // CreateButton("NoteSwitch", "x") leaves the directory as the button
                            // itself set it.
                            button.ImageDir = "/eBook;component/Images/Standard/";
                            button.ImageFileName = "btnchange";
                        }
                        break;

                    case "Save":
                        button = new SaveButton(null);
                        if (buttonImageName != null)
                        {
                            button.ImageFileName = buttonImageName;
                        }
                        else
                        {
                            // As with NoteSwitch, a caller-supplied image name is resolved against
                            // the button's own default directory, not Images/Q/.
                            button.ImageDir = "/eBook;component/Images/Q/";
                            button.ImageFileName = "btnsave";
                        }
                        break;

                    // From here on, most cases have no fallback name. With buttonImageName null,
                    // ImageFileName keeps whatever the button's constructor assigned.
                    case "ExamList":
                        button = new ExamListButton(null);
                        if (buttonImageName != null)
                            button.ImageFileName = buttonImageName;
                        break;

                    case "InstantExam":
                        button = new InstantExamButton(null);
                        if (buttonImageName != null)
                            button.ImageFileName = buttonImageName;
                        break;

                    case "UploadExam":
                        button = new UploadExamButton(null);
                        if (buttonImageName != null)
                            button.ImageFileName = buttonImageName;
                        break;

                    case "PublishAnswer":
                        button = new PublishAnswerButton(null);
                        button.state = "PublishAnswer";
                        if (buttonImageName != null)
                            button.ImageFileName = buttonImageName;
                        break;

                    case "DiscussionResult":
                        button = new DiscussionResultButton(null);
                        if (buttonImageName != null)
                            button.ImageFileName = buttonImageName;
                        break;
                    case "UploadDiscussionSubject":
                        button = new UploadDiscussionSubjectButton(null);
                        if (buttonImageName != null)
                            button.ImageFileName = buttonImageName;
                        break;

                    case "UploadDiscussResult":
                        button = new UploadDiscussResultButton(null);
                        if (buttonImageName != null)
                            button.ImageFileName = buttonImageName;
                        break;

                    case "StartDiscuss":
                        button = new StartDiscussButton(null);
                        if (buttonImageName != null)
                            button.ImageFileName = buttonImageName;
                        break;

                    case "DiscussionCancel":
                        button = new DiscussionCancelButton(null);
                        if (buttonImageName != null)
                            button.ImageFileName = buttonImageName;
                        break;

                    case "OpenFile":
                        button = new OpenFileButton(null);
                        if (buttonImageName != null)
                            button.ImageFileName = buttonImageName;
                        break;

                    case "ScreenCaptureViaWPF":
                        button = new ScreenCaptureViaWPFButton(null);
                        if (buttonImageName != null)
                            button.ImageFileName = buttonImageName;
                        break;

                    case "WebcamSnapshotViaWPF":
                        button = new WebcamSnapshotViaWPFButton(null);
                        if (buttonImageName != null)
                            button.ImageFileName = buttonImageName;
                        break;
                    // Unlike the coloured pens, the plain Brush case assigns no buttonClick here,
                    // so its click action is whatever BrushButton sets up itself.
                    case "Brush":
                        button = new BrushButton();
                        if (buttonImageName != null)
                        {
                            button.ImageFileName = buttonImageName;
                        }
                        else
                        {
                            button.ImageFileName = "btnBrush";
                        }
                        break;

                    case "WhiteBoard":
                        button = new WhiteBoardButton(null);
                        if (buttonImageName != null)
                            button.ImageFileName = buttonImageName;
                        break;

                    case "UploadAnswerPic":
                        button = new UploadAnswerPicButton(null);
                        if (buttonImageName != null)
                            button.ImageFileName = buttonImageName;
                        break;

                    case "DeleteAll":
                        button = new DeleteAllButton(null);
                        if (buttonImageName != null)
                            button.ImageFileName = buttonImageName;
                        break;
                }

                // Reached only for a recognised name, so the shared setup below runs once per
                // newly built button.
                if (button != null)
                {
                    // Buttons built here get no move or close-window target and cannot be dragged.
                    button.setMove(null);
                    button.setCloseWindow(null);
                    button.IsMoveable = false;
                    // The tooltip text is looked up by buttonName, so each name in the switch is
                    // also a localization key.
                    button.setToolTipService(GlobalSetting.GetLocalizationString(buttonName));
                    // This overwrites any state set in the switch, so the button's state always
                    // equals its dictionary key. AddButton and GetButton look buttons up by state.
                    // For example, NoteSwitch briefly holds "LoadNotes" but ends up as
                    // "NoteSwitch".
                    button.state = buttonName;
                    // Every button created here shares CalvaVo.buttonImageControl.
                    button.setImageControl(CalvaVo.buttonImageControl);
                    // The ContainsKey check above guarantees the key is absent, so Add cannot
                    // throw for a duplicate here.
                    Buttons.Add(buttonName, button);
                }
            }
            // Returns either the button just built or the one found by the earlier check, so both
            // paths end at the same lookup.
            return Buttons[buttonName];
        }
    }
}
