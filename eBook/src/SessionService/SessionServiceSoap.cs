using System;
using System.CodeDom.Compiler;
using System.ServiceModel;
using System.Xml.Serialization;
using System.ServiceModel.Channels;

namespace eBook.SessionService {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="SessionService.SessionServiceSoap")]
    public interface SessionServiceSoap {

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/HelloWorld", ReplyAction="*")]
        System.IAsyncResult BeginHelloWorld(eBook.SessionService.HelloWorldRequest request, System.AsyncCallback callback, object asyncState);

        eBook.SessionService.HelloWorldResponse EndHelloWorld(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/GetPwd", ReplyAction="*")]
        System.IAsyncResult BeginGetPwd(eBook.SessionService.GetPwdRequest request, System.AsyncCallback callback, object asyncState);

        eBook.SessionService.GetPwdResponse EndGetPwd(System.IAsyncResult result);
    }
}
