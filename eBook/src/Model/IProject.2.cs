/*
 * Contract for a project: a metadata record, the procedure slice list, settable current, first and
 * last slice indexes and slice count, and a PlayState of None, Playing, Stopped or Paused.
 */
namespace eBook.Model
{
    public interface IProject
    {
        DefaultProject.structProjectMetadata ProjectMetaData
        {
            get;
            set;
        }

        ProcedureSliceList ProcedureList
        {
            get;
            set;
        }

        int CurrentSliceIndex
        {
            get;
            set;
        }

        int FirstSliceIndex
        {
            get;
            set;
        }

        int LastSliceIndex
        {
            get;
            set;
        }

        int SliceCount
        {
            get;
            set;
        }

        eBook.Utility.PlayState PlayState
        {
            get;
            set;
        }

    }
}
