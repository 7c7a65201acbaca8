namespace eBook.ServiceMeetingAccount {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="ServiceMeetingAccount.AccountServiceSoap")]
    public interface AccountServiceSoap {

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/LoginCheck", ReplyAction="*")]
        System.IAsyncResult BeginLoginCheck(eBook.ServiceMeetingAccount.LoginCheckRequest request, System.AsyncCallback callback, object asyncState);

        eBook.ServiceMeetingAccount.LoginCheckResponse EndLoginCheck(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/CheckLogin", ReplyAction="*")]
        System.IAsyncResult BeginCheckLogin(eBook.ServiceMeetingAccount.CheckLoginRequest request, System.AsyncCallback callback, object asyncState);

        eBook.ServiceMeetingAccount.CheckLoginResponse EndCheckLogin(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/MobileLoginByString", ReplyAction="*")]
        System.IAsyncResult BeginMobileLoginByString(eBook.ServiceMeetingAccount.MobileLoginByStringRequest request, System.AsyncCallback callback, object asyncState);

        eBook.ServiceMeetingAccount.MobileLoginByStringResponse EndMobileLoginByString(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/MobileLogin", ReplyAction="*")]
        System.IAsyncResult BeginMobileLogin(eBook.ServiceMeetingAccount.MobileLoginRequest request, System.AsyncCallback callback, object asyncState);

        eBook.ServiceMeetingAccount.MobileLoginResponse EndMobileLogin(System.IAsyncResult result);

        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/GetEncryptStr", ReplyAction="*")]
        System.IAsyncResult BeginGetEncryptStr(eBook.ServiceMeetingAccount.GetEncryptStrRequest request, System.AsyncCallback callback, object asyncState);

        eBook.ServiceMeetingAccount.GetEncryptStrResponse EndGetEncryptStr(System.IAsyncResult result);
    }
}
