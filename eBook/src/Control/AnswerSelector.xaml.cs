/*
 * A multi-choice answer picker that maps a click on the button grid to an AnswerType and toggles
 * it in Answers, showing or hiding the matching image. AnswerString turns the picks into text. OK
 * with at least one pick raises AnswerSelected, then clears and hides the control. OK with no
 * picks only shows a message. Once it has a parent, the control copies that parent panel's size
 * whenever it changes.
 */
namespace eBook.Control
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// 解答揀選器
    /// </summary>
    public partial class AnswerSelector : UserControl
    {
        /// <summary>
        /// 解答類型
        /// </summary>
        public enum AnswerType
        {
            /// <summary>
            /// Values start at 1 so that (int)answer - 1 indexes ImageButtons, and the grid math
            /// yields 1–4 for the top row and 5–8 for the bottom.
            /// </summary>
            Type1 = 1,
            Type2 = 2,
            Type3 = 3,
            Type4 = 4,
            Type5 = 5,
            Type6 = 6,
            TypeO = 7,
            TypeX = 8
        }

        /// <summary>
        /// 選擇完之後的事件處理函式
        /// </summary>
        public EventHandler AnswerSelected;

        /// <summary>
        /// 解答按鈕陣列
        /// </summary>
        private Image[] ImageButtons;

        /// <summary>
        /// 用來儲存解答的字串
        /// </summary>
        public List<AnswerType> Answers { get; private set; }

        /// <summary>
        /// 真正用來當解答的參數
        /// </summary>
        public string AnswerString
        {
            get
            {
                string Answer = "";

                // Joins the integer values in the order they were picked, so picking Type3 then
                // Type1 gives "3,1", and no picks give an empty string.
                for (int i = 0; i < this.Answers.Count; i++)
                {
                    if (i == 0)
                        Answer += ((int)this.Answers[i]).ToString();
                    else
                        Answer += "," + ((int)this.Answers[i]).ToString();
                }

                return Answer;
            }
        }

        /// <summary>
        /// 建構子
        /// </summary>
        public AnswerSelector()
    {
        this.InitializeComponent();

            #region 初始化

            this.Answers = new List<AnswerType>();
            // The order must match the enum values, so TypeO (7) maps to index 6, ButtonO.
            this.ImageButtons = new Image[] { Button1, Button2, Button3, Button4, Button5, Button6, ButtonO, ButtonX };

            #endregion

            // The parent is attached only after construction, so the size hookup waits for a
            // layout pass.
            this.LayoutUpdated += this.AnswerSelector_LayoutUpdated;
        }

        /// <summary>
        /// 確定父容器的事件是否有加入
        /// </summary>
        private bool sizeEventAdded = false;

        #region 由父容器控制大小

        private void AnswerSelector_LayoutUpdated(object sender, EventArgs e)
        {
            // The flag makes sure the handler is added only once, since LayoutUpdated fires
            // repeatedly; the parent is cast to Panel.
            if (Parent != null && sizeEventAdded == false)
            {
                // 確保一定會加入該事件
                sizeEventAdded = true;
                (Parent as Panel).SizeChanged += this.OnSizeChanged;
            }
        }

        private void OnSizeChanged(object sender, SizeChangedEventArgs sizeChangedEventArgs)
        {
            // The control takes the parent's new size so it fills the container.
            this.Width = sizeChangedEventArgs.NewSize.Width;
            this.Height = sizeChangedEventArgs.NewSize.Height;
        }

        #endregion

        /// <summary>
        /// 清空選擇的解答
        /// </summary>
        public void Clear()
        {
            this.Answers.Clear();

            #region 將所有的圖示都隱藏

            // Collapsing every image keeps the visuals in step with the now-empty Answers list.
            foreach (Image image in this.ImageButtons)
                image.Visibility = Visibility.Collapsed;

            #endregion
        }

        /// <summary>
        /// 按鈕網格的滑鼠左鍵按下處理函式
        /// </summary>
        /// <param name="sender">觸發者</param>
        /// <param name="e">事件參數</param>
        private void ButtonGrid_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            AnswerType answer;

            var clickPoint = e.GetPosition(this.ButtonGrid);

            // Only clicks inside the vertical band from 85 to 650 pick an answer; Y = 370 splits
            // the top and bottom rows.
            if ((clickPoint.Y > 85) && (clickPoint.Y < 650))
            {
                // 因為是要轉到int，所以多+1，原因是列舉是從1開始，而不是0
                int clickVal = (int)(clickPoint.X - 32 )/ 240 + 1;

                // For example, X = 300 gives (300 - 32) / 240 = 1, plus 1 is 2, so Y = 200 picks
                // Type2 and Y = 400 picks Type6.
                if (clickPoint.Y < 370)
                    answer = (AnswerType)clickVal;
                else
                    answer = (AnswerType)(clickVal + 4);

                this.AdjustSelectAnswer(answer);
            }

            // The event is marked handled even for clicks outside the band.
            e.Handled = true;
        }

        /// <summary>
        /// 調整選擇的答案
        /// </summary>
        /// <param name="answer">解答</param>
        private void AdjustSelectAnswer(AnswerType answer)
        {
            // 如果點到的已經含有，表示應該取消該答案
            if (this.Answers.Contains(answer))
            {
                // Clicking a picked answer again removes it, so each value appears at most once in
                // Answers.
                this.Answers.Remove(answer);
                this.ImageButtons[(int)answer - 1].Visibility = Visibility.Collapsed;
            }
            // 如果不攜帶，表示是要選該答案
            else
            {
                this.Answers.Add(answer);
                this.ImageButtons[(int)answer - 1].Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// 按下OK鈕時的事件處理函式
        /// </summary>
        /// <param name="sender">觸發者</param>
        /// <param name="e">事件參數</param>
        private void OKButtonClick(object sender, RoutedEventArgs e)
        {
            // With nothing picked, the control stays visible and AnswerSelected is not raised.
            if (this.Answers.Count == 0)
            {
                PopupMessage message = new PopupMessage();
                message.Show("未選擇答案");
            }
            else
            {
                // 確保有設定選擇按鈕
                if (this.AnswerSelected != null)
                    // 呼叫選中事件
                    this.AnswerSelected(this, EventArgs.Empty);

                // 清空選中的按鈕
                this.Clear();

                // 設定可視為false
                this.Visibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// 按下取消時的事件處理函式
        /// </summary>
        /// <param name="sender">觸發者</param>
        /// <param name="e">事件參數</param>
        private void CancelButtonClick(object sender, RoutedEventArgs e)
        {
            // 設定可視為false
            this.Visibility = Visibility.Collapsed;
        }
    }
}
