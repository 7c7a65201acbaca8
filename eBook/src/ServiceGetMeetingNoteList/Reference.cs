namespace eBook.ServiceGetMeetingNoteList {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class HelloWorldRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="HelloWorld", Namespace="http://tempuri.org/", Order=0)]
        public eBook.ServiceGetMeetingNoteList.HelloWorldRequestBody Body;
        
        public HelloWorldRequest() {
        }
        
        public HelloWorldRequest(eBook.ServiceGetMeetingNoteList.HelloWorldRequestBody Body) {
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
        public eBook.ServiceGetMeetingNoteList.HelloWorldResponseBody Body;
        
        public HelloWorldResponse() {
        }
        
        public HelloWorldResponse(eBook.ServiceGetMeetingNoteList.HelloWorldResponseBody Body) {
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
    public class GetEbookNotesRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetEbookNotes", Namespace="http://tempuri.org/", Order=0)]
        public eBook.ServiceGetMeetingNoteList.GetEbookNotesRequestBody Body;
        
        public GetEbookNotesRequest() {
        }
        
        public GetEbookNotesRequest(eBook.ServiceGetMeetingNoteList.GetEbookNotesRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public class GetEbookNotesRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public System.Xml.Linq.XElement doc;
        
        public GetEbookNotesRequestBody() {
        }
        
        public GetEbookNotesRequestBody(System.Xml.Linq.XElement doc) {
            this.doc = doc;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetEbookNotesResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetEbookNotesResponse", Namespace="http://tempuri.org/", Order=0)]
        public eBook.ServiceGetMeetingNoteList.GetEbookNotesResponseBody Body;
        
        public GetEbookNotesResponse() {
        }
        
        public GetEbookNotesResponse(eBook.ServiceGetMeetingNoteList.GetEbookNotesResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public class GetEbookNotesResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public System.Xml.Linq.XElement GetEbookNotesResult;
        
        public GetEbookNotesResponseBody() {
        }
        
        public GetEbookNotesResponseBody(System.Xml.Linq.XElement GetEbookNotesResult) {
            this.GetEbookNotesResult = GetEbookNotesResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetEbookNotesByStringRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetEbookNotesByString", Namespace="http://tempuri.org/", Order=0)]
        public eBook.ServiceGetMeetingNoteList.GetEbookNotesByStringRequestBody Body;
        
        public GetEbookNotesByStringRequest() {
        }
        
        public GetEbookNotesByStringRequest(eBook.ServiceGetMeetingNoteList.GetEbookNotesByStringRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public class GetEbookNotesByStringRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string doc;
        
        public GetEbookNotesByStringRequestBody() {
        }
        
        public GetEbookNotesByStringRequestBody(string doc) {
            this.doc = doc;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class GetEbookNotesByStringResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="GetEbookNotesByStringResponse", Namespace="http://tempuri.org/", Order=0)]
        public eBook.ServiceGetMeetingNoteList.GetEbookNotesByStringResponseBody Body;
        
        public GetEbookNotesByStringResponse() {
        }
        
        public GetEbookNotesByStringResponse(eBook.ServiceGetMeetingNoteList.GetEbookNotesByStringResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public class GetEbookNotesByStringResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string GetEbookNotesByStringResult;
        
        public GetEbookNotesByStringResponseBody() {
        }
        
        public GetEbookNotesByStringResponseBody(string GetEbookNotesByStringResult) {
            this.GetEbookNotesByStringResult = GetEbookNotesByStringResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class GetEbookNotesCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public GetEbookNotesCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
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
    public class eBookNoteServiceSoapClient : System.ServiceModel.ClientBase<eBook.ServiceGetMeetingNoteList.eBookNoteServiceSoap>, eBook.ServiceGetMeetingNoteList.eBookNoteServiceSoap {
        
        private System.ServiceModel.ClientBase<eBook.ServiceGetMeetingNoteList.eBookNoteServiceSoap>.BeginOperationDelegate onBeginGetEbookNotesDelegate;
        
        private System.ServiceModel.ClientBase<eBook.ServiceGetMeetingNoteList.eBookNoteServiceSoap>.EndOperationDelegate onEndGetEbookNotesDelegate;
        
        private System.Threading.SendOrPostCallback onGetEbookNotesCompletedDelegate;
        
        public eBookNoteServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public event System.EventHandler<GetEbookNotesCompletedEventArgs> GetEbookNotesCompleted;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult eBook.ServiceGetMeetingNoteList.eBookNoteServiceSoap.BeginHelloWorld(eBook.ServiceGetMeetingNoteList.HelloWorldRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginHelloWorld(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eBook.ServiceGetMeetingNoteList.HelloWorldResponse eBook.ServiceGetMeetingNoteList.eBookNoteServiceSoap.EndHelloWorld(System.IAsyncResult result) {
            return base.Channel.EndHelloWorld(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult eBook.ServiceGetMeetingNoteList.eBookNoteServiceSoap.BeginGetEbookNotes(eBook.ServiceGetMeetingNoteList.GetEbookNotesRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetEbookNotes(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eBook.ServiceGetMeetingNoteList.GetEbookNotesResponse eBook.ServiceGetMeetingNoteList.eBookNoteServiceSoap.EndGetEbookNotes(System.IAsyncResult result) {
            return base.Channel.EndGetEbookNotes(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginGetEbookNotes(System.Xml.Linq.XElement doc, System.AsyncCallback callback, object asyncState) {
            eBook.ServiceGetMeetingNoteList.GetEbookNotesRequest inValue = new eBook.ServiceGetMeetingNoteList.GetEbookNotesRequest();
            inValue.Body = new eBook.ServiceGetMeetingNoteList.GetEbookNotesRequestBody();
            inValue.Body.doc = doc;
            return ((eBook.ServiceGetMeetingNoteList.eBookNoteServiceSoap)(this)).BeginGetEbookNotes(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.Xml.Linq.XElement EndGetEbookNotes(System.IAsyncResult result) {
            eBook.ServiceGetMeetingNoteList.GetEbookNotesResponse retVal = ((eBook.ServiceGetMeetingNoteList.eBookNoteServiceSoap)(this)).EndGetEbookNotes(result);
            return retVal.Body.GetEbookNotesResult;
        }
        
        private System.IAsyncResult OnBeginGetEbookNotes(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Xml.Linq.XElement doc = ((System.Xml.Linq.XElement)(inValues[0]));
            return this.BeginGetEbookNotes(doc, callback, asyncState);
        }
        
        private object[] OnEndGetEbookNotes(System.IAsyncResult result) {
            System.Xml.Linq.XElement retVal = this.EndGetEbookNotes(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetEbookNotesCompleted(object state) {
            if ((this.GetEbookNotesCompleted != null)) {
                System.ServiceModel.ClientBase<eBook.ServiceGetMeetingNoteList.eBookNoteServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<eBook.ServiceGetMeetingNoteList.eBookNoteServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetEbookNotesCompleted(this, new GetEbookNotesCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void GetEbookNotesAsync(System.Xml.Linq.XElement doc) {
            this.GetEbookNotesAsync(doc, null);
        }
        
        public void GetEbookNotesAsync(System.Xml.Linq.XElement doc, object userState) {
            if ((this.onBeginGetEbookNotesDelegate == null)) {
                this.onBeginGetEbookNotesDelegate = new System.ServiceModel.ClientBase<eBook.ServiceGetMeetingNoteList.eBookNoteServiceSoap>.BeginOperationDelegate(this.OnBeginGetEbookNotes);
            }
            if ((this.onEndGetEbookNotesDelegate == null)) {
                this.onEndGetEbookNotesDelegate = new System.ServiceModel.ClientBase<eBook.ServiceGetMeetingNoteList.eBookNoteServiceSoap>.EndOperationDelegate(this.OnEndGetEbookNotes);
            }
            if ((this.onGetEbookNotesCompletedDelegate == null)) {
                this.onGetEbookNotesCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetEbookNotesCompleted);
            }
            base.InvokeAsync(this.onBeginGetEbookNotesDelegate, new object[] {
                        doc}, this.onEndGetEbookNotesDelegate, this.onGetEbookNotesCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult eBook.ServiceGetMeetingNoteList.eBookNoteServiceSoap.BeginGetEbookNotesByString(eBook.ServiceGetMeetingNoteList.GetEbookNotesByStringRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginGetEbookNotesByString(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eBook.ServiceGetMeetingNoteList.GetEbookNotesByStringResponse eBook.ServiceGetMeetingNoteList.eBookNoteServiceSoap.EndGetEbookNotesByString(System.IAsyncResult result) {
            return base.Channel.EndGetEbookNotesByString(result);
        }
        
        protected override eBook.ServiceGetMeetingNoteList.eBookNoteServiceSoap CreateChannel() {
            return new eBookNoteServiceSoapClientChannel(this);
        }
        
        private class eBookNoteServiceSoapClientChannel : System.ServiceModel.ClientBase<eBook.ServiceGetMeetingNoteList.eBookNoteServiceSoap>.ChannelBase<eBook.ServiceGetMeetingNoteList.eBookNoteServiceSoap>, eBook.ServiceGetMeetingNoteList.eBookNoteServiceSoap {
            
            public eBookNoteServiceSoapClientChannel(System.ServiceModel.ClientBase<eBook.ServiceGetMeetingNoteList.eBookNoteServiceSoap> client) : 
                    base(client) {
            }
            
            public System.IAsyncResult BeginHelloWorld(eBook.ServiceGetMeetingNoteList.HelloWorldRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("HelloWorld", _args, callback, asyncState);
                return _result;
            }
            
            public eBook.ServiceGetMeetingNoteList.HelloWorldResponse EndHelloWorld(System.IAsyncResult result) {
                object[] _args = new object[0];
                eBook.ServiceGetMeetingNoteList.HelloWorldResponse _result = ((eBook.ServiceGetMeetingNoteList.HelloWorldResponse)(base.EndInvoke("HelloWorld", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetEbookNotes(eBook.ServiceGetMeetingNoteList.GetEbookNotesRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetEbookNotes", _args, callback, asyncState);
                return _result;
            }
            
            public eBook.ServiceGetMeetingNoteList.GetEbookNotesResponse EndGetEbookNotes(System.IAsyncResult result) {
                object[] _args = new object[0];
                eBook.ServiceGetMeetingNoteList.GetEbookNotesResponse _result = ((eBook.ServiceGetMeetingNoteList.GetEbookNotesResponse)(base.EndInvoke("GetEbookNotes", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetEbookNotesByString(eBook.ServiceGetMeetingNoteList.GetEbookNotesByStringRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("GetEbookNotesByString", _args, callback, asyncState);
                return _result;
            }
            
            public eBook.ServiceGetMeetingNoteList.GetEbookNotesByStringResponse EndGetEbookNotesByString(System.IAsyncResult result) {
                object[] _args = new object[0];
                eBook.ServiceGetMeetingNoteList.GetEbookNotesByStringResponse _result = ((eBook.ServiceGetMeetingNoteList.GetEbookNotesByStringResponse)(base.EndInvoke("GetEbookNotesByString", _args, result)));
                return _result;
            }
        }
    }
}
