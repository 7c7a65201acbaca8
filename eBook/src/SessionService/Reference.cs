namespace eBook.SessionService {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class HelloWorldRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="HelloWorld", Namespace="http://tempuri.org/", Order=0)]
        public eBook.SessionService.HelloWorldRequestBody Body;
        
        public HelloWorldRequest() {
        }
        
        public HelloWorldRequest(eBook.SessionService.HelloWorldRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class HelloWorldResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="HelloWorldResponse", Namespace="http://tempuri.org/", Order=0)]
        public eBook.SessionService.HelloWorldResponseBody Body;
        
        public HelloWorldResponse() {
        }
        
        public HelloWorldResponse(eBook.SessionService.HelloWorldResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetPwdRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetPwd", Namespace="http://tempuri.org/", Order=0)]
        public eBook.SessionService.GetPwdRequestBody Body;
        
        public GetPwdRequest() {
        }
        
        public GetPwdRequest(eBook.SessionService.GetPwdRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetPwdResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetPwdResponse", Namespace="http://tempuri.org/", Order=0)]
        public eBook.SessionService.GetPwdResponseBody Body;
        
        public GetPwdResponse() {
        }
        
        public GetPwdResponse(eBook.SessionService.GetPwdResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class GetPwdCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public GetPwdCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public string Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((string)(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class SessionServiceSoapClient : System.ServiceModel.ClientBase<eBook.SessionService.SessionServiceSoap>, eBook.SessionService.SessionServiceSoap {
        
        private System.ServiceModel.ClientBase<eBook.SessionService.SessionServiceSoap>.BeginOperationDelegate onBeginGetPwdDelegate;
        
        private System.ServiceModel.ClientBase<eBook.SessionService.SessionServiceSoap>.EndOperationDelegate onEndGetPwdDelegate;
        
        private System.Threading.SendOrPostCallback onGetPwdCompletedDelegate;
        
        public SessionServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public event System.EventHandler<GetPwdCompletedEventArgs> GetPwdCompleted;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult eBook.SessionService.SessionServiceSoap.BeginHelloWorld(eBook.SessionService.HelloWorldRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginHelloWorld(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eBook.SessionService.HelloWorldResponse eBook.SessionService.SessionServiceSoap.EndHelloWorld(System.IAsyncResult result) {
            return base.Channel.EndHelloWorld(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult eBook.SessionService.SessionServiceSoap.BeginGetPwd(eBook.SessionService.GetPwdRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetPwd(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eBook.SessionService.GetPwdResponse eBook.SessionService.SessionServiceSoap.EndGetPwd(System.IAsyncResult result) {
            return base.Channel.EndGetPwd(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetPwd(System.AsyncCallback callback, object asyncState) {
            eBook.SessionService.GetPwdRequest inValue = new eBook.SessionService.GetPwdRequest();
            inValue.Body = new eBook.SessionService.GetPwdRequestBody();
            return ((eBook.SessionService.SessionServiceSoap)(this)).BeginGetPwd(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private string EndGetPwd(System.IAsyncResult result) {
            eBook.SessionService.GetPwdResponse retVal = ((eBook.SessionService.SessionServiceSoap)(this)).EndGetPwd(result);
            return retVal.Body.GetPwdResult;
        }
        
        private System.IAsyncResult OnBeginGetPwd(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginGetPwd(callback, asyncState);
        }
        
        private object[] OnEndGetPwd(System.IAsyncResult result) {
            string retVal = this.EndGetPwd(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetPwdCompleted(object state) {
            if ((this.GetPwdCompleted != null)) {
                System.ServiceModel.ClientBase<eBook.SessionService.SessionServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<eBook.SessionService.SessionServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetPwdCompleted(this, new GetPwdCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetPwdAsync() {
            this.GetPwdAsync(null);
        }
        
        public void GetPwdAsync(object userState) {
            if ((this.onBeginGetPwdDelegate == null)) {
                this.onBeginGetPwdDelegate = new System.ServiceModel.ClientBase<eBook.SessionService.SessionServiceSoap>.BeginOperationDelegate(this.OnBeginGetPwd);
            }
            if ((this.onEndGetPwdDelegate == null)) {
                this.onEndGetPwdDelegate = new System.ServiceModel.ClientBase<eBook.SessionService.SessionServiceSoap>.EndOperationDelegate(this.OnEndGetPwd);
            }
            if ((this.onGetPwdCompletedDelegate == null)) {
                this.onGetPwdCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetPwdCompleted);
            }
            base.InvokeAsync(this.onBeginGetPwdDelegate, null, this.onEndGetPwdDelegate, this.onGetPwdCompletedDelegate, userState);
        }
        
        protected override eBook.SessionService.SessionServiceSoap CreateChannel() {
            return new SessionServiceSoapClientChannel(this);
        }
        
        private class SessionServiceSoapClientChannel : System.ServiceModel.ClientBase<eBook.SessionService.SessionServiceSoap>.ChannelBase<eBook.SessionService.SessionServiceSoap>, eBook.SessionService.SessionServiceSoap {
            
            public SessionServiceSoapClientChannel(System.ServiceModel.ClientBase<eBook.SessionService.SessionServiceSoap> client) : 
                    base(client) {
            }
            
            public System.IAsyncResult BeginHelloWorld(eBook.SessionService.HelloWorldRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("HelloWorld", _args, callback, asyncState);
                return _result;
            }
            
            public eBook.SessionService.HelloWorldResponse EndHelloWorld(System.IAsyncResult result) {
                object[] _args = new object[0];
                eBook.SessionService.HelloWorldResponse _result = ((eBook.SessionService.HelloWorldResponse)(base.EndInvoke("HelloWorld", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetPwd(eBook.SessionService.GetPwdRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetPwd", _args, callback, asyncState);
                return _result;
            }
            
            public eBook.SessionService.GetPwdResponse EndGetPwd(System.IAsyncResult result) {
                object[] _args = new object[0];
                eBook.SessionService.GetPwdResponse _result = ((eBook.SessionService.GetPwdResponse)(base.EndInvoke("GetPwd", _args, result)));
                return _result;
            }
        }
    }
}
