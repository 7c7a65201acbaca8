/*
 * Contract for a playback control that can be resized, tracks the index of the current procedure
 * slice and holds a settable IProject reference.
 */
using eBook.Utility;

namespace eBook.Model
{
    public interface IPlayFunctionsControl
    {
        /// <summary>
        /// 設定大小
        /// </summary>
        /// <param name="w"></param>
        /// <param name="h"></param>
        void SetSize(double w, double h);


        int CurrentProcedureSliceIndex
        {
            get;
            set;
        }

        IProject Project
        {
            get;
            set;
        }
    }
}
