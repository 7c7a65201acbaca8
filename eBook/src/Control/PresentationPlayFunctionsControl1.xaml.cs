/*
 * A page player for presentation projects that adds per-slice setup on top of
 * SinglePagePlayControlBase. LoadNextProcedureSlice clears Flash objects and runs the inherited
 * slice load. If the new slice has a PresentationMotherboard, it then calls Delegate and
 * CatchDrawingTarget on it. Finally it sets background and foreground volume. Dispose stops videos
 * on every slice, detaches the media handler and releases the shared fields that the base control
 * holds.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using ImageTools;
using ImageTools.IO;
using FJ.Core;
using FJ;
using eBook.Model;
using System.Windows.Resources;
using eBook.ServiceReference_LoadResFiles;
using eBook.Utility;

namespace eBook.Control
{
    public class PresentationPlayFunctionsControl1 : SinglePagePlayControlBase
    {
        public PresentationPlayFunctionsControl1()
            : base()
        { }

        /// <summary>
        /// Order matters here: Flash objects are cleared before the new slice loads, and
        /// isPageTurning is reset only after loading, wiring and volume setup have all finished.
        /// </summary>
        public override void LoadNextProcedureSlice()
        {
            #region 清理Flash對象
            Utility.FlashSolution.ClearFlashObjects();
            #endregion

            #region 請我加到此

            LoadNextProcedureSlice1();

            if (currentProcedure != null)
            {
                PresentationMotherboard motherboard = currentProcedure.Motherboard as PresentationMotherboard;

                // The as-cast yields null for any other motherboard type, so only
                // PresentationMotherboard slices get the Delegate and CatchDrawingTarget calls.
                if (motherboard != null)
                {
                    motherboard.Delegate();
                    motherboard.CatchDrawingTarget();
                }
            }

            // Both volume calls run even when currentProcedure is null and receive it unchanged.
            BackgroundVolumeControl(currentProcedure);
            ForegroundVolumeControl(currentProcedure);
            #endregion

            isPageTurning = false;
        }

        /// <summary>
        /// after leave a page .solve the problem that if you open one page when another page is opening .
        /// </summary>
        public override void Dispose()
        {
            Disposing();

            // The handler is removed before mediaElement is set to null below, while the reference
            // still exists.
            mediaElement.CurrentStateChanged -= new RoutedEventHandler(MediaElement1_CurrentStateChanged);

            // Every slice in the project is searched, not just the current one. Only
            // DefaultMotherboard boards are checked, covering their direct children and the
            // children of ImageSection elements one level down.
            foreach (var procedureSlice in project.ProcedureList.ProcedureSlice)
            {
                DefaultMotherboard mainBoard = procedureSlice.Motherboard as DefaultMotherboard;

                if (mainBoard != null)
                {
                    #region conection

                    foreach (UIElement element in mainBoard.Children)
                    {
                        VideoObject video = element as VideoObject;
                        if (video != null)
                        {
                            video.MediaObject.Stop();
                        }
                        ImageSection imgSelect = element as ImageSection;
                        if (imgSelect != null)
                        {
                            foreach (UIElement childElement in imgSelect.Children)
                            {
                                VideoObject subVideo = childElement as VideoObject;
                                if (subVideo != null)
                                {
                                    if (subVideo.MediaObject != null)
                                    {
                                        subVideo.MediaObject.Stop();
                                    }
                                }
                            }
                        }
                    }
                    #endregion conection
                }
            }

            mediaElement = null;

            // When the project version is "1", the bgMusicMediaElement reference is kept.
            if (Config.ProjectVersion != "1")
            {
                bgMusicMediaElement = null;
            }

            canvasLeft.Children.Clear();
            borderLeft = null;

            project = null;

            currentProcedure = null;
            // The timer may be null, so it is checked, stopped and then released.
            if (timer != null)
            {
                timer.Stop();
                timer = null;
            }


        }
    }
}
