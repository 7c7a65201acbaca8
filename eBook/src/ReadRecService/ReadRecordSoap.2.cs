namespace eBook.ReadRecService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="ReadRecService.ReadRecordSoap")]
    public interface ReadRecordSoap {

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/HelloWorld", ReplyAction="*")]
        System.IAsyncResult BeginHelloWorld(eBook.ReadRecService.HelloWorldRequest request, System.AsyncCallback callback, object asyncState);

        eBook.ReadRecService.HelloWorldResponse EndHelloWorld(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/InsertReadtimeByString", ReplyAction="*")]
        System.IAsyncResult BeginInsertReadtimeByString(eBook.ReadRecService.InsertReadtimeByStringRequest request, System.AsyncCallback callback, object asyncState);

        eBook.ReadRecService.InsertReadtimeByStringResponse EndInsertReadtimeByString(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/InsertReadtime", ReplyAction="*")]
        System.IAsyncResult BeginInsertReadtime(eBook.ReadRecService.InsertReadtimeRequest request, System.AsyncCallback callback, object asyncState);

        eBook.ReadRecService.InsertReadtimeResponse EndInsertReadtime(System.IAsyncResult result);
    }
}
