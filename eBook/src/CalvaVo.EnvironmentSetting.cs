/*
 * Scales the content grid from EnvironmentSetting's ScaleX, ScaleY, CenterX and CenterY each time
 * the property-change handler runs, and holds shared state for the partial CalvaVo control.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using eBook.Model;
using eBook.Utility;
using eBook.Control;
using System.Windows.Resources;
using System.Windows.Controls.Primitives;
using System.Windows.Browser;
using System.Windows.Interactivity;
using System.Windows.Automation;
using System.ServiceModel;
using System.Xml.Serialization;
using eBook.Resources;
using eBook.Buttons;

namespace eBook {
    public partial class CalvaVo : UserControl {

        /// <summary>
        /// Read once when the control is constructed, giving 1 in Learning launch mode and 2
        /// otherwise, so a later mode change does not update it.
        /// </summary>
        int clickCount = (Config.SelectedLaunchMode == LaunchMode.Learning) ? 1 : 2;
        bool isInitialing = false;
        public static DrawBox DrawBox;

        private void EnvironmentSetting_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // The event arguments are ignored, so every change rebuilds the whole transform, and
            // assigning a new group replaces the old one instead of stacking scales.
            TransformGroup tg = new TransformGroup();
            ScaleTransform st = new ScaleTransform()
            {
                ScaleX = EnvironmentSetting.ScaleX,
                ScaleY = EnvironmentSetting.ScaleY,
                CenterX = EnvironmentSetting.CenterX,
                CenterY = EnvironmentSetting.CenterY
            };
            tg.Children.Add(st);
            this.ContentGrid.RenderTransform = tg;
        }

    }
}
