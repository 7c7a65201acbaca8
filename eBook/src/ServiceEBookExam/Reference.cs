namespace eBook.ServiceEBookExam {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class HelloWorldRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="HelloWorld", Namespace="http://tempuri.org/", Order=0)]
        public eBook.ServiceEBookExam.HelloWorldRequestBody Body;
        
        public HelloWorldRequest() {
        }
        
        public HelloWorldRequest(eBook.ServiceEBookExam.HelloWorldRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class HelloWorldResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="HelloWorldResponse", Namespace="http://tempuri.org/", Order=0)]
        public eBook.ServiceEBookExam.HelloWorldResponseBody Body;
        
        public HelloWorldResponse() {
        }
        
        public HelloWorldResponse(eBook.ServiceEBookExam.HelloWorldResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class insertMobileEbookExamByStringRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="insertMobileEbookExamByString", Namespace="http://tempuri.org/", Order=0)]
        public eBook.ServiceEBookExam.insertMobileEbookExamByStringRequestBody Body;
        
        public insertMobileEbookExamByStringRequest() {
        }
        
        public insertMobileEbookExamByStringRequest(eBook.ServiceEBookExam.insertMobileEbookExamByStringRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public class insertMobileEbookExamByStringRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string doc;
        
        public insertMobileEbookExamByStringRequestBody() {
        }
        
        public insertMobileEbookExamByStringRequestBody(string doc) {
            this.doc = doc;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class insertMobileEbookExamByStringResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="insertMobileEbookExamByStringResponse", Namespace="http://tempuri.org/", Order=0)]
        public eBook.ServiceEBookExam.insertMobileEbookExamByStringResponseBody Body;
        
        public insertMobileEbookExamByStringResponse() {
        }
        
        public insertMobileEbookExamByStringResponse(eBook.ServiceEBookExam.insertMobileEbookExamByStringResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public class insertMobileEbookExamByStringResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public bool insertMobileEbookExamByStringResult;
        
        public insertMobileEbookExamByStringResponseBody() {
        }
        
        public insertMobileEbookExamByStringResponseBody(bool insertMobileEbookExamByStringResult) {
            this.insertMobileEbookExamByStringResult = insertMobileEbookExamByStringResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class InsertMobileEbookExamRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="InsertMobileEbookExam", Namespace="http://tempuri.org/", Order=0)]
        public eBook.ServiceEBookExam.InsertMobileEbookExamRequestBody Body;
        
        public InsertMobileEbookExamRequest() {
        }
        
        public InsertMobileEbookExamRequest(eBook.ServiceEBookExam.InsertMobileEbookExamRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public class InsertMobileEbookExamRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public System.Xml.Linq.XElement doc;
        
        public InsertMobileEbookExamRequestBody() {
        }
        
        public InsertMobileEbookExamRequestBody(System.Xml.Linq.XElement doc) {
            this.doc = doc;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class InsertMobileEbookExamResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="InsertMobileEbookExamResponse", Namespace="http://tempuri.org/", Order=0)]
        public eBook.ServiceEBookExam.InsertMobileEbookExamResponseBody Body;
        
        public InsertMobileEbookExamResponse() {
        }
        
        public InsertMobileEbookExamResponse(eBook.ServiceEBookExam.InsertMobileEbookExamResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public class InsertMobileEbookExamResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public bool InsertMobileEbookExamResult;
        
        public InsertMobileEbookExamResponseBody() {
        }
        
        public InsertMobileEbookExamResponseBody(bool InsertMobileEbookExamResult) {
            this.InsertMobileEbookExamResult = InsertMobileEbookExamResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class InsertEbookExamRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="InsertEbookExam", Namespace="http://tempuri.org/", Order=0)]
        public eBook.ServiceEBookExam.InsertEbookExamRequestBody Body;
        
        public InsertEbookExamRequest() {
        }
        
        public InsertEbookExamRequest(eBook.ServiceEBookExam.InsertEbookExamRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public class InsertEbookExamRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public System.Xml.Linq.XElement doc;
        
        public InsertEbookExamRequestBody() {
        }
        
        public InsertEbookExamRequestBody(System.Xml.Linq.XElement doc) {
            this.doc = doc;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class InsertEbookExamResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="InsertEbookExamResponse", Namespace="http://tempuri.org/", Order=0)]
        public eBook.ServiceEBookExam.InsertEbookExamResponseBody Body;
        
        public InsertEbookExamResponse() {
        }
        
        public InsertEbookExamResponse(eBook.ServiceEBookExam.InsertEbookExamResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public class InsertEbookExamResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public bool InsertEbookExamResult;
        
        public InsertEbookExamResponseBody() {
        }
        
        public InsertEbookExamResponseBody(bool InsertEbookExamResult) {
            this.InsertEbookExamResult = InsertEbookExamResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class InsertEbookExamCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public InsertEbookExamCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
                base(exception, cancelled, userState) {
            this.results = results;
        }
        
        public bool Result {
            get {
                this.RaiseExceptionIfNecessary();
                return ((bool)(this.results[0]));
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class EbookExamServiceSoapClient : System.ServiceModel.ClientBase<eBook.ServiceEBookExam.EbookExamServiceSoap>, eBook.ServiceEBookExam.EbookExamServiceSoap {
        
        private System.ServiceModel.ClientBase<eBook.ServiceEBookExam.EbookExamServiceSoap>.BeginOperationDelegate onBeginInsertEbookExamDelegate;
        
        private System.ServiceModel.ClientBase<eBook.ServiceEBookExam.EbookExamServiceSoap>.EndOperationDelegate onEndInsertEbookExamDelegate;
        
        private System.Threading.SendOrPostCallback onInsertEbookExamCompletedDelegate;
        
        public EbookExamServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public event System.EventHandler<InsertEbookExamCompletedEventArgs> InsertEbookExamCompleted;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult eBook.ServiceEBookExam.EbookExamServiceSoap.BeginHelloWorld(eBook.ServiceEBookExam.HelloWorldRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginHelloWorld(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eBook.ServiceEBookExam.HelloWorldResponse eBook.ServiceEBookExam.EbookExamServiceSoap.EndHelloWorld(System.IAsyncResult result) {
            return base.Channel.EndHelloWorld(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult eBook.ServiceEBookExam.EbookExamServiceSoap.BegininsertMobileEbookExamByString(eBook.ServiceEBookExam.insertMobileEbookExamByStringRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BegininsertMobileEbookExamByString(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eBook.ServiceEBookExam.insertMobileEbookExamByStringResponse eBook.ServiceEBookExam.EbookExamServiceSoap.EndinsertMobileEbookExamByString(System.IAsyncResult result) {
            return base.Channel.EndinsertMobileEbookExamByString(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult eBook.ServiceEBookExam.EbookExamServiceSoap.BeginInsertMobileEbookExam(eBook.ServiceEBookExam.InsertMobileEbookExamRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginInsertMobileEbookExam(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eBook.ServiceEBookExam.InsertMobileEbookExamResponse eBook.ServiceEBookExam.EbookExamServiceSoap.EndInsertMobileEbookExam(System.IAsyncResult result) {
            return base.Channel.EndInsertMobileEbookExam(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult eBook.ServiceEBookExam.EbookExamServiceSoap.BeginInsertEbookExam(eBook.ServiceEBookExam.InsertEbookExamRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginInsertEbookExam(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eBook.ServiceEBookExam.InsertEbookExamResponse eBook.ServiceEBookExam.EbookExamServiceSoap.EndInsertEbookExam(System.IAsyncResult result) {
            return base.Channel.EndInsertEbookExam(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginInsertEbookExam(System.Xml.Linq.XElement doc, System.AsyncCallback callback, object asyncState) {
            eBook.ServiceEBookExam.InsertEbookExamRequest inValue = new eBook.ServiceEBookExam.InsertEbookExamRequest();
            inValue.Body = new eBook.ServiceEBookExam.InsertEbookExamRequestBody();
            inValue.Body.doc = doc;
            return ((eBook.ServiceEBookExam.EbookExamServiceSoap)(this)).BeginInsertEbookExam(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool EndInsertEbookExam(System.IAsyncResult result) {
            eBook.ServiceEBookExam.InsertEbookExamResponse retVal = ((eBook.ServiceEBookExam.EbookExamServiceSoap)(this)).EndInsertEbookExam(result);
            return retVal.Body.InsertEbookExamResult;
        }
        
        private System.IAsyncResult OnBeginInsertEbookExam(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Xml.Linq.XElement doc = ((System.Xml.Linq.XElement)(inValues[0]));
            return this.BeginInsertEbookExam(doc, callback, asyncState);
        }
        
        private object[] OnEndInsertEbookExam(System.IAsyncResult result) {
            bool retVal = this.EndInsertEbookExam(result);
            return new object[] {
                    retVal};
        }
        
        private void OnInsertEbookExamCompleted(object state) {
            if ((this.InsertEbookExamCompleted != null)) {
                System.ServiceModel.ClientBase<eBook.ServiceEBookExam.EbookExamServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<eBook.ServiceEBookExam.EbookExamServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.InsertEbookExamCompleted(this, new InsertEbookExamCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void InsertEbookExamAsync(System.Xml.Linq.XElement doc) {
            this.InsertEbookExamAsync(doc, null);
        }
        
        public void InsertEbookExamAsync(System.Xml.Linq.XElement doc, object userState) {
            if ((this.onBeginInsertEbookExamDelegate == null)) {
                this.onBeginInsertEbookExamDelegate = new System.ServiceModel.ClientBase<eBook.ServiceEBookExam.EbookExamServiceSoap>.BeginOperationDelegate(this.OnBeginInsertEbookExam);
            }
            if ((this.onEndInsertEbookExamDelegate == null)) {
                this.onEndInsertEbookExamDelegate = new System.ServiceModel.ClientBase<eBook.ServiceEBookExam.EbookExamServiceSoap>.EndOperationDelegate(this.OnEndInsertEbookExam);
            }
            if ((this.onInsertEbookExamCompletedDelegate == null)) {
                this.onInsertEbookExamCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnInsertEbookExamCompleted);
            }
            base.InvokeAsync(this.onBeginInsertEbookExamDelegate, new object[] {
                        doc}, this.onEndInsertEbookExamDelegate, this.onInsertEbookExamCompletedDelegate, userState);
        }
        
        protected override eBook.ServiceEBookExam.EbookExamServiceSoap CreateChannel() {
            return new EbookExamServiceSoapClientChannel(this);
        }
        
        private class EbookExamServiceSoapClientChannel : System.ServiceModel.ClientBase<eBook.ServiceEBookExam.EbookExamServiceSoap>.ChannelBase<eBook.ServiceEBookExam.EbookExamServiceSoap>, eBook.ServiceEBookExam.EbookExamServiceSoap {
            
            public EbookExamServiceSoapClientChannel(System.ServiceModel.ClientBase<eBook.ServiceEBookExam.EbookExamServiceSoap> client) : 
                    base(client) {
            }
            
            public System.IAsyncResult BeginHelloWorld(eBook.ServiceEBookExam.HelloWorldRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("HelloWorld", _args, callback, asyncState);
                return _result;
            }
            
            public eBook.ServiceEBookExam.HelloWorldResponse EndHelloWorld(System.IAsyncResult result) {
                object[] _args = new object[0];
                eBook.ServiceEBookExam.HelloWorldResponse _result = ((eBook.ServiceEBookExam.HelloWorldResponse)(base.EndInvoke("HelloWorld", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BegininsertMobileEbookExamByString(eBook.ServiceEBookExam.insertMobileEbookExamByStringRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("insertMobileEbookExamByString", _args, callback, asyncState);
                return _result;
            }
            
            public eBook.ServiceEBookExam.insertMobileEbookExamByStringResponse EndinsertMobileEbookExamByString(System.IAsyncResult result) {
                object[] _args = new object[0];
                eBook.ServiceEBookExam.insertMobileEbookExamByStringResponse _result = ((eBook.ServiceEBookExam.insertMobileEbookExamByStringResponse)(base.EndInvoke("insertMobileEbookExamByString", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginInsertMobileEbookExam(eBook.ServiceEBookExam.InsertMobileEbookExamRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("InsertMobileEbookExam", _args, callback, asyncState);
                return _result;
            }
            
            public eBook.ServiceEBookExam.InsertMobileEbookExamResponse EndInsertMobileEbookExam(System.IAsyncResult result) {
                object[] _args = new object[0];
                eBook.ServiceEBookExam.InsertMobileEbookExamResponse _result = ((eBook.ServiceEBookExam.InsertMobileEbookExamResponse)(base.EndInvoke("InsertMobileEbookExam", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginInsertEbookExam(eBook.ServiceEBookExam.InsertEbookExamRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("InsertEbookExam", _args, callback, asyncState);
                return _result;
            }
            
            public eBook.ServiceEBookExam.InsertEbookExamResponse EndInsertEbookExam(System.IAsyncResult result) {
                object[] _args = new object[0];
                eBook.ServiceEBookExam.InsertEbookExamResponse _result = ((eBook.ServiceEBookExam.InsertEbookExamResponse)(base.EndInvoke("InsertEbookExam", _args, result)));
                return _result;
            }
        }
    }
}
