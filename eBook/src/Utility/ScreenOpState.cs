/*
 * Defines the screen operation states and CorelationItemStructure, which pairs an item Identifier
 * with its AnswerState.
 */
using System.Runtime.CompilerServices;

namespace eBook.Utility
{
    public enum ScreenOpState
    {
        StepZoomIn,           //放大（点）
        StepZoomOut,           //缩小（点）
        ZoomUp,           //向上（点）
        ZoomDown,           //向下（点）

        /// <summary>
        /// LeftUpZoomIn carries on the numbering at 4; RightDownZoomIn is 7 and Normal ends the
        /// list at 14.
        /// </summary>
        LeftUpZoomIn,
        LeftDownZoomOut,
        RightUpZoomIn,
        RightDownZoomIn,
        OriginalSize,
        PartialZoomIn,        	//局部放大（框）
        ObjectSelecting,       //框选节点（框）
        Drag,           //节点拖动
        JumpTo,          //跳转  
        Attachment,         //附件
        Normal
    }

    public struct CorelationItemStructure
    {
        public string Identifier;
        public AnswerState Ans;
    }
}
