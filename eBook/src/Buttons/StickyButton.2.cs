/*
 * Image toolbar button using the paste icon and a localized tooltip; clicking it runs
 * StickyFunction, which sets the insert type to Sticky, and its state is the fixed string
 * "Sticky".
 */
using System.Windows.Controls;
using eBook.Buttons.ClickFunction;
namespace eBook.Buttons
{
    public class StickyButton : ButtonBase
    {
        public StickyButton(ButtonMove bm)
        {
            Button = new Image();
            ((Image)Button).SetBinding(ToolTipService.ToolTipProperty, new System.Windows.Data.Binding { Source = Resources.Localization.StickyButton, Mode = System.Windows.Data.BindingMode.OneWay });

            ImageFileName = "paste";
            setUnPressImage();
            ((Image)Button).Stretch = System.Windows.Media.Stretch.Uniform;
            behavior.Attach(Button);

            buttonClick = new StickyFunction();
            buttonMove = bm;

            state = "Sticky";

            addMouseEvent();
        }

    }

}
