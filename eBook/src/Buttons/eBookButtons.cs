/*
 * Toolbar buttons that differ only in image base name, click handler and state key. Each
 * constructor sets ImageFileName, loads the unpressed image, attaches behavior to Button, assigns
 * the click and move handlers and the state, then calls addMouseEvent last. The ImageTextButton
 * base constructor runs first, so the tooltip and label text are already resolved from the
 * subclass name before these bodies run.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Ink;
using System.Windows.Resources;
using eBook.Buttons.ClickFunction;
using eBook.Utility;
using System.Windows.Media.Animation;

namespace eBook.Buttons
{
    public class WebBrowserButton : ImageTextButton
    {
        public WebBrowserButton(ButtonMove bm)
        {
            // Must be set before setUnPressImage, which appends suffix 1 to it, giving
            // btnwebbrowser1.png here.
            this.ImageFileName = "btnwebbrowser";
            this.setUnPressImage();
            behavior.Attach(Button);
            buttonClick = new OpenWebBrowser();
            buttonMove = bm;
            state = "WebBrowser";

            this.addMouseEvent();
        }
    }

    public class UploadAnswerPicButton : ImageTextButton
    {
        public UploadAnswerPicButton(ButtonMove bm)
        {
            this.ImageFileName = "btnupload";
            this.setUnPressImage();
            behavior.Attach(Button);
            buttonClick = new UploadAnswerPic();
            buttonMove = bm;
            state = "UploadAnswerPic";
            // Among the buttons in this file, only this one and DiscussionResultButton set
            // IsImageChangeable to true.
            IsImageChangeable = true;
            this.addMouseEvent();
        }
    }
    public class SearchTextButton : ImageTextButton
    {
        public SearchTextButton(ButtonMove bm)
        {
            this.ImageFileName = "btnSearchTextButton";
            this.setUnPressImage();
            behavior.Attach(Button);
            buttonClick = new SearchTextFunction();
            buttonMove = bm;
            state = "SearchText";

            this.addMouseEvent();
        }
    }
    public class NoteToolButton : ImageTextButton
    {
        public NoteToolButton(ButtonMove bm)
        {
            this.ImageFileName = "btnNoteToolbar";
            this.setUnPressImage();
            behavior.Attach(Button);
            buttonMove = bm;
            buttonClick = new NoteToolBar();
            // The state key is the PopupToolBarType enum name rather than a string literal, unlike
            // the other buttons here.
            state = PopupToolBarType.NoteTool.ToString();
            this.addMouseEvent();
        }

    }
    public class DiscussionResultButton : ImageTextButton
    {
        public DiscussionResultButton(ButtonMove bm)
        {
            this.ImageFileName = "btnDiscussionResult";
            this.setUnPressImage();
            behavior.Attach(Button);
            buttonClick = new eBook.Buttons.ClickFunction.DiscussionResult();
            buttonMove = bm;
            state = "DiscussionResult";
            IsImageChangeable = true;
            this.addMouseEvent();
        }
    }
 

}
