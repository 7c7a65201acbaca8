/*
 * Image button that deletes one text object or sticky note. Each of the four constructors takes a
 * different object type and runs the same setup. That setup is a fresh Image with a one-way
 * localized tooltip binding, the btndeleteall artwork in its unpressed state, the base behavior
 * attached, and a DeleteTextBox click handler bound to that object. It then fixes the button in
 * place, sets the DeleteTextBox state name and finally adds the mouse events.
 */
using System.Windows.Controls;
using System.Windows.Media;
using eBook.Buttons.ClickFunction;
using System.Windows.Data;
using eBook.Resources;
using eBook.Model;
using eBook.Model.ObjectV2;
using eBook.Utility;

namespace eBook.Buttons
{
    public class DeleteTextBoxButton : ButtonBase
    {
        public DeleteTextBoxButton(TextObjectV2 textObject)
            : base()
        {

            // Button must be assigned first, because the tooltip binding, image setup and behavior
            // attach below all work on it.
            Button = new Image();

            //做ToolTip
            Binding tipbind = new Binding();
            tipbind.Source = Localization.DeleteTextBoxButton;
            tipbind.Mode = BindingMode.OneWay;

            Button.SetBinding(ToolTipService.ToolTipProperty, tipbind);

            ImageFileName = "btndeleteall";

            setUnPressImage();


            (Button as Image).Stretch = Stretch.Fill;

            this.behavior.Attach(Button);
            // The DeleteTextBox handler holds the given object, so each button instance deletes
            // only the object it was built for.
            buttonClick = new DeleteTextBox(textObject);
            IsMoveable = false;

            state = "DeleteTextBox";

            addMouseEvent();
        }

        /// <summary>
        /// Same steps as the TextObjectV2 constructor; only the object type passed to DeleteTextBox
        /// differs.
        /// </summary>
        public DeleteTextBoxButton(TextObjectV3 textObject)
            : base()
        {

            Button = new Image();

            //做ToolTip
            Binding tipbind = new Binding();
            tipbind.Source = Localization.DeleteTextBoxButton;
            tipbind.Mode = BindingMode.OneWay;

            Button.SetBinding(ToolTipService.ToolTipProperty, tipbind);

            ImageFileName = "btndeleteall";

            setUnPressImage();


            (Button as Image).Stretch = Stretch.Fill;

            this.behavior.Attach(Button);
            buttonClick = new DeleteTextBox(textObject);
            IsMoveable = false;

            state = "DeleteTextBox";

            addMouseEvent();
        }
        /// <summary>
        /// TextObjectV3O variant with the same setup.
        /// </summary>
        public DeleteTextBoxButton(TextObjectV3O textObject)
            : base()
        {

            Button = new Image();

            //做ToolTip
            Binding tipbind = new Binding();
            tipbind.Source = Localization.DeleteTextBoxButton;
            tipbind.Mode = BindingMode.OneWay;

            Button.SetBinding(ToolTipService.ToolTipProperty, tipbind);

            ImageFileName = "btndeleteall";

            setUnPressImage();


            (Button as Image).Stretch = Stretch.Fill;

            this.behavior.Attach(Button);
            buttonClick = new DeleteTextBox(textObject);
            IsMoveable = false;

            state = "DeleteTextBox";

            addMouseEvent();
        }

        /// <summary>
        /// NoteSticky variant; its tooltip still uses the DeleteTextBoxButton text.
        /// </summary>
        public DeleteTextBoxButton(NoteSticky noteSticky)
            : base()
        {

            Button = new Image();

            //做ToolTip
            Binding tipbind = new Binding();
            tipbind.Source = Localization.DeleteTextBoxButton;
            tipbind.Mode = BindingMode.OneWay;

            Button.SetBinding(ToolTipService.ToolTipProperty, tipbind);

            ImageFileName = "btndeleteall";

            setUnPressImage();


            (Button as Image).Stretch = Stretch.Fill;

            this.behavior.Attach(Button);
            buttonClick = new DeleteTextBox(noteSticky);
            IsMoveable = false;

            state = "DeleteTextBox";

            addMouseEvent();
        }
    }
}
