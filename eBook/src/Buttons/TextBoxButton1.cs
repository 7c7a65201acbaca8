/*
 * Text box tool button that uses the Text1 handler and state key, but takes its tooltip and
 * caption from the TextBoxButton resource key. The caption prefers the configured localization
 * dictionary and falls back to the built-in resources.
 */
using eBook.Buttons.ClickFunction;
using eBook.Utility;
using System.Windows.Controls;
using System.Windows.Data;
using eBook.Resources;


namespace eBook.Buttons
{
    public class TextBoxButton1 : ImageTextButton
    {
        public TextBoxButton1(ButtonMove bm)
            : base()
        {
            this.ImageFileName = "btnTextbox";
            this.setUnPressImage();
            this.behavior.Attach(this.Button);
            this.buttonMove = bm;
            this.buttonClick = new TextBoxFunction1();
            this.state = "Text1";

            this.addMouseEvent();

        }

        protected override void BoindToolTip()
        {
            base.BoindToolTip();

            // Replaces the tooltip binding set by the base call with one bound to the
            // TextBoxButton resource string.
            Binding bind = new Binding();
            System.Resources.ResourceManager rm = eBook.Resources.Localization.ResourceManager;
            bind.Source = rm.GetString("TextBoxButton");
            bind.Mode = BindingMode.OneWay;
            Button.SetBinding(ToolTipService.ToolTipProperty, bind);
      
        }
        protected override void SetButtonText()
        {
            // When button text is disabled, the label is not touched at all.
            if (Config.IsButtonTextEnable)
            {
                if (Config.Localization != null 
                    && Config.Localization.ContainsKey("TextBoxButton"))
                {
                    TextLabel.Content = Config.Localization["TextBoxButton"];
                }
                else
                {
                    System.Resources.ResourceManager rm = eBook.Resources.Localization.ResourceManager;
                    TextLabel.Content = rm.GetString("TextBoxButton");
                }
            }
        }
    }
}
