using System;

namespace eBook.Utility.EventArgsTypes
{
    /// <summary>
    /// Carries numbers with an event, e.g. the X and Y of a press or release on a motherboard
    /// (Data[0] and Data[1]).
    /// </summary>
    public class DoubleArrayEventArgs : EventArgs
    {
        public double[] Data { get; set; }
    }
}
