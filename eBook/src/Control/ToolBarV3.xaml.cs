/*
 * Drives an auto-hiding frame of four edge toolbars laid out in a 3x3 star-sized grid, plus a zoom
 * slider and two volume sliders that close themselves. The ChangeSize overloads resize the edge
 * bands. Each resize then calls ToolBarV3LayoutRoot_SizeChanged, which rebuilds the hit rectangles
 * that LayoutRoot_MouseMove tests the pointer against. When HideToolBar is true, mouse moves over
 * the content start each band's Show or Hide storyboard, guarded by per-side
 * Enter/Showed/Animation flags that the storyboard Completed handlers update. Leaving a slider
 * starts a thread that waits ResidualTime and then collapses the slider on its dispatcher, unless
 * the pointer is over it or the button is down.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Browser;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Threading;
using eBook.Model;

namespace eBook.Control
{
    public partial class ToolBarV3 : UserControl
    {
        /// <summary>
        /// Per side: Animation is set when a storyboard is started from here, Showed tells whether
        /// the band is visible, and Enter tells whether the pointer was last seen inside that band.
        /// </summary>
        bool topAnimation = false;
        bool topShowed = false;
        bool topEnter = false;

        bool leftAnimation = false;
        bool leftShowed = false;
        bool leftEnter = false;

        bool rightAnimation = false;
        bool rightShowed = false;
        bool rightEnter = false;

        bool bottomAnimation = false;
        bool bottomShowed = false;
        bool bottomEnter = false;

        /// <summary>
        /// Set and cleared by the MouseEnter/MouseLeave handlers and read by the close threads
        /// after their wait.
        /// </summary>
        bool mouseInForegroundVolumeSlider = false;
        bool mouseInBackgroundVolumeSlider = false;
        bool mouseInSlider = false;

        /// <summary>
        /// True between MouseLeftButtonDown and MouseLeftButtonUp, so a slider being dragged is not
        /// collapsed even after the pointer leaves it.
        /// </summary>
        bool mouseDownForegroundVolumeSlider = false;
        bool mouseDownBackgroundVolumeSlider = false;
        bool mouseDownSlider = false;

        /// <summary>
        /// Milliseconds a close thread sleeps after the pointer leaves a slider.
        /// </summary>
        int ResidualTime = 3000;

        /// <summary>
        /// Index into loopSize for the current scale factor; ChangeSize() steps it and wraps from 3
        /// back to 0.
        /// </summary>
        public int currentSize = 0;
        /// <summary>
        /// Base star sizes of the left/right columns and the top/bottom rows; the middle band
        /// always gets 1000 minus both edges, so each value is a share of 1000.
        /// </summary>
        public double[] colSize = new double[2];
        public double[] rowSize = new double[2];
        public double[] loopSize = new double[] { 1, 1.25, 1.35, 1.5 };
        // The number of Button entries in the toolbar setting last loaded.
        public int buttonCount;

        private bool hideToolBar = false;
        private List<Rect> toolBarRectList = new List<Rect>();

        Rect top = new Rect();
        Rect right = new Rect();
        Rect left = new Rect();
        Rect bottom = new Rect();
        Rect nullRect = new Rect();
        Rect position = new Rect();

        /// <summary>
        /// Rows start at 55 of 1000. Columns get 55*H/W so both bands are about equally thick in
        /// pixels: for W=800 and H=600, colSize is 41.25, and 41.25/1000*800 = 33 px, the same as
        /// 55/1000*600 = 33 px.
        /// </summary>
        public ToolBarV3()
        {
            InitializeComponent();
            rowSize[0] = rowSize[1] = 55;
            colSize[0] = colSize[1] = 55 * (Application.Current.Host.Content.ActualHeight / Application.Current.Host.Content.ActualWidth);

            //enter and leave
            this.TopShow.Completed += new EventHandler(TopShow_Completed);
            this.TopHide.Completed += new EventHandler(TopHide_Completed);

            this.BottomShow.Completed += new EventHandler(BottomShow_Completed);
            this.BottomHide.Completed += new EventHandler(BottomHide_Completed);

            this.LeftShow.Completed += new EventHandler(LeftShow_Completed);
            this.LeftHide.Completed += new EventHandler(LeftHide_Completed);

            this.RightShow.Completed += new EventHandler(RightShow_Completed);
            this.RightHide.Completed += new EventHandler(RightHide_Completed);

            //slider
            this.Slider.ValueChanged += new RoutedPropertyChangedEventHandler<double>(Slider_ValueChanged);
            Slider.Minimum = 0.5;
            Slider.Maximum = 3;
            Slider.Value = 1;
            Slider.SmallChange = 0.05;

            //volume
            ForegroundVolumeSlider.Minimum = 0;
            ForegroundVolumeSlider.Maximum = 1;
            ForegroundVolumeSlider.Value = 1;
            ForegroundVolumeSlider.SmallChange = ForegroundVolumeSlider.LargeChange = 0.1;

            BackgroundVolumeSlider.Minimum = 0;
            BackgroundVolumeSlider.Maximum = 1;
            BackgroundVolumeSlider.Value = 1;
            BackgroundVolumeSlider.SmallChange = BackgroundVolumeSlider.LargeChange = 0.1;

            // Keeps this control the same size as the content root, and rebuilds the hit
            // rectangles whenever its own grid resizes.
            PlayFunction.CalvaVo.LayoutRoot.SizeChanged += this.LayoutRoot_SizeChanged;
            this.LayoutRoot.SizeChanged += (this.ToolBarV3LayoutRoot_SizeChanged);

        }

        /// <summary>
        /// 改变尺寸大小，并且将目前的关系缩放到合适
        /// </summary>
        public void ChangeSize()
        {
            // Cycles the scale through loopSize. From index 0, one call selects 1.25: rows become
            // 68.75, 862.5 and 68.75; with colSize 41.25, columns become 51.5625, 896.875 and
            // 51.5625.
            currentSize++;
            if (currentSize >= loopSize.Length) currentSize = 0;
            double size = loopSize[currentSize];

            LayoutRoot.ColumnDefinitions[0].Width = new GridLength((colSize[0]) * size, GridUnitType.Star);
            LayoutRoot.ColumnDefinitions[1].Width = new GridLength(1000 - (colSize[0] + colSize[1]) * size, GridUnitType.Star);
            LayoutRoot.ColumnDefinitions[2].Width = new GridLength((colSize[1]) * size, GridUnitType.Star);

            LayoutRoot.RowDefinitions[0].Height = new GridLength((rowSize[0]) * size, GridUnitType.Star);
            LayoutRoot.RowDefinitions[1].Height = new GridLength(1000 - (rowSize[0] + rowSize[1]) * size, GridUnitType.Star);
            LayoutRoot.RowDefinitions[2].Height = new GridLength((rowSize[1]) * size, GridUnitType.Star);

            // Forces a layout pass first, so the hit rectangles are rebuilt from the new rendered
            // sizes rather than the old ones.
            this.UpdateLayout();
            ToolBarV3LayoutRoot_SizeChanged();

            PlayFunction.CalvaVo.Content_Resized();
        }

        /// <summary>
        /// Jumps straight to scale index CS, which must be 0 to 3 or the loopSize access throws;
        /// otherwise it matches the cycling overload.
        /// </summary>
        public void ChangeSize(int CS)
        {
            currentSize = CS;
            double size = loopSize[currentSize];

            LayoutRoot.ColumnDefinitions[0].Width = new GridLength((colSize[0]) * size, GridUnitType.Star);
            LayoutRoot.ColumnDefinitions[1].Width = new GridLength(1000 - (colSize[0] + colSize[1]) * size, GridUnitType.Star);
            LayoutRoot.ColumnDefinitions[2].Width = new GridLength((colSize[1]) * size, GridUnitType.Star);

            LayoutRoot.RowDefinitions[0].Height = new GridLength((rowSize[0]) * size, GridUnitType.Star);
            LayoutRoot.RowDefinitions[1].Height = new GridLength(1000 - (rowSize[0] + rowSize[1]) * size, GridUnitType.Star);
            LayoutRoot.RowDefinitions[2].Height = new GridLength((rowSize[1]) * size, GridUnitType.Star);

            this.UpdateLayout();
            ToolBarV3LayoutRoot_SizeChanged();

            PlayFunction.CalvaVo.Content_Resized();
        }

        /// <summary>
        /// Replaces the base band sizes (parameters are star shares of 1000) and applies them
        /// unscaled, whatever currentSize is; later ChangeSize calls scale these new bases.
        /// </summary>
        public void ChangeSize(double left, double top, double right, double botton)
        {
            rowSize[0] = top;
            rowSize[1] = botton;
            colSize[0] = left;
            colSize[1] = right;

            LayoutRoot.ColumnDefinitions[0].Width = new GridLength(left, GridUnitType.Star);
            LayoutRoot.ColumnDefinitions[1].Width = new GridLength(1000 - (left + right), GridUnitType.Star);
            LayoutRoot.ColumnDefinitions[2].Width = new GridLength(right, GridUnitType.Star);

            LayoutRoot.RowDefinitions[0].Height = new GridLength(top, GridUnitType.Star);
            LayoutRoot.RowDefinitions[1].Height = new GridLength(1000 - (top + botton), GridUnitType.Star);
            LayoutRoot.RowDefinitions[2].Height = new GridLength(botton, GridUnitType.Star);

            this.UpdateLayout();
            ToolBarV3LayoutRoot_SizeChanged();

            PlayFunction.CalvaVo.Content_Resized();
        }

        /// <summary>
        /// Setting true starts all four hide storyboards and begins tracking mouse moves on the
        /// content root so bands reveal on hover; setting false shows all bands and stops that
        /// tracking.
        /// </summary>
        public bool HideToolBar
        {
            get { return hideToolBar; }
            set
            {
                hideToolBar = value;
                if (hideToolBar)
                {
                    TopHide.Begin();
                    RightHide.Begin();
                    LeftHide.Begin();
                    BottomHide.Begin();
                    PlayFunction.CalvaVo.LayoutRoot.MouseMove += new MouseEventHandler(LayoutRoot_MouseMove);
                }
                else
                {
                    TopShow.Begin();
                    RightShow.Begin();
                    LeftShow.Begin();
                    BottomShow.Begin();
                    PlayFunction.CalvaVo.LayoutRoot.MouseMove -= new MouseEventHandler(LayoutRoot_MouseMove);
                }
            }
        }

        /// <summary>
        /// slider的Value改变是，去改变目前的产品放大功能的比率
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Slider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // The value lies between 0.5 and 3 as set in the constructor. Before the zoom is
            // applied, the drawing type is reset to None, and afterwards the screen state is set
            // to ObjectSelecting.
            double value = (sender as Slider).Value;

            PlayFunction.DrawingType = Utility.DrawingType.None;
            PlayFunction.CalvaVo.EnvironmentSetting.ContentZoom(value);

            PlayFunction.CalvaVo.FlashRefreshMethod(false);
            PlayFunction.ScreenOpState = Utility.ScreenOpState.ObjectSelecting;
        }

        #region HideAndShow ToolBar
        /// <summary>
        /// A finished hide marks the band hidden and no longer animating.
        /// </summary>
        private void RightHide_Completed(object sender, EventArgs e)
        {
            rightShowed = false;
            rightAnimation = false;
        }
        /// <summary>
        /// If the pointer left the band while it was sliding in and auto-hide is on, the band is
        /// hidden again at once, so it does not stay open after a quick pass.
        /// </summary>
        private void RightShow_Completed(object sender, EventArgs e)
        {
            rightShowed = true;
            rightAnimation = false;
            if (!rightEnter && rightShowed && hideToolBar)
            {
                RightHide.Begin();
                rightAnimation = true;
            }
        }

        private void LeftHide_Completed(object sender, EventArgs e)
        {
            leftShowed = false;
            leftAnimation = false;
        }
        private void LeftShow_Completed(object sender, EventArgs e)
        {
            leftShowed = true;
            leftAnimation = false;
            if (!leftEnter && leftShowed && hideToolBar)
            {
                LeftHide.Begin();
                leftAnimation = true;
            }
        }
        private void BottomHide_Completed(object sender, EventArgs e)
        {
            bottomShowed = false;
            bottomAnimation = false;
        }
        private void BottomShow_Completed(object sender, EventArgs e)
        {
            bottomShowed = true;
            bottomAnimation = false;
            if (!bottomEnter && bottomShowed && hideToolBar)
            {
                BottomHide.Begin();
                bottomAnimation = true;
            }
        }

        private void TopHide_Completed(object sender, EventArgs e)
        {
            topShowed = false;
            topAnimation = false;
        }
        private void TopShow_Completed(object sender, EventArgs e)
        {
            topShowed = true;
            topAnimation = false;
            if (!topEnter && topShowed && hideToolBar)
            {
                TopHide.Begin();
                topAnimation = true;
            }
        }
        #endregion

        /// <summary>
        /// Positions are hit-tested in root coordinates. Leaving every band hides each band the
        /// pointer had entered. Entering a band shows it unless it is already visible or a
        /// storyboard from here is running.
        /// </summary>
        private void LayoutRoot_MouseMove(object sender, MouseEventArgs e)
        {
            position = GetMouseLocation(e.GetPosition(null));

            ///表示滑鼠在非工具列的地帶移動
            if (position == nullRect)
            {
                ///表示播放器不是在移動物件的狀態
                if(!Buttons.ButtonMove.ButtonMoveing)
                {
                    if (topEnter)
                    {
                        topEnter = false;
                        // A band still sliding in is not hidden here; its Show_Completed handler
                        // hides it instead, since Enter is now false.
                        if (!topAnimation && topShowed)
                        {
                            TopHide.Begin();
                            topShowed = false;
                        }
                    }
                    if (leftEnter)
                    {
                        leftEnter = false;
                        if (!leftAnimation && leftShowed)
                        {
                            LeftHide.Begin();
                            leftShowed = false;
                        }
                    }
                    if (rightEnter)
                    {
                        rightEnter = false;
                        if (!rightAnimation && rightShowed)
                        {
                            RightHide.Begin();
                            rightShowed = false;
                        }
                    }
                    if (bottomEnter)
                    {
                        bottomEnter = false;
                        if (!bottomAnimation && bottomShowed)
                        {
                            BottomHide.Begin();
                            bottomShowed = false;
                        }
                    }
                }
            }
            else if (position.Equals(top))
            {
                topEnter = true;
                if (!topAnimation&&!topShowed)
                {
                    TopShow.Begin();
                    topAnimation = true;
                }
            }
            else if (position.Equals(left))
            {
                leftEnter = true;
                if (!leftAnimation&&!leftShowed)
                {
                    LeftShow.Begin();
                    leftAnimation = true;
                }
            }
            else if (position.Equals(right))
            {
                rightEnter = true;
                if (!rightAnimation&&!rightShowed)
                {
                    RightShow.Begin();
                    rightAnimation = true;
                }
            }
            else if (position.Equals(bottom))
            {
                bottomEnter = true;
                if (!bottomAnimation&&!bottomShowed)
                {
                    BottomShow.Begin();
                    bottomAnimation = true;
                }

            }
        }

        /// <summary>
        /// Returns the first toolbar rectangle containing p, with edges inclusive, checked in list
        /// order top, right, left, bottom, so on overlapping corners the earlier band wins. It
        /// returns nullRect when none matches.
        /// </summary>
        private Rect GetMouseLocation(Point p)
        {
            foreach (Rect r in toolBarRectList)
            {
                if (p.X >= r.X && p.X <= r.X + r.Width && p.Y >= r.Y && p.Y <= r.Y + r.Height)
                    return r;
            }
            return nullRect;
        }

        private void ToolBarV3LayoutRoot_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            ToolBarV3LayoutRoot_SizeChanged();            
        }

        /// <summary>
        /// Recomputes each band's rectangle from its rendered position and size in
        /// CalvaVo.LayoutRoot coordinates. Rect is a struct, so the fields are updated first and
        /// fresh copies then fill the list; MouseMove's Equals checks match these field values.
        /// </summary>
        public void ToolBarV3LayoutRoot_SizeChanged()
        {
            Point p = this.getUILocation(TopToolBar);
            Size size = this.TopToolBar.RenderSize;
            top.X = p.X;
            top.Y = p.Y;
            top.Width = size.Width;
            top.Height = size.Height;

            p = this.getUILocation(bottomToolBar);
            size = this.bottomToolBar.RenderSize;
            bottom.X = p.X;
            bottom.Y = p.Y;
            bottom.Width = size.Width;
            bottom.Height = size.Height;

            p = this.getUILocation(LeftToolBar);
            size = this.LeftToolBar.RenderSize;
            left.X = p.X;
            left.Y = p.Y;
            left.Width = size.Width;
            left.Height = size.Height;

            p = this.getUILocation(RightToolBar);
            size = this.RightToolBar.RenderSize;
            right.X = p.X;
            right.Y = p.Y;
            right.Width = size.Width;
            right.Height = size.Height;

            this.toolBarRectList.Clear();
            this.toolBarRectList.Add(top);
            this.toolBarRectList.Add(right);
            this.toolBarRectList.Add(left);
            this.toolBarRectList.Add(bottom);
        }

        /// <summary>
        /// Sizes this control in pixels to the rendered size of the content root it overlays.
        /// </summary>
        private void LayoutRoot_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            this.Width = PlayFunction.CalvaVo.LayoutRoot.RenderSize.Width;
            this.Height = PlayFunction.CalvaVo.LayoutRoot.RenderSize.Height;
        }

        private void setRect(Rect r, Grid g)
        {
            Point p = this.getUILocation(bottomToolBar);
            Size size = g.RenderSize;
            r.X = p.X;
            r.Y = p.Y;
            r.Width = size.Width;
            r.Height = size.Height;
        }

        /// <summary>
        /// 抓出目前的
        /// </summary>
        /// <param name="ui"></param>
        /// <returns></returns>
        public Point getUILocation(UIElement ui)
        {
            GeneralTransform transformToVisual = ui.TransformToVisual(PlayFunction.CalvaVo.LayoutRoot);
            Point point = transformToVisual.Transform(new Point(0, 0));
            return point;
        }

        /// <summary>
        /// 设置Slider正确摆放位置
        /// </summary>
        /// <param name="s"></param>
        /// <param name="ButtonLoca">Button的位置</param>
        /// <param name="ButtonSize">Button的尺寸</param>
        /// <param name="Group">Button是位在哪个区</param>
        public void setSilder(Slider s, Point ButtonLoca, Size ButtonSize, int Group)
        {                        
            if (Group == 1)//正确设置在第一区
            {
                ButtonLoca.X += CalvaVo.ToolBar.LeftToolBar.ActualWidth;
                ButtonLoca.Y = ButtonLoca.Y + (ButtonSize.Height / 2 - CalvaVo.ToolBar.Slider.Height / 2);
            }
            else if (Group == 2)
            {
                // Groups 2 and 4 centre the slider horizontally on the button, below the top
                // toolbar or above the button.
                ButtonLoca.X = ButtonLoca.X + (ButtonSize.Width / 2 - CalvaVo.ToolBar.Slider.Width / 2);
                ButtonLoca.Y += CalvaVo.ToolBar.TopToolBar.ActualHeight;
            }
            else if (Group == 3)
            {
                // Group 3 puts the slider's right edge at the button's left edge, vertically
                // centred on the button.
                ButtonLoca.X -= CalvaVo.ToolBar.Slider.Width;
                ButtonLoca.Y = ButtonLoca.Y + (ButtonSize.Height / 2 - CalvaVo.ToolBar.Slider.Height / 2);
            }
            else if (Group == 4)
            {
                ButtonLoca.X = ButtonLoca.X + (ButtonSize.Width / 2 - CalvaVo.ToolBar.Slider.Width / 2);
                ButtonLoca.Y -= CalvaVo.ToolBar.Slider.Height;
            }            
            s.SetValue(Canvas.LeftProperty, ButtonLoca.X);
            s.SetValue(Canvas.TopProperty, ButtonLoca.Y);
        }

        /// <summary>
        /// 使用阻塞的方式去关闭他的东西
        /// </summary>
        /// <param name="sender">无作用的参数</param>
        private void CloseSlider(object sender)
        {
            Thread.Sleep(ResidualTime);
            if (!mouseInSlider&&!mouseDownSlider)
                Slider.Dispatcher.BeginInvoke(new CloseSliderHandler(Closer), Slider);
        }

        private void CloseForegroundVolumeSlider(object sender)
        {
            Thread.Sleep(ResidualTime);
            if (!mouseInForegroundVolumeSlider&&!mouseDownForegroundVolumeSlider)
                ForegroundVolumeSlider.Dispatcher.BeginInvoke(new CloseSliderHandler(Closer), ForegroundVolumeSlider);
        }

        private void CloseBackgroundVolumeSlider(object sender)
        {
            Thread.Sleep(ResidualTime);
            if (!mouseInBackgroundVolumeSlider&&!mouseDownBackgroundVolumeSlider)
                BackgroundVolumeSlider.Dispatcher.BeginInvoke(new CloseSliderHandler(Closer),BackgroundVolumeSlider);
        }

        private delegate void CloseSliderHandler(Slider slider);
        /// <summary>
        /// Collapsing removes the slider from layout until something makes it visible again.
        /// </summary>
        public void Closer(Slider slider)
        {
            slider.Visibility = System.Windows.Visibility.Collapsed;
        }

        private void ForegroundVolumeSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            // Stores the new level (0 to 1) before calling the volume control, which is passed
            // null.
            PlayFunction.ForegroundVolume = e.NewValue;
            Model.PlayFunction.PlayController.ForegroundVolumeControl(null);
        }

        private void BackgroundVolumeSlider_ValueChanged(object sender, RoutedPropertyChangedEventArgs<double> e)
        {
            PlayFunction.BackgroundVolume = e.NewValue;
            Model.PlayFunction.PlayController.BackgroundVolumeControl(null);
        }

        private void Slider_MouseEnter(object sender, MouseEventArgs e)
        {
            mouseInSlider = true;
        }

        /// <summary>
        /// Each leave starts its own timer thread, so several may be waiting at once; each checks
        /// the flags only after its own ResidualTime.
        /// </summary>
        private void Slider_MouseLeave(object sender, MouseEventArgs e)
        {
            mouseInSlider = false;
            // Re-entering before the wait ends sets mouseInSlider again, which stops this thread
            // from closing the slider.
            ParameterizedThreadStart thread = new ParameterizedThreadStart(CloseSlider);
            Thread closer = new Thread(thread);
            closer.Start(e);
        }

        private void ForegroundVolumeSlider_MouseEnter(object sender, MouseEventArgs e)
        {
            mouseInForegroundVolumeSlider = true;
        }

        private void ForegroundVolumeSlider_MouseLeave(object sender, MouseEventArgs e)
        {
            mouseInForegroundVolumeSlider = false;
            ParameterizedThreadStart thread = new ParameterizedThreadStart(CloseForegroundVolumeSlider);
            Thread closer = new Thread(thread);
            closer.Start(e);
        }

        private void BackgroundVolumeSlider_MouseEnter(object sender, MouseEventArgs e)
        {
            mouseInBackgroundVolumeSlider = true;
        }

        private void BackgroundVolumeSlider_MouseLeave(object sender, MouseEventArgs e)
        {
            mouseInBackgroundVolumeSlider = false;
            ParameterizedThreadStart thread = new ParameterizedThreadStart(CloseBackgroundVolumeSlider);
            Thread closer = new Thread(thread);
            closer.Start(e);
        }

        private void BackgroundVolumeSlider_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            mouseDownBackgroundVolumeSlider = true;
        }

        private void BackgroundVolumeSlider_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            mouseDownBackgroundVolumeSlider = false;
        }

        private void ForegroundVolumeSlider_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            mouseDownForegroundVolumeSlider = true;
        }

        private void ForegroundVolumeSlider_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            mouseDownForegroundVolumeSlider = false;
        }

        /// <summary>
        /// Pressing the button keeps the slider open past the close timer while its thumb is
        /// dragged.
        /// </summary>
        private void Slider_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            mouseDownSlider = true;
        }

        private void Slider_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            mouseDownSlider = false;
        }            
   }
}
