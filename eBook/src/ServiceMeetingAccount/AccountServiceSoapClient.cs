namespace eBook.ServiceMeetingAccount {
    using System.Windows.Browser;
    using System;
    using System.ServiceModel;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class AccountServiceSoapClient : System.ServiceModel.ClientBase<AccountServiceSoap>, AccountServiceSoap {
        
        private BeginOperationDelegate onBeginLoginCheckDelegate;
        
        private EndOperationDelegate onEndLoginCheckDelegate;
        
        private System.Threading.SendOrPostCallback onLoginCheckCompletedDelegate;
        
        private BeginOperationDelegate onBeginCheckLoginDelegate;
        
        private EndOperationDelegate onEndCheckLoginDelegate;
        
        private System.Threading.SendOrPostCallback onCheckLoginCompletedDelegate;
        
        private BeginOperationDelegate onBeginMobileLoginByStringDelegate;
        
        private EndOperationDelegate onEndMobileLoginByStringDelegate;
        
        private System.Threading.SendOrPostCallback onMobileLoginByStringCompletedDelegate;
        
        private BeginOperationDelegate onBeginMobileLoginDelegate;
        
        private EndOperationDelegate onEndMobileLoginDelegate;
        
        private System.Threading.SendOrPostCallback onMobileLoginCompletedDelegate;
        
        private BeginOperationDelegate onBeginGetEncryptStrDelegate;
        
        private EndOperationDelegate onEndGetEncryptStrDelegate;
        
        private System.Threading.SendOrPostCallback onGetEncryptStrCompletedDelegate;
        
        private BeginOperationDelegate onBeginOpenDelegate;
        
        private EndOperationDelegate onEndOpenDelegate;
        
        private System.Threading.SendOrPostCallback onOpenCompletedDelegate;
        
        private BeginOperationDelegate onBeginCloseDelegate;
        
        private EndOperationDelegate onEndCloseDelegate;
        
        private System.Threading.SendOrPostCallback onCloseCompletedDelegate;
        
        public AccountServiceSoapClient() {
        }
        
        // WCF on .NET has no ClientBase(string endpointConfigurationName, ...) and reads no
        // ServiceReferences.ClientConfig (none ships with the program, whose callers all pass a
        // Binding and an EndpointAddress); these stay for the Silverlight build only.
#if SILVERLIGHT
        public AccountServiceSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public AccountServiceSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public AccountServiceSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
#endif
        
        public AccountServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public System.Net.CookieContainer CookieContainer {
            get {
                System.ServiceModel.Channels.IHttpCookieContainerManager httpCookieContainerManager = this.InnerChannel.GetProperty<System.ServiceModel.Channels.IHttpCookieContainerManager>();
                if ((httpCookieContainerManager != null)) {
                    return httpCookieContainerManager.CookieContainer;
                }
                else {
                    return null;
                }
            }
            set {
                System.ServiceModel.Channels.IHttpCookieContainerManager httpCookieContainerManager = this.InnerChannel.GetProperty<System.ServiceModel.Channels.IHttpCookieContainerManager>();
                if ((httpCookieContainerManager != null)) {
                    httpCookieContainerManager.CookieContainer = value;
                }
                else {
                    throw new System.InvalidOperationException("Unable to set the CookieContainer. Please make sure the binding contains an HttpC" +
                            "ookieContainerBindingElement.");
                }
            }
        }
        
        public event System.EventHandler<LoginCheckCompletedEventArgs> LoginCheckCompleted;
        
        public event System.EventHandler<CheckLoginCompletedEventArgs> CheckLoginCompleted;
        
        public event System.EventHandler<MobileLoginByStringCompletedEventArgs> MobileLoginByStringCompleted;
        
        public event System.EventHandler<MobileLoginCompletedEventArgs> MobileLoginCompleted;
        
        public event System.EventHandler<GetEncryptStrCompletedEventArgs> GetEncryptStrCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> OpenCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CloseCompleted;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult AccountServiceSoap.BeginLoginCheck(LoginCheckRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLoginCheck(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginLoginCheck(string uid, string pwd, System.AsyncCallback callback, object asyncState) {
            LoginCheckRequest inValue = new LoginCheckRequest();
            inValue.Body = new LoginCheckRequestBody();
            inValue.Body.uid = uid;
            inValue.Body.pwd = pwd;
            return ((AccountServiceSoap)(this)).BeginLoginCheck(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        LoginCheckResponse AccountServiceSoap.EndLoginCheck(System.IAsyncResult result) {
            return base.Channel.EndLoginCheck(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool EndLoginCheck(System.IAsyncResult result) {
            LoginCheckResponse retVal = ((AccountServiceSoap)(this)).EndLoginCheck(result);
            return retVal.Body.LoginCheckResult;
        }
        
        private System.IAsyncResult OnBeginLoginCheck(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string uid = ((string)(inValues[0]));
            string pwd = ((string)(inValues[1]));
            return this.BeginLoginCheck(uid, pwd, callback, asyncState);
        }
        
        private object[] OnEndLoginCheck(System.IAsyncResult result) {
            bool retVal = this.EndLoginCheck(result);
            return new object[] {
                    retVal};
        }
        
        private void OnLoginCheckCompleted(object state) {
            if ((this.LoginCheckCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.LoginCheckCompleted(this, new LoginCheckCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void LoginCheckAsync(string uid, string pwd) {
            this.LoginCheckAsync(uid, pwd, null);
        }
        
        public void LoginCheckAsync(string uid, string pwd, object userState) {
            if ((this.onBeginLoginCheckDelegate == null)) {
                this.onBeginLoginCheckDelegate = new BeginOperationDelegate(this.OnBeginLoginCheck);
            }
            if ((this.onEndLoginCheckDelegate == null)) {
                this.onEndLoginCheckDelegate = new EndOperationDelegate(this.OnEndLoginCheck);
            }
            if ((this.onLoginCheckCompletedDelegate == null)) {
                this.onLoginCheckCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnLoginCheckCompleted);
            }
            base.InvokeAsync(this.onBeginLoginCheckDelegate, new object[] {
                        uid,
                        pwd}, this.onEndLoginCheckDelegate, this.onLoginCheckCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult AccountServiceSoap.BeginCheckLogin(CheckLoginRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginCheckLogin(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginCheckLogin(string uid, string pwd, System.AsyncCallback callback, object asyncState) {
            CheckLoginRequest inValue = new CheckLoginRequest();
            inValue.Body = new CheckLoginRequestBody();
            inValue.Body.uid = uid;
            inValue.Body.pwd = pwd;
            return ((AccountServiceSoap)(this)).BeginCheckLogin(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        CheckLoginResponse AccountServiceSoap.EndCheckLogin(System.IAsyncResult result) {
            return base.Channel.EndCheckLogin(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private int EndCheckLogin(System.IAsyncResult result) {
            CheckLoginResponse retVal = ((AccountServiceSoap)(this)).EndCheckLogin(result);
            return retVal.Body.CheckLoginResult;
        }
        
        private System.IAsyncResult OnBeginCheckLogin(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string uid = ((string)(inValues[0]));
            string pwd = ((string)(inValues[1]));
            return this.BeginCheckLogin(uid, pwd, callback, asyncState);
        }
        
        private object[] OnEndCheckLogin(System.IAsyncResult result) {
            int retVal = this.EndCheckLogin(result);
            return new object[] {
                    retVal};
        }
        
        private void OnCheckLoginCompleted(object state) {
            if ((this.CheckLoginCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.CheckLoginCompleted(this, new CheckLoginCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CheckLoginAsync(string uid, string pwd) {
            this.CheckLoginAsync(uid, pwd, null);
        }
        
        public void CheckLoginAsync(string uid, string pwd, object userState) {
            if ((this.onBeginCheckLoginDelegate == null)) {
                this.onBeginCheckLoginDelegate = new BeginOperationDelegate(this.OnBeginCheckLogin);
            }
            if ((this.onEndCheckLoginDelegate == null)) {
                this.onEndCheckLoginDelegate = new EndOperationDelegate(this.OnEndCheckLogin);
            }
            if ((this.onCheckLoginCompletedDelegate == null)) {
                this.onCheckLoginCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCheckLoginCompleted);
            }
            base.InvokeAsync(this.onBeginCheckLoginDelegate, new object[] {
                        uid,
                        pwd}, this.onEndCheckLoginDelegate, this.onCheckLoginCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult AccountServiceSoap.BeginMobileLoginByString(MobileLoginByStringRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginMobileLoginByString(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginMobileLoginByString(string doc, System.AsyncCallback callback, object asyncState) {
            MobileLoginByStringRequest inValue = new MobileLoginByStringRequest();
            inValue.Body = new MobileLoginByStringRequestBody();
            inValue.Body.doc = doc;
            return ((AccountServiceSoap)(this)).BeginMobileLoginByString(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MobileLoginByStringResponse AccountServiceSoap.EndMobileLoginByString(System.IAsyncResult result) {
            return base.Channel.EndMobileLoginByString(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private int EndMobileLoginByString(System.IAsyncResult result) {
            MobileLoginByStringResponse retVal = ((AccountServiceSoap)(this)).EndMobileLoginByString(result);
            return retVal.Body.MobileLoginByStringResult;
        }
        
        private System.IAsyncResult OnBeginMobileLoginByString(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string doc = ((string)(inValues[0]));
            return this.BeginMobileLoginByString(doc, callback, asyncState);
        }
        
        private object[] OnEndMobileLoginByString(System.IAsyncResult result) {
            int retVal = this.EndMobileLoginByString(result);
            return new object[] {
                    retVal};
        }
        
        private void OnMobileLoginByStringCompleted(object state) {
            if ((this.MobileLoginByStringCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.MobileLoginByStringCompleted(this, new MobileLoginByStringCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void MobileLoginByStringAsync(string doc) {
            this.MobileLoginByStringAsync(doc, null);
        }
        
        public void MobileLoginByStringAsync(string doc, object userState) {
            if ((this.onBeginMobileLoginByStringDelegate == null)) {
                this.onBeginMobileLoginByStringDelegate = new BeginOperationDelegate(this.OnBeginMobileLoginByString);
            }
            if ((this.onEndMobileLoginByStringDelegate == null)) {
                this.onEndMobileLoginByStringDelegate = new EndOperationDelegate(this.OnEndMobileLoginByString);
            }
            if ((this.onMobileLoginByStringCompletedDelegate == null)) {
                this.onMobileLoginByStringCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnMobileLoginByStringCompleted);
            }
            base.InvokeAsync(this.onBeginMobileLoginByStringDelegate, new object[] {
                        doc}, this.onEndMobileLoginByStringDelegate, this.onMobileLoginByStringCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult AccountServiceSoap.BeginMobileLogin(MobileLoginRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginMobileLogin(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginMobileLogin(System.Xml.Linq.XElement doc, System.AsyncCallback callback, object asyncState) {
            MobileLoginRequest inValue = new MobileLoginRequest();
            inValue.Body = new MobileLoginRequestBody();
            inValue.Body.doc = doc;
            return ((AccountServiceSoap)(this)).BeginMobileLogin(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        MobileLoginResponse AccountServiceSoap.EndMobileLogin(System.IAsyncResult result) {
            return base.Channel.EndMobileLogin(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private int EndMobileLogin(System.IAsyncResult result) {
            MobileLoginResponse retVal = ((AccountServiceSoap)(this)).EndMobileLogin(result);
            return retVal.Body.MobileLoginResult;
        }
        
        private System.IAsyncResult OnBeginMobileLogin(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Xml.Linq.XElement doc = ((System.Xml.Linq.XElement)(inValues[0]));
            return this.BeginMobileLogin(doc, callback, asyncState);
        }
        
        private object[] OnEndMobileLogin(System.IAsyncResult result) {
            int retVal = this.EndMobileLogin(result);
            return new object[] {
                    retVal};
        }
        
        private void OnMobileLoginCompleted(object state) {
            if ((this.MobileLoginCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.MobileLoginCompleted(this, new MobileLoginCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void MobileLoginAsync(System.Xml.Linq.XElement doc) {
            this.MobileLoginAsync(doc, null);
        }
        
        public void MobileLoginAsync(System.Xml.Linq.XElement doc, object userState) {
            if ((this.onBeginMobileLoginDelegate == null)) {
                this.onBeginMobileLoginDelegate = new BeginOperationDelegate(this.OnBeginMobileLogin);
            }
            if ((this.onEndMobileLoginDelegate == null)) {
                this.onEndMobileLoginDelegate = new EndOperationDelegate(this.OnEndMobileLogin);
            }
            if ((this.onMobileLoginCompletedDelegate == null)) {
                this.onMobileLoginCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnMobileLoginCompleted);
            }
            base.InvokeAsync(this.onBeginMobileLoginDelegate, new object[] {
                        doc}, this.onEndMobileLoginDelegate, this.onMobileLoginCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult AccountServiceSoap.BeginGetEncryptStr(GetEncryptStrRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetEncryptStr(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetEncryptStr(string input, System.AsyncCallback callback, object asyncState) {
            GetEncryptStrRequest inValue = new GetEncryptStrRequest();
            inValue.Body = new GetEncryptStrRequestBody();
            inValue.Body.input = input;
            return ((AccountServiceSoap)(this)).BeginGetEncryptStr(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        GetEncryptStrResponse AccountServiceSoap.EndGetEncryptStr(System.IAsyncResult result) {
            return base.Channel.EndGetEncryptStr(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private string EndGetEncryptStr(System.IAsyncResult result) {
            GetEncryptStrResponse retVal = ((AccountServiceSoap)(this)).EndGetEncryptStr(result);
            return retVal.Body.GetEncryptStrResult;
        }
        
        private System.IAsyncResult OnBeginGetEncryptStr(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string input = ((string)(inValues[0]));
            return this.BeginGetEncryptStr(input, callback, asyncState);
        }
        
        private object[] OnEndGetEncryptStr(System.IAsyncResult result) {
            string retVal = this.EndGetEncryptStr(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetEncryptStrCompleted(object state) {
            if ((this.GetEncryptStrCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.GetEncryptStrCompleted(this, new GetEncryptStrCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetEncryptStrAsync(string input) {
            this.GetEncryptStrAsync(input, null);
        }
        
        public void GetEncryptStrAsync(string input, object userState) {
            if ((this.onBeginGetEncryptStrDelegate == null)) {
                this.onBeginGetEncryptStrDelegate = new BeginOperationDelegate(this.OnBeginGetEncryptStr);
            }
            if ((this.onEndGetEncryptStrDelegate == null)) {
                this.onEndGetEncryptStrDelegate = new EndOperationDelegate(this.OnEndGetEncryptStr);
            }
            if ((this.onGetEncryptStrCompletedDelegate == null)) {
                this.onGetEncryptStrCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetEncryptStrCompleted);
            }
            base.InvokeAsync(this.onBeginGetEncryptStrDelegate, new object[] {
                        input}, this.onEndGetEncryptStrDelegate, this.onGetEncryptStrCompletedDelegate, userState);
        }
        
        private System.IAsyncResult OnBeginOpen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((System.ServiceModel.ICommunicationObject)(this)).BeginOpen(callback, asyncState);
        }
        
        private object[] OnEndOpen(System.IAsyncResult result) {
            ((System.ServiceModel.ICommunicationObject)(this)).EndOpen(result);
            return null;
        }
        
        private void OnOpenCompleted(object state) {
            if ((this.OpenCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.OpenCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void OpenAsync() {
            this.OpenAsync(null);
        }
        
        public void OpenAsync(object userState) {
            if ((this.onBeginOpenDelegate == null)) {
                this.onBeginOpenDelegate = new BeginOperationDelegate(this.OnBeginOpen);
            }
            if ((this.onEndOpenDelegate == null)) {
                this.onEndOpenDelegate = new EndOperationDelegate(this.OnEndOpen);
            }
            if ((this.onOpenCompletedDelegate == null)) {
                this.onOpenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnOpenCompleted);
            }
            base.InvokeAsync(this.onBeginOpenDelegate, null, this.onEndOpenDelegate, this.onOpenCompletedDelegate, userState);
        }
        
        private System.IAsyncResult OnBeginClose(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((System.ServiceModel.ICommunicationObject)(this)).BeginClose(callback, asyncState);
        }
        
        private object[] OnEndClose(System.IAsyncResult result) {
            ((System.ServiceModel.ICommunicationObject)(this)).EndClose(result);
            return null;
        }
        
        private void OnCloseCompleted(object state) {
            if ((this.CloseCompleted != null)) {
                InvokeAsyncCompletedEventArgs e = ((InvokeAsyncCompletedEventArgs)(state));
                this.CloseCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CloseAsync() {
            this.CloseAsync(null);
        }
        
        public void CloseAsync(object userState) {
            if ((this.onBeginCloseDelegate == null)) {
                this.onBeginCloseDelegate = new BeginOperationDelegate(this.OnBeginClose);
            }
            if ((this.onEndCloseDelegate == null)) {
                this.onEndCloseDelegate = new EndOperationDelegate(this.OnEndClose);
            }
            if ((this.onCloseCompletedDelegate == null)) {
                this.onCloseCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCloseCompleted);
            }
            base.InvokeAsync(this.onBeginCloseDelegate, null, this.onEndCloseDelegate, this.onCloseCompletedDelegate, userState);
        }
        
        protected override AccountServiceSoap CreateChannel() {
            return new AccountServiceSoapClientChannel(this);
        }
        
        private class AccountServiceSoapClientChannel : ChannelBase<AccountServiceSoap>, AccountServiceSoap {
            
            public AccountServiceSoapClientChannel(System.ServiceModel.ClientBase<AccountServiceSoap> client) : 
                    base(client) {
            }
            
            public System.IAsyncResult BeginLoginCheck(LoginCheckRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("LoginCheck", _args, callback, asyncState);
                return _result;
            }
            
            public LoginCheckResponse EndLoginCheck(System.IAsyncResult result) {
                object[] _args = new object[0];
                LoginCheckResponse _result = ((LoginCheckResponse)(base.EndInvoke("LoginCheck", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginCheckLogin(CheckLoginRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("CheckLogin", _args, callback, asyncState);
                return _result;
            }
            
            public CheckLoginResponse EndCheckLogin(System.IAsyncResult result) {
                object[] _args = new object[0];
                CheckLoginResponse _result = ((CheckLoginResponse)(base.EndInvoke("CheckLogin", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginMobileLoginByString(MobileLoginByStringRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("MobileLoginByString", _args, callback, asyncState);
                return _result;
            }
            
            public MobileLoginByStringResponse EndMobileLoginByString(System.IAsyncResult result) {
                object[] _args = new object[0];
                MobileLoginByStringResponse _result = ((MobileLoginByStringResponse)(base.EndInvoke("MobileLoginByString", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginMobileLogin(MobileLoginRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("MobileLogin", _args, callback, asyncState);
                return _result;
            }
            
            public MobileLoginResponse EndMobileLogin(System.IAsyncResult result) {
                object[] _args = new object[0];
                MobileLoginResponse _result = ((MobileLoginResponse)(base.EndInvoke("MobileLogin", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetEncryptStr(GetEncryptStrRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetEncryptStr", _args, callback, asyncState);
                return _result;
            }
            
            public GetEncryptStrResponse EndGetEncryptStr(System.IAsyncResult result) {
                object[] _args = new object[0];
                GetEncryptStrResponse _result = ((GetEncryptStrResponse)(base.EndInvoke("GetEncryptStr", _args, result)));
                return _result;
            }
        }
    }
}
