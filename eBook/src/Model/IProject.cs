/*
 * Contract for a project: metadata, the ProcedureSliceList, current, first and last slice indexes,
 * a slice count and a PlayState, all settable.
 */
using eBook.Utility;

namespace eBook.Model
{
    public interface IProject
    {
        #region property
        DefaultProject.structProjectMetadata ProjectMetaData { get; set; }

        ProcedureSliceList ProcedureList { get; set; }

        int CurrentSliceIndex { get; set; }
        int FirstSliceIndex { get; set; }
        int LastSliceIndex { get; set; }

        int SliceCount { get; set; }
        PlayState PlayState { get; set; }
        #endregion
    }
}
