/*
 * Builds the load-notes image button with a localized tooltip whose click runs a LoadNotesFunction
 * action.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Resources;
using eBook.Utility;
using System.Windows.Browser;
using eBook.Buttons.ClickFunction;
using eBook.Resources;
using System.Windows.Controls.Primitives;


namespace eBook.Buttons
{
    public class LoadNotes : ButtonBase
    {
        public LoadNotes(ButtonMove bm)
        {
            this.Button = new Image();
            this.Button.SetBinding(ToolTipService.ToolTipProperty, new System.Windows.Data.Binding() { Source = Localization.LoadNotesButton, Mode = System.Windows.Data.BindingMode.OneWay });
            // Only this button sets ImageDir, pointing its pictures at the Images/Standard folder
            // inside the eBook assembly. This is done before ImageFileName and setUnPressImage.
            this.ImageDir = @"/eBook;component/Images/Standard/";
            this.ImageFileName = @"btnLoadNotes";
            this.setUnPressImage();
            (this.Button as Image).Stretch = Stretch.Uniform;
            //for behavior
            this.behavior.Attach(this.Button);
            this.buttonClick = new LoadNotesFunction();
            this.buttonMove = bm;
            this.state = @"LoadNotes";
            // Wired last, after the action, the mover and the state are set.
            this.addMouseEvent();

        }
    }
}
