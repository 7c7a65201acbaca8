/*
 * Builds one "scale;shift" sync action for the page controller. When the caller leaves either part
 * empty, it fills that part from the current toolbar slider or from the current shift.
 */
namespace eBook.Utility{
    using eBook.Model;

    public class SyncUtility{       
        public void SendScaleAndScrollMotherBoard(string sc,string sh){
            string scale;
            if(!string.IsNullOrEmpty(sc))
                scale=sc;
            else
                scale=CalvaVo.ToolBar.Slider.Value.ToString();

            string shift;
            if(!string.IsNullOrEmpty(sh))
                shift=sh;
            else{
                ZoomUtility zoomUtility=new ZoomUtility();
                shift=zoomUtility.GetCurrentShiftValue();
            }

            // With slider 2 and shift "{0.5,0}" the payload is "2;{0.5,0}".
            PlayFunction.PlayController.ArisePageActionEvent(XmlActionType.acPg_SyncScaleAndMove,scale+";"+shift);
        }
    }
}
