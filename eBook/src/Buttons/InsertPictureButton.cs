/*
 * Moveable toolbar button drawn as the btnSelect image with a localized tooltip bound one way.
 * Clicking it runs InsertPicture, and the button reports the state string InsertPicture.
 */
using eBook.Buttons.ClickFunction;
using System.Windows.Controls;
using eBook.Utility;
using System.Windows.Data;
using eBook.Resources;

namespace eBook.Buttons
{
   public  class InsertPictureButton : ButtonBase
    {
        public InsertPictureButton(ButtonMove bm)
        {
            this.Button = new Image();
            Binding tool = new Binding()
            {
                Source = Localization.InsertPictureButton,
                Mode = System.Windows.Data.BindingMode.OneWay
            };
            this.Button.SetBinding(ToolTipService.ToolTipProperty, tool);

            this.ImageFileName = "btnSelect";
            this.setUnPressImage();
            (this.Button as Image).Stretch = System.Windows.Media.Stretch.Uniform;
            this.behavior.Attach(this.Button);
            this.buttonClick =new InsertPicture();

            this.buttonMove = bm;
            this.state = "InsertPicture";
            // Mouse events are hooked only after buttonClick, buttonMove and state are all set.
            this.addMouseEvent();
        }
    }
}
