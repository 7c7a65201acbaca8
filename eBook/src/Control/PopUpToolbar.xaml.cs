/*
 * A horizontal strip of buttons, 90 units high, where each added button is forced to 70 by 90 and
 * the strip's width grows to fit.
 */
namespace eBook.Control
{
    using System.Windows.Controls;
    using eBook.Buttons;

    /// <summary>
    /// 包含多個按鈕的浮動提示
    /// </summary>
    public partial class PopUpToolbar : UserControl
    {
        /// <summary>
        /// 建構子
        /// </summary>
        public PopUpToolbar()
        {
            this.InitializeComponent();

            #region 設定起始大小

            this.Height = 90;

            #endregion
        }

        /// <summary>
        /// 加入按鈕
        /// </summary>
        /// <param name="buttonBase">按鈕</param>
        public void AddButton(ButtonBase buttonBase)
        {
            buttonBase.Button.Width = 70;
            buttonBase.Button.Height = 90;
            this.LayoutRoot.Children.Add(buttonBase.Button);

            // Width follows the child count, so three buttons give 210.
            this.Width = 70 * this.LayoutRoot.Children.Count;
        }

        /// <summary>
        /// 移除全部按鈕
        /// </summary>
        public void CleanButton()
        {
            this.LayoutRoot.Children.Clear();
        }
    }
}
