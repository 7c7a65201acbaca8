/*
 * Provides view helpers for a canvas-based editor: centering an element in its container, adding
 * or removing controls on the current slice's motherboard, and dragging elements with the mouse.
 * The current slice and motherboard are resolved on every access from PlayFunction.CalvaVo's
 * current project and slice index. For dragging, BindMove attaches three mouse handlers to an
 * element and records its target. A press selects that target, stores the pointer position and
 * captures the mouse. Each move then shifts the target's Canvas.Top and Canvas.Left by the pointer
 * delta, and release ends the capture. The handlers keep their pointer state in fields on the
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using eBook.Model;
using System.Windows.Ink;
using System.Xml.Linq;
using System.Windows.Input;
namespace eBook.Utility
{
    public class ViewUtility
    {
        private static ViewUtility _instance;
        /// <summary>
        /// Read once when the type is initialized, so it keeps whichever canvas CanvasBase held at
        /// that moment.
        /// </summary>
        public static readonly Canvas DefaultCanvas = PlayFunction.CalvaVo.CanvasBase;
        public static IProcedureSlice CurrentProcedureSlice
        {
            get
            {
                // Indexed afresh on every access, so changing CurrentSliceIndex changes which
                // slice the methods below work on.
                return PlayFunction.CalvaVo.CurrentProject.ProcedureList.ProcedureSlice[PlayFunction.CalvaVo.CurrentProject.CurrentSliceIndex];
            }
        }
        public static DefaultMotherboard CurrentMotherboard
        {
            get
            {
                // Also yields null when the slice's motherboard is not a DefaultMotherboard,
                // because the as cast returns null.
                if (CurrentProcedureSlice!=null)
                    return CurrentProcedureSlice.Motherboard as DefaultMotherboard;
                else
                    return null;
            }
        }
        public static ViewUtility Instance
        {
            get
            {
                // Created on first access and reused afterwards, so every caller of Instance
                // shares the same drag state fields.
                if (_instance == null)
                {
                    _instance = new ViewUtility();
                }
                return _instance;
            }
        }
        /// <summary>
        /// 设置Control在Canvas的居中位置
        /// </summary>
        /// <param name="containerElement"></param>
        /// <param name="element"></param>
        public static void SetCenter(FrameworkElement containerElement, FrameworkElement element)
        {
            // Example: a container 800 wide holding an element 200 wide gives left = (800 - 200) /
            // 2 = 300; both ActualWidth values are zero until layout has run.
            double left = (containerElement.ActualWidth - element.ActualWidth) / 2;
            double top = (containerElement.ActualHeight - element.ActualHeight) / 2;
            Canvas.SetLeft(element, left);
            Canvas.SetTop(element, top);
        }
        /// <summary>
        /// 添加Control到当前Slice的Cavas
        /// </summary>
        /// <param name="ctrl"></param>
        public void AddControlToCurrentSlice(System.Windows.Controls.Control ctrl)
        {
            CurrentMotherboard.Children.Add(ctrl);
        }
        /// <summary>
        /// 从当前Slice的Cavas删除Control
        /// </summary>
        /// <param name="ctrl"></param>
        public void RemoveControlToCurrentSlice(System.Windows.Controls.Control ctrl)
        {
            CurrentMotherboard.Children.Remove(ctrl);
        }
        /// <summary>
        /// 绑定移动事件
        /// </summary>
        /// <param name="element">作为监视鼠标MouseDown的对象</param>
        /// <param name="target">受影响的Target</param>
        public void BindMove(FrameworkElement element, FrameworkElement target)
        {
            element.MouseLeftButtonDown += MouseLeftButtonDown;
            element.MouseMove += MouseMove;
            element.MouseLeftButtonUp += MouseLeftButtonUp;
            // All bound elements share this one instance, so each element's target is kept and
            // chosen again when that element is pressed.
            _moveTargets[element] = target;
            // Until some bound element is pressed, the target from the most recent BindMove call
            // is the active one.
            MoveTarget = target;
        }
        public void MouseLeftButtonDown(object sender, MouseEventArgs args)
        {
            var ctrl = sender as FrameworkElement;
            FrameworkElement boundTarget;
            if (ctrl != null && _moveTargets.TryGetValue(ctrl, out boundTarget))
                MoveTarget = boundTarget;
            // Positions are taken relative to the root rather than the moving target, so
            // successive deltas stay consistent while the target shifts.
            mouseVerticalPosition = args.GetPosition(null).Y;
            mouseHorizontalPosition = args.GetPosition(null).X;
            isMouseCaptured = true;
            if (ctrl != null)
            {
                try
                {
                    // Capture keeps MouseMove and MouseLeftButtonUp arriving at this element even
                    // if a fast drag carries the pointer outside it.
                    ctrl.CaptureMouse();
                }
                catch (Exception ex)
                {
                    Utilities.Log(ex.Message + ex.StackTrace);
                }  
            }
            // Reset on each press, so afterwards isMove tells whether this press turned into a
            // drag.
            isMove = false;
        }
        public void MouseMove(object sender, MouseEventArgs args)
        {
            var ctrl = sender as FrameworkElement;
            if (isMouseCaptured)
            {
                var deltaV = args.GetPosition(null).Y - mouseVerticalPosition;
                var deltaH = args.GetPosition(null).X - mouseHorizontalPosition;
                // Example: a pointer Y going from 100 to 110 with Top at 50 gives deltaV = 10 and
                // newTop = 60.
                var newTop = deltaV + (double)MoveTarget.GetValue(Canvas.TopProperty);
                var newLeft = deltaH + (double)MoveTarget.GetValue(Canvas.LeftProperty);
                MoveTarget.SetValue(Canvas.TopProperty, newTop);
                MoveTarget.SetValue(Canvas.LeftProperty, newLeft);
                // Storing the current position makes the next delta incremental, measured from
                // this event rather than from the original press.
                mouseVerticalPosition = args.GetPosition(null).Y;
                mouseHorizontalPosition = args.GetPosition(null).X;
                isMove = true;
            }
        }
        public void MouseLeftButtonUp(object sender, MouseEventArgs args)
        {
            var ctrl = sender as FrameworkElement;
            isMouseCaptured = false;
            ctrl.ReleaseMouseCapture();
            // The -1 values are not read again; the next press overwrites them before any move
            // uses them.
            mouseVerticalPosition = -1;
            mouseHorizontalPosition = -1;
        }
        public FrameworkElement MoveTarget;
        /// <summary>
        /// Maps each bound element to the target it drags, so one instance can serve many elements.
        /// </summary>
        private readonly Dictionary<FrameworkElement, FrameworkElement> _moveTargets = new Dictionary<FrameworkElement, FrameworkElement>();
        public ViewUtility()
        {
        }
        public bool isMouseCaptured;
        public double mouseVerticalPosition;
        public double mouseHorizontalPosition;
        public bool isMove = false;
    }
}
