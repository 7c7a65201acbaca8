using System;
using System.Collections.Generic;
using eBook.Utility;

namespace eBook.WebService
{
    /// <summary>
    /// The calls to the host's web services that the reading screen makes in passing.
    /// </summary>
    public static class Web
    {
        /// <summary>
        /// Sends what the reader did to the record service of the host: the behaviour, where on
        /// the page, what kind of work and a remark, for the logged-in reader and the open book.
        /// Like the other services it is found under Config.externalHostURL.
        /// </summary>
        public static void syncRecord(RecordService.RecordBehavior behavior, string position, string kind, string remark)
        {
            Dictionary<string, Object> param = new Dictionary<string, Object>();
            param.Add("UID", Config.LoginID);
            param.Add("FileName", Config.currentBookName + ".zip");
            param.Add("Behavior", behavior.ToString());
            param.Add("Position", position);
            param.Add("Kind", kind);
            param.Add("Remark", remark);
            new WebService().DefaultWebService(null, Config.externalHostURL + "webservice/RecordService.asmx", "syncRecord", param);
        }
    }
}
