namespace eBook
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using System.Windows.Media;

    /// <summary>
    /// The handlers an element gives TouchHelper: a finger put down on it, and the frames of the
    /// fingers it has captured.
    /// </summary>
    public class TouchHandlers
    {
        public EventHandler<TouchEventArgs> TouchDown { get; set; }

        public EventHandler<TouchReportedEventArgs> CapturedTouchReported { get; set; }
    }

    /// <summary>
    /// Hands the plug-in's touch frames (Touch.FrameReported) to the elements registered with
    /// AddHandlers. A finger put down over a registered element, or over anything inside it,
    /// raises its TouchDown; if the handler captures the finger, every later frame raises the
    /// element's CapturedTouchReported with the fingers it holds that are still down, until the
    /// last one is lifted.
    /// </summary>
    public static class TouchHelper
    {
        private static readonly Dictionary<UIElement, TouchHandlers> handlers = new Dictionary<UIElement, TouchHandlers>();

        /// <summary>
        /// The element that holds each captured finger, by the finger's device id.
        /// </summary>
        private static readonly Dictionary<int, UIElement> captures = new Dictionary<int, UIElement>();

        private static bool inputEnabled;

        public static void AddHandlers(UIElement element, TouchHandlers touchHandlers)
        {
            handlers[element] = touchHandlers;
        }

        /// <summary>
        /// Starts or stops listening to the touch frames.
        /// </summary>
        public static void EnableInput(bool enable)
        {
            if (enable == inputEnabled)
                return;

            inputEnabled = enable;
            if (enable)
            {
                Touch.FrameReported += OnFrameReported;
            }
            else
            {
                Touch.FrameReported -= OnFrameReported;
                captures.Clear();
            }
        }

        /// <summary>
        /// Gives the finger's frames to the element. False when another element holds it already.
        /// </summary>
        public static bool Capture(TouchDevice touchDevice, UIElement element)
        {
            UIElement holder;
            if (captures.TryGetValue(touchDevice.Id, out holder) && holder != element)
                return false;

            captures[touchDevice.Id] = element;
            return true;
        }

        private static void OnFrameReported(object sender, TouchFrameEventArgs e)
        {
            List<TouchPoint> points = e.GetTouchPoints(null).ToList();

            foreach (TouchPoint point in points.Where(p => p.Action == TouchAction.Down))
            {
                UIElement element = RegisteredElementUnder(point.TouchDevice.DirectlyOver);
                if (element != null && handlers[element].TouchDown != null)
                {
                    handlers[element].TouchDown(element, new TouchEventArgs(point));
                }
            }

            // The elements holding a finger of this frame; a finger lifted is let go before they
            // hear of it, so the last lift reports no finger.
            List<UIElement> holders = points.Where(p => captures.ContainsKey(p.TouchDevice.Id))
                                            .Select(p => captures[p.TouchDevice.Id])
                                            .Distinct().ToList();
            foreach (TouchPoint point in points.Where(p => p.Action == TouchAction.Up))
            {
                captures.Remove(point.TouchDevice.Id);
            }

            foreach (UIElement holder in holders)
            {
                TouchHandlers touchHandlers;
                if (!handlers.TryGetValue(holder, out touchHandlers) || touchHandlers.CapturedTouchReported == null)
                    continue;

                List<TouchPoint> holderPoints = points.Where(p => captures.ContainsKey(p.TouchDevice.Id) && captures[p.TouchDevice.Id] == holder).ToList();
                touchHandlers.CapturedTouchReported(holder, new TouchReportedEventArgs(holderPoints));
            }
        }

        /// <summary>
        /// The registered element that is the given element or holds it, found up the parents.
        /// </summary>
        private static UIElement RegisteredElementUnder(UIElement directlyOver)
        {
            DependencyObject current = directlyOver;
            while (current != null)
            {
                UIElement element = current as UIElement;
                if (element != null && handlers.ContainsKey(element))
                    return element;
                current = VisualTreeHelper.GetParent(current);
            }
            return null;
        }
    }
}
