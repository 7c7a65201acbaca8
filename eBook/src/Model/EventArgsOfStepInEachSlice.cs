/*
 * Wraps one StepArgsOfEachSlice so it can be passed as the payload of a standard .NET event;
 * OperationActionEvent builds a new one of these each time it raises a step event.
 */
namespace eBook.Model
{
    using System;

    public class EventArgsOfStepInEachSlice : EventArgs
    {
        private StepArgsOfEachSlice _singleSingleStepRecord;

        public EventArgsOfStepInEachSlice(StepArgsOfEachSlice singleStepRec)
        {
            this._singleSingleStepRecord = singleStepRec;
        }

        /// <summary>
        /// Settable, so a handler can swap the carried step args, but the raising code in
        /// OperationActionEvent never reads it back afterwards.
        /// </summary>
        public StepArgsOfEachSlice SingleSingleStepRecordInformation
        {
            get
            {
                return this._singleSingleStepRecord;
            }
            set
            {
                this._singleSingleStepRecord = value;
            }
        }
    }
}
