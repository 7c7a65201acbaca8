/*
 * Holds a formatter type name together with a list of procedure slices. The constructor creates an
 * empty list, so ProcedureSlice is non-null unless a caller assigns null through the setter.
 */
using System.Collections.Generic;
using System.ServiceModel;

using eBook.Service;
using eBook.Utility;
using eBook.Model;
using eBook.Resources;

namespace eBook.Model
{
    public class ProcedureSliceList
    {
        private string _FormatterType;
        public string FormatterType
        {
            set
            {
               _FormatterType=value;
            }
            get
            {
                return _FormatterType;
            }
        }
        private List<IProcedureSlice> _procedureSlice;
        public List<IProcedureSlice> ProcedureSlice
        {
            set
            {
               // The setter stores the given list reference and replaces the one created by the
               // constructor.
               _procedureSlice=value;
            }
            get
            {
                return _procedureSlice;
            }
        }
        public ProcedureSliceList()
        {
            _procedureSlice = new List<IProcedureSlice>();
        }
    }
}
