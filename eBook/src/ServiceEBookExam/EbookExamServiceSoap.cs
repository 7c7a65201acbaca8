using System;
using System.Xml.Serialization;
using System.Xml.Schema;
namespace eBook.ServiceEBookExam {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="ServiceEBookExam.EbookExamServiceSoap")]
    public interface EbookExamServiceSoap {

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/HelloWorld", ReplyAction="*")]
        System.IAsyncResult BeginHelloWorld(eBook.ServiceEBookExam.HelloWorldRequest request, System.AsyncCallback callback, object asyncState);

        eBook.ServiceEBookExam.HelloWorldResponse EndHelloWorld(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/insertMobileEbookExamByString", ReplyAction="*")]
        System.IAsyncResult BegininsertMobileEbookExamByString(eBook.ServiceEBookExam.insertMobileEbookExamByStringRequest request, System.AsyncCallback callback, object asyncState);

        eBook.ServiceEBookExam.insertMobileEbookExamByStringResponse EndinsertMobileEbookExamByString(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/InsertMobileEbookExam", ReplyAction="*")]
        System.IAsyncResult BeginInsertMobileEbookExam(eBook.ServiceEBookExam.InsertMobileEbookExamRequest request, System.AsyncCallback callback, object asyncState);

        eBook.ServiceEBookExam.InsertMobileEbookExamResponse EndInsertMobileEbookExam(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/InsertEbookExam", ReplyAction="*")]
        System.IAsyncResult BeginInsertEbookExam(eBook.ServiceEBookExam.InsertEbookExamRequest request, System.AsyncCallback callback, object asyncState);

        eBook.ServiceEBookExam.InsertEbookExamResponse EndInsertEbookExam(System.IAsyncResult result);
    }
}
