/*
 * Single-page presentation player that prepares each newly loaded procedure slice and tears
 * playback down on disposal. Loading a slice clears flash objects, hands off to the base loader,
 * lets a presentation motherboard hook up drawing, applies background and foreground volume, and
 * then ends the page turn. Dispose stops every video on every slice, including videos nested in
 * image sections, and then releases the media, canvas, project and timer references.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using eBook.Model;
using eBook.Utility;
using Microsoft.Expression.Controls;
using Point = System.Windows.Point;

namespace eBook.Control
{
    public class PresentationPlayFunctionsControl1 : SinglePagePlayControlBase
    {
        #region Methods

        public PresentationPlayFunctionsControl1()
            : base()
        {
        }

        public override void LoadNextProcedureSlice()
        {
            // Flash objects from the previous slice are cleared before the next one loads.
            FlashSolution.ClearFlashObjects();

            base.LoadNextProcedureSlice1();

            // Skipped when no slice is current; the volume calls below still receive that
            // procedure as is.
            if (currentProcedure != null)
            {
                PresentationMotherboard p = currentProcedure.Motherboard as PresentationMotherboard;

                if (p != null)
                {
                    p.Delegate();
                    p.CatchDrawingTarget();
                }
            }

            BackgroundVolumeControl(currentProcedure);
            ForegroundVolumeControl(currentProcedure);

            // Cleared last, so the page turn counts as running until the new slice is fully set
            // up.
            isPageTurning = false;
        }

        public override void Dispose()
        {
            Disposing();

            // The state-change handler is removed even when no project is loaded.
            if (mediaElement != null)
                mediaElement.CurrentStateChanged -= MediaElement1_CurrentStateChanged;

            // All remaining cleanup, including the timer, happens only while a project is still
            // referenced.
            if (project != null)
            {
                foreach (IProcedureSlice p in project.ProcedureList.ProcedureSlice)
                {
                    DefaultMotherboard m = p.Motherboard as DefaultMotherboard;

                    if (m != null)
                    {
                        foreach (UIElement element in m.Children)
                        {
                            VideoObject video = element as VideoObject;

                            if (video != null)
                            {
                                video.MediaObject.Stop();
                            }

                            ImageSection imageSection = element as ImageSection;

                            if (imageSection != null)
                            {
                                foreach (UIElement el in imageSection.Children)
                                {
                                    VideoObject v = el as VideoObject;

                                    if (v != null)
                                    {
                                        if (v.MediaObject != null)
                                        {
                                            v.MediaObject.Stop();
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                mediaElement = null;
                
                // The background music element is released only when the project version is not
                // "1".
                if (Config.ProjectVersion != "1")
                {
                    BgMusicMediaElement = null;
                }
                
                canvasLeft.Children.Clear();
                borderLeft = null;
                project = null;
                currentProcedure = null;

                if (timer != null)
                {
                    timer.Stop();
                    timer = null;
                }
            }
        }

        #endregion
    }
}
