using System;
using System.CodeDom.Compiler;
using System.ServiceModel;
using System.Xml.Serialization;
using System.Xml.Linq;
using System.ServiceModel.Channels;

namespace eBook.ServiceReference_NORRIVO {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="ServiceReference_NORRIVO.SimServiceSoap")]
    public interface SimServiceSoap {

        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/InsertLocalExamRecord", ReplyAction="*")]
        System.IAsyncResult BeginInsertLocalExamRecord(ArrayOfXElement SimExamStep, System.AsyncCallback callback, object asyncState);

        bool EndInsertLocalExamRecord(System.IAsyncResult result);

        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/InsertExamRecord", ReplyAction="*")]
        System.IAsyncResult BeginInsertExamRecord(ArrayOfXElement SimExamStep, System.AsyncCallback callback, object asyncState);

        bool EndInsertExamRecord(System.IAsyncResult result);

        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/InsertExamRecordXML", ReplyAction="*")]
        System.IAsyncResult BeginInsertExamRecordXML(System.Xml.Linq.XElement doc, System.AsyncCallback callback, object asyncState);

        bool EndInsertExamRecordXML(System.IAsyncResult result);

        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/InsertLeranRecord", ReplyAction="*")]
        System.IAsyncResult BeginInsertLeranRecord(ArrayOfXElement SimExamStep, System.AsyncCallback callback, object asyncState);

        bool EndInsertLeranRecord(System.IAsyncResult result);

        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/InsertLeranRecordXML", ReplyAction="*")]
        System.IAsyncResult BeginInsertLeranRecordXML(System.Xml.Linq.XElement doc, System.AsyncCallback callback, object asyncState);

        bool EndInsertLeranRecordXML(System.IAsyncResult result);

        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/GetMsg", ReplyAction="*")]
        System.IAsyncResult BeginGetMsg(string p_LoginID, int p_MaterialID, System.AsyncCallback callback, object asyncState);

        string EndGetMsg(System.IAsyncResult result);
    }
}
