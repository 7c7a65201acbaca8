/*
 * Pairs a whiteboard answer object with its answer state, which starts at none, and the user's
 * answer text, which stays empty until set.
 */
using System;
using eBook.Model.Interface;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows;
using eBook.Utility;

namespace eBook.Model.Object
{
    /// <summary>
    /// 題組物件控制，各作答物件的答對、答錯、跳過
    /// </summary>
    public class AnswerItemState
    {
        public WhiteboardObjectBase WBobject;//維持原本的物件物件
        public AnswerItemStateOption State;

        public string UserAnswer = string.Empty;

        public AnswerItemState(WhiteboardObjectBase wb)
        {
            WBobject = wb;
            State = AnswerItemStateOption.none;
        }
    }
}
