namespace eBook.ServiceGetNotes {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class HelloWorldRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="HelloWorld", Namespace="http://tempuri.org/", Order=0)]
        public eBook.ServiceGetNotes.HelloWorldRequestBody Body;
        
        public HelloWorldRequest() {
        }
        
        public HelloWorldRequest(eBook.ServiceGetNotes.HelloWorldRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class HelloWorldRequestBody {
        
        public HelloWorldRequestBody() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class HelloWorldResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="HelloWorldResponse", Namespace="http://tempuri.org/", Order=0)]
        public eBook.ServiceGetNotes.HelloWorldResponseBody Body;
        
        public HelloWorldResponse() {
        }
        
        public HelloWorldResponse(eBook.ServiceGetNotes.HelloWorldResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public class HelloWorldResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string HelloWorldResult;
        
        public HelloWorldResponseBody() {
        }
        
        public HelloWorldResponseBody(string HelloWorldResult) {
            this.HelloWorldResult = HelloWorldResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetNoteListRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetNoteList", Namespace="http://tempuri.org/", Order=0)]
        public eBook.ServiceGetNotes.GetNoteListRequestBody Body;
        
        public GetNoteListRequest() {
        }
        
        public GetNoteListRequest(eBook.ServiceGetNotes.GetNoteListRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public class GetNoteListRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public System.Xml.Linq.XElement doc;
        
        public GetNoteListRequestBody() {
        }
        
        public GetNoteListRequestBody(System.Xml.Linq.XElement doc) {
            this.doc = doc;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetNoteListResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetNoteListResponse", Namespace="http://tempuri.org/", Order=0)]
        public eBook.ServiceGetNotes.GetNoteListResponseBody Body;
        
        public GetNoteListResponse() {
        }
        
        public GetNoteListResponse(eBook.ServiceGetNotes.GetNoteListResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public class GetNoteListResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public System.Xml.Linq.XElement GetNoteListResult;
        
        public GetNoteListResponseBody() {
        }
        
        public GetNoteListResponseBody(System.Xml.Linq.XElement GetNoteListResult) {
            this.GetNoteListResult = GetNoteListResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetNoteListByStringRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetNoteListByString", Namespace="http://tempuri.org/", Order=0)]
        public eBook.ServiceGetNotes.GetNoteListByStringRequestBody Body;
        
        public GetNoteListByStringRequest() {
        }
        
        public GetNoteListByStringRequest(eBook.ServiceGetNotes.GetNoteListByStringRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public class GetNoteListByStringRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string doc;
        
        public GetNoteListByStringRequestBody() {
        }
        
        public GetNoteListByStringRequestBody(string doc) {
            this.doc = doc;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetNoteListByStringResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetNoteListByStringResponse", Namespace="http://tempuri.org/", Order=0)]
        public eBook.ServiceGetNotes.GetNoteListByStringResponseBody Body;
        
        public GetNoteListByStringResponse() {
        }
        
        public GetNoteListByStringResponse(eBook.ServiceGetNotes.GetNoteListByStringResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public class GetNoteListByStringResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string GetNoteListByStringResult;
        
        public GetNoteListByStringResponseBody() {
        }
        
        public GetNoteListByStringResponseBody(string GetNoteListByStringResult) {
            this.GetNoteListByStringResult = GetNoteListByStringResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class GetNoteListCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public GetNoteListCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public System.Xml.Linq.XElement Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((System.Xml.Linq.XElement)(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class eBookNoteServiceSoapClient : System.ServiceModel.ClientBase<eBook.ServiceGetNotes.eBookNoteServiceSoap>, eBook.ServiceGetNotes.eBookNoteServiceSoap {
        
        private System.ServiceModel.ClientBase<eBook.ServiceGetNotes.eBookNoteServiceSoap>.BeginOperationDelegate onBeginGetNoteListDelegate;
        
        private System.ServiceModel.ClientBase<eBook.ServiceGetNotes.eBookNoteServiceSoap>.EndOperationDelegate onEndGetNoteListDelegate;
        
        private System.Threading.SendOrPostCallback onGetNoteListCompletedDelegate;
        
        public eBookNoteServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public event System.EventHandler<GetNoteListCompletedEventArgs> GetNoteListCompleted;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult eBook.ServiceGetNotes.eBookNoteServiceSoap.BeginHelloWorld(eBook.ServiceGetNotes.HelloWorldRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginHelloWorld(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eBook.ServiceGetNotes.HelloWorldResponse eBook.ServiceGetNotes.eBookNoteServiceSoap.EndHelloWorld(System.IAsyncResult result) {
            return base.Channel.EndHelloWorld(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult eBook.ServiceGetNotes.eBookNoteServiceSoap.BeginGetNoteList(eBook.ServiceGetNotes.GetNoteListRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetNoteList(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eBook.ServiceGetNotes.GetNoteListResponse eBook.ServiceGetNotes.eBookNoteServiceSoap.EndGetNoteList(System.IAsyncResult result) {
            return base.Channel.EndGetNoteList(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetNoteList(System.Xml.Linq.XElement doc, System.AsyncCallback callback, object asyncState) {
            eBook.ServiceGetNotes.GetNoteListRequest inValue = new eBook.ServiceGetNotes.GetNoteListRequest();
            inValue.Body = new eBook.ServiceGetNotes.GetNoteListRequestBody();
            inValue.Body.doc = doc;
            return ((eBook.ServiceGetNotes.eBookNoteServiceSoap)(this)).BeginGetNoteList(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.Xml.Linq.XElement EndGetNoteList(System.IAsyncResult result) {
            eBook.ServiceGetNotes.GetNoteListResponse retVal = ((eBook.ServiceGetNotes.eBookNoteServiceSoap)(this)).EndGetNoteList(result);
            return retVal.Body.GetNoteListResult;
        }
        
        private System.IAsyncResult OnBeginGetNoteList(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Xml.Linq.XElement doc = ((System.Xml.Linq.XElement)(inValues[0]));
            return this.BeginGetNoteList(doc, callback, asyncState);
        }
        
        private object[] OnEndGetNoteList(System.IAsyncResult result) {
            System.Xml.Linq.XElement retVal = this.EndGetNoteList(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetNoteListCompleted(object state) {
            if ((this.GetNoteListCompleted != null)) {
                System.ServiceModel.ClientBase<eBook.ServiceGetNotes.eBookNoteServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<eBook.ServiceGetNotes.eBookNoteServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetNoteListCompleted(this, new GetNoteListCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetNoteListAsync(System.Xml.Linq.XElement doc) {
            this.GetNoteListAsync(doc, null);
        }
        
        public void GetNoteListAsync(System.Xml.Linq.XElement doc, object userState) {
            if ((this.onBeginGetNoteListDelegate == null)) {
                this.onBeginGetNoteListDelegate = new System.ServiceModel.ClientBase<eBook.ServiceGetNotes.eBookNoteServiceSoap>.BeginOperationDelegate(this.OnBeginGetNoteList);
            }
            if ((this.onEndGetNoteListDelegate == null)) {
                this.onEndGetNoteListDelegate = new System.ServiceModel.ClientBase<eBook.ServiceGetNotes.eBookNoteServiceSoap>.EndOperationDelegate(this.OnEndGetNoteList);
            }
            if ((this.onGetNoteListCompletedDelegate == null)) {
                this.onGetNoteListCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetNoteListCompleted);
            }
            base.InvokeAsync(this.onBeginGetNoteListDelegate, new object[] {
                        doc}, this.onEndGetNoteListDelegate, this.onGetNoteListCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult eBook.ServiceGetNotes.eBookNoteServiceSoap.BeginGetNoteListByString(eBook.ServiceGetNotes.GetNoteListByStringRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetNoteListByString(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eBook.ServiceGetNotes.GetNoteListByStringResponse eBook.ServiceGetNotes.eBookNoteServiceSoap.EndGetNoteListByString(System.IAsyncResult result) {
            return base.Channel.EndGetNoteListByString(result);
        }
        
        protected override eBook.ServiceGetNotes.eBookNoteServiceSoap CreateChannel() {
            return new eBookNoteServiceSoapClientChannel(this);
        }
        
        private class eBookNoteServiceSoapClientChannel : System.ServiceModel.ClientBase<eBook.ServiceGetNotes.eBookNoteServiceSoap>.ChannelBase<eBook.ServiceGetNotes.eBookNoteServiceSoap>, eBook.ServiceGetNotes.eBookNoteServiceSoap {
            
            public eBookNoteServiceSoapClientChannel(System.ServiceModel.ClientBase<eBook.ServiceGetNotes.eBookNoteServiceSoap> client) : 
                    base(client) {
            }
            
            public System.IAsyncResult BeginHelloWorld(eBook.ServiceGetNotes.HelloWorldRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("HelloWorld", _args, callback, asyncState);
                return _result;
            }
            
            public eBook.ServiceGetNotes.HelloWorldResponse EndHelloWorld(System.IAsyncResult result) {
                object[] _args = new object[0];
                eBook.ServiceGetNotes.HelloWorldResponse _result = ((eBook.ServiceGetNotes.HelloWorldResponse)(base.EndInvoke("HelloWorld", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetNoteList(eBook.ServiceGetNotes.GetNoteListRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetNoteList", _args, callback, asyncState);
                return _result;
            }
            
            public eBook.ServiceGetNotes.GetNoteListResponse EndGetNoteList(System.IAsyncResult result) {
                object[] _args = new object[0];
                eBook.ServiceGetNotes.GetNoteListResponse _result = ((eBook.ServiceGetNotes.GetNoteListResponse)(base.EndInvoke("GetNoteList", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetNoteListByString(eBook.ServiceGetNotes.GetNoteListByStringRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetNoteListByString", _args, callback, asyncState);
                return _result;
            }
            
            public eBook.ServiceGetNotes.GetNoteListByStringResponse EndGetNoteListByString(System.IAsyncResult result) {
                object[] _args = new object[0];
                eBook.ServiceGetNotes.GetNoteListByStringResponse _result = ((eBook.ServiceGetNotes.GetNoteListByStringResponse)(base.EndInvoke("GetNoteListByString", _args, result)));
                return _result;
            }
        }
    }
}
