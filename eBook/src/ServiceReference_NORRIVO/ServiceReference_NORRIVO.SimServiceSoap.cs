namespace eBook.ServiceReference_NORRIVO {
    using System.ServiceModel;
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [ServiceContractAttribute(ConfigurationName="ServiceReference_NORRIVO.SimServiceSoap")]
    public interface SimServiceSoap {
        #region Generated Contract Members
        
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/InsertLocalExamRecord", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.IAsyncResult BeginInsertLocalExamRecord(ArrayOfXElement SimExamStep, System.AsyncCallback callback, object asyncState);
        
        bool EndInsertLocalExamRecord(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/InsertExamRecord", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.IAsyncResult BeginInsertExamRecord(ArrayOfXElement SimExamStep, System.AsyncCallback callback, object asyncState);
        
        bool EndInsertExamRecord(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/InsertExamRecordXML", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.IAsyncResult BeginInsertExamRecordXML(System.Xml.Linq.XElement doc, System.AsyncCallback callback, object asyncState);
        
        bool EndInsertExamRecordXML(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/InsertLeranRecord", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.IAsyncResult BeginInsertLeranRecord(ArrayOfXElement SimExamStep, System.AsyncCallback callback, object asyncState);
        
        bool EndInsertLeranRecord(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/InsertLeranRecordXML", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.IAsyncResult BeginInsertLeranRecordXML(System.Xml.Linq.XElement doc, System.AsyncCallback callback, object asyncState);
        
        bool EndInsertLeranRecordXML(System.IAsyncResult result);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/GetMsg", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.IAsyncResult BeginGetMsg(string p_LoginID, int p_MaterialID, System.AsyncCallback callback, object asyncState);
        
        string EndGetMsg(System.IAsyncResult result);
        #endregion
    }
}
