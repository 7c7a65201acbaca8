/*
 * Publishes step records through two events, one for a recorded step and one for a removed step.
 * Each raise method wraps the given StepArgsOfEachSlice in a new EventArgsOfStepInEachSlice and
 * passes this object as the sender.
 */
namespace eBook.Model
{
    using System;

    public class OperationActionEvent
    {
        public event EventHandler<EventArgsOfStepInEachSlice> operationRecordEvent;

        public event EventHandler<EventArgsOfStepInEachSlice> operationRecordRemoveEvent;

        public void StepEvent(StepArgsOfEachSlice val)
        {
            // Copying the delegate to a local before the null check means a concurrent unsubscribe
            // cannot cause a NullReferenceException; with no subscribers the call does nothing.
            EventHandler<EventArgsOfStepInEachSlice> operationRecordEvent = this.operationRecordEvent;
            if (operationRecordEvent != null)
            {
                operationRecordEvent(this, new EventArgsOfStepInEachSlice(val));
            }
        }

        public void removeStep(StepArgsOfEachSlice val)
        {
            // Same local-copy pattern as StepEvent, on the removal event.
            EventHandler<EventArgsOfStepInEachSlice> operationRecordRemoveEvent = this.operationRecordRemoveEvent;
            if (operationRecordRemoveEvent != null)
            {
                operationRecordRemoveEvent(this, new EventArgsOfStepInEachSlice(val));
            }
        }
    }
}
