/*
 * Carries the per-step answer data that a step record writes out: step and key names, the input
 * answer, the answer that scoring reads as y or n, and whether the step has an action item. That
 * flag decides whether the step goes into the steps-with-action XML. Strings start empty and the
 * flag starts false, and Clone copies all five values so a stored step is independent of the live
 * one.
 */
using System;

namespace eBook.Model
{
    public class StepArgsOfEachSlice
    {

        bool hasActionItem = false;

        private string stepNameIn;

        private string keyNameIn;

        private string inputAnsIn;

        private string answerIn;


        public StepArgsOfEachSlice()
        {
            stepNameIn = System.String.Empty;
            keyNameIn = System.String.Empty;
            inputAnsIn = System.String.Empty;
            answerIn = System.String.Empty;
        }

        /// <summary>
        /// Whether the step has an Action Item
        /// in the Steps Record in xml
        /// </summary>
        public bool hasCorelationItem
        {
            get { return hasActionItem; }
            set { hasActionItem = value; }
        }

        public string stepName
        {
            get { return stepNameIn; }
            set { stepNameIn = value; }
        }

        public string keyName
        {
            get { return keyNameIn; }
            set { keyNameIn = value; }
        }

        public string inputAns
        {
            get { return inputAnsIn; }
            set { inputAnsIn = value; }
        }

        /// <summary>
        /// Compared case-insensitively with y and n when scoring; any other value counts toward
        /// neither.
        /// </summary>
        public string answer
        {
            get { return answerIn; }
            set { answerIn = value; }
        }
        public StepArgsOfEachSlice Clone()
        {
            StepArgsOfEachSlice st = new StepArgsOfEachSlice();
            st.stepName = stepName;
            st.keyName = keyName;
            st.inputAns = inputAns;
            st.answer = answer;
            st.hasCorelationItem = hasCorelationItem;
            return st;
        }
    }
}
