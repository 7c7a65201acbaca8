namespace eBook.ServiceMeetingAppInfo {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="ServiceMeetingAppInfo.AppInfoServiceSoap")]
    public interface AppInfoServiceSoap {

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/HelloWorld", ReplyAction="*")]
        System.IAsyncResult BeginHelloWorld(eBook.ServiceMeetingAppInfo.HelloWorldRequest request, System.AsyncCallback callback, object asyncState);

        eBook.ServiceMeetingAppInfo.HelloWorldResponse EndHelloWorld(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/GetAppVersion", ReplyAction="*")]
        System.IAsyncResult BeginGetAppVersion(eBook.ServiceMeetingAppInfo.GetAppVersionRequest request, System.AsyncCallback callback, object asyncState);

        eBook.ServiceMeetingAppInfo.GetAppVersionResponse EndGetAppVersion(System.IAsyncResult result);
    }
}
