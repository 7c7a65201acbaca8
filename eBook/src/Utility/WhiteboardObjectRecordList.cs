/*
 * Pairs a whiteboard object with the index of its slice.
 */
using eBook.Model;

namespace eBook.Utility
{
    public struct WhiteboardObjectRecordList
    {
        public int SliceIndex;
        public WhiteboardObjectBase WhiteboardObject;
    }


}
