/*
 * Vertical toolbar panel whose items wrap in wpBox and always include a return button added at
 * construction. Its size handlers split the available height evenly among the items. Each item is
 * at least 90 wide, and the outer grid gridbone is item width plus 20. LayoutRoot_SizeChanged
 * sizes from the control's Height, while wpBox_SizeChanged goes through ItemDistributeAllocation
 * and SetLayout using LayoutRoot's actual height. closevalue exposes the panel's rendered width as
 * a negative offset.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Interactivity;
using eBook.Model;
using eBook.Buttons;

namespace eBook.Control
{
    public partial class ShowiPadToolbarPanel : UserControl
    {
        /// <summary>
        /// Created once by AddReturnButton; its Button is what sits in wpBox.
        /// </summary>
        private ReturnButton ReturnButton;

        public System.Windows.Media.ImageSource ReturnButtonImageSource
        {
            get
            {
                // Reads and writes go straight to the return button's image. This works once
                // AddReturnButton has created the button, which the constructor does.
                return ReturnButton.Image.Source;
            }

            set
            {
                ReturnButton.Image.Source = value;
            }
        }

        public ShowiPadToolbarPanel()
        {
            InitializeComponent();
            // Bindings in the XAML resolve against this control's own properties.
            this.DataContext = this;

            AddReturnButton();
        }

        private void LayoutRoot_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            try
            {
                int buttonCount = wpBox.Children.Count;

                //整个panel
                double tempHeight = this.Height;
                gridbone.Height = tempHeight;

                //Item
                double tempItemHeight = tempHeight / buttonCount;
                wpBox.ItemHeight = Math.Round(tempItemHeight, 0);
                wpBox.ItemWidth = tempItemHeight < 90 ? 90 : tempItemHeight;
                wpBox.ItemHeight = Math.Round(wpBox.ItemHeight);
                wpBox.ItemWidth = Math.Round(wpBox.ItemWidth);

                //整个panel
                gridbone.Width = wpBox.ItemWidth + 20; // wpBox item 宽度 + 20 整个布局的宽度
            }
            catch (Exception ex)
            {
                Utility.Utilities.Log(ex.Message + ex.StackTrace);
            }
        }


        public double closevalue
        {
            get
            {
                // Negative of gridbone's rendered width; e.g. 110 gives -110, an offset that moves
                // the panel left by its full width.
                double clos = -gridbone.ActualWidth;
                return clos;
            }
        }

        private void wpBox_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ItemDistributeAllocation();
        }


        public void ItemDistributeAllocation()
        {
            double height = wpBox.ActualHeight;
            // Falls back to 70 when there are no items or wpBox has no height yet. With items
            // present, SetLayout then replaces ItemHeight with its own value.
            double itemHeight = 70;


            if (wpBox.Children.Count > 0 && height > 0)
            {
                itemHeight = height / wpBox.Children.Count;
            }


            wpBox.ItemHeight = itemHeight;

            SetLayout(LayoutRoot.ActualWidth, LayoutRoot.ActualHeight);
        }


        /// <summary>
        /// The parameter named Height hides the control's Height property, so this layout follows
        /// the height passed in (LayoutRoot's actual height). PrevHeight is not read.
        /// </summary>
        private void SetLayout(double PrevHeight, double Height)
        {
            int buttonCount = wpBox.Children.Count;

            if (buttonCount == 0)
            {
                // With no items the height set by ItemDistributeAllocation is left as it is.
                return;
            }


            //整个panel
            double tempHeight = Height;
            gridbone.Height = tempHeight;

            //Item
            double tempItemHeight = tempHeight / buttonCount;
            wpBox.ItemHeight = Math.Round(tempItemHeight, 0);
            wpBox.ItemWidth = tempItemHeight < 90 ? 90 : tempItemHeight;
            wpBox.ItemHeight = Math.Round(wpBox.ItemHeight);
            wpBox.ItemWidth = Math.Round(wpBox.ItemWidth);

            //整个panel
            gridbone.Width = wpBox.ItemWidth + 20; // wpBox item 宽度 + 20 整个布局的宽度
        }

        public void AddReturnButton()
        {
            try
            {
                // The button is made only once and cannot be moved, so later calls reuse it.
                if (ReturnButton == null)
                {
                    ReturnButton = new ReturnButton(null);
                    ReturnButton.IsMoveable = false;
                }

                // The containment check lets this be called again without adding the button twice.
                if (!wpBox.Children.Contains(ReturnButton.Button))
                {
                    wpBox.Children.Add(ReturnButton.Button);
                }
            }
            catch (Exception ex)
            {
                // Failures are logged, not rethrown, so the constructor still finishes.
                // ReturnButton may then still be null.
                Utility.Utilities.Log(string.Format("ShowiPadToolbarPanel AddReturnButton occur error : {0}", ex.Message + Environment.NewLine + ex.StackTrace));
            }
        }
    }
}
