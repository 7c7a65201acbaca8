namespace eBook.DCExamService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="DCExamService.DCExamServiceSoap")]
    public interface DCExamServiceSoap {

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/HelloWorld", ReplyAction="*")]
        System.IAsyncResult BeginHelloWorld(eBook.DCExamService.HelloWorldRequest request, System.AsyncCallback callback, object asyncState);

        eBook.DCExamService.HelloWorldResponse EndHelloWorld(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/Test", ReplyAction="*")]
        System.IAsyncResult BeginTest(eBook.DCExamService.TestRequest request, System.AsyncCallback callback, object asyncState);

        eBook.DCExamService.TestResponse EndTest(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/InsertDCExamByString", ReplyAction="*")]
        System.IAsyncResult BeginInsertDCExamByString(eBook.DCExamService.InsertDCExamByStringRequest request, System.AsyncCallback callback, object asyncState);

        eBook.DCExamService.InsertDCExamByStringResponse EndInsertDCExamByString(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/InsertDCExam", ReplyAction="*")]
        System.IAsyncResult BeginInsertDCExam(eBook.DCExamService.InsertDCExamRequest request, System.AsyncCallback callback, object asyncState);

        eBook.DCExamService.InsertDCExamResponse EndInsertDCExam(System.IAsyncResult result);
    }
}
