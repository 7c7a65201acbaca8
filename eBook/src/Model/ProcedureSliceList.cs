/*
 * Holds an ordered list of IProcedureSlice items and a formatter type string, both exposed as
 * plain read/write properties. The list can be replaced wholesale through its setter.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;

namespace eBook.Model
{
    public class ProcedureSliceList
    {
        private List<IProcedureSlice> _procedureSlice;
        private string _FormatterType;

        public string FormatterType
        {
            get { return _FormatterType; }
            set { _FormatterType = value; }
        }

        public List<IProcedureSlice> ProcedureSlice
        {
            get { return _procedureSlice; }
            set { _procedureSlice = value; }
        }

        public ProcedureSliceList()
        {
            // The list starts empty rather than null, so callers can add slices straight away.
            _procedureSlice = new List<IProcedureSlice>();
        }

    }
}
