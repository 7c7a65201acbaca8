namespace eBook.DCExamService {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class HelloWorldRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="HelloWorld", Namespace="http://tempuri.org/", Order=0)]
        public eBook.DCExamService.HelloWorldRequestBody Body;
        
        public HelloWorldRequest() {
        }
        
        public HelloWorldRequest(eBook.DCExamService.HelloWorldRequestBody Body) {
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
        public eBook.DCExamService.HelloWorldResponseBody Body;
        
        public HelloWorldResponse() {
        }
        
        public HelloWorldResponse(eBook.DCExamService.HelloWorldResponseBody Body) {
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
    public class TestRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="Test", Namespace="http://tempuri.org/", Order=0)]
        public eBook.DCExamService.TestRequestBody Body;
        
        public TestRequest() {
        }
        
        public TestRequest(eBook.DCExamService.TestRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute()]
    public class TestRequestBody {
        
        public TestRequestBody() {
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class TestResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="TestResponse", Namespace="http://tempuri.org/", Order=0)]
        public eBook.DCExamService.TestResponseBody Body;
        
        public TestResponse() {
        }
        
        public TestResponse(eBook.DCExamService.TestResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public class TestResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string TestResult;
        
        public TestResponseBody() {
        }
        
        public TestResponseBody(string TestResult) {
            this.TestResult = TestResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class InsertDCExamByStringRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="InsertDCExamByString", Namespace="http://tempuri.org/", Order=0)]
        public eBook.DCExamService.InsertDCExamByStringRequestBody Body;
        
        public InsertDCExamByStringRequest() {
        }
        
        public InsertDCExamByStringRequest(eBook.DCExamService.InsertDCExamByStringRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public class InsertDCExamByStringRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string doc;
        
        public InsertDCExamByStringRequestBody() {
        }
        
        public InsertDCExamByStringRequestBody(string doc) {
            this.doc = doc;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class InsertDCExamByStringResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="InsertDCExamByStringResponse", Namespace="http://tempuri.org/", Order=0)]
        public eBook.DCExamService.InsertDCExamByStringResponseBody Body;
        
        public InsertDCExamByStringResponse() {
        }
        
        public InsertDCExamByStringResponse(eBook.DCExamService.InsertDCExamByStringResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public class InsertDCExamByStringResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public bool InsertDCExamByStringResult;
        
        public InsertDCExamByStringResponseBody() {
        }
        
        public InsertDCExamByStringResponseBody(bool InsertDCExamByStringResult) {
            this.InsertDCExamByStringResult = InsertDCExamByStringResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class InsertDCExamRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="InsertDCExam", Namespace="http://tempuri.org/", Order=0)]
        public eBook.DCExamService.InsertDCExamRequestBody Body;
        
        public InsertDCExamRequest() {
        }
        
        public InsertDCExamRequest(eBook.DCExamService.InsertDCExamRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public class InsertDCExamRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public System.Xml.Linq.XElement doc;
        
        public InsertDCExamRequestBody() {
        }
        
        public InsertDCExamRequestBody(System.Xml.Linq.XElement doc) {
            this.doc = doc;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class InsertDCExamResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="InsertDCExamResponse", Namespace="http://tempuri.org/", Order=0)]
        public eBook.DCExamService.InsertDCExamResponseBody Body;
        
        public InsertDCExamResponse() {
        }
        
        public InsertDCExamResponse(eBook.DCExamService.InsertDCExamResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public class InsertDCExamResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public bool InsertDCExamResult;
        
        public InsertDCExamResponseBody() {
        }
        
        public InsertDCExamResponseBody(bool InsertDCExamResult) {
            this.InsertDCExamResult = InsertDCExamResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class InsertDCExamCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public InsertDCExamCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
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
    public class DCExamServiceSoapClient : System.ServiceModel.ClientBase<eBook.DCExamService.DCExamServiceSoap>, eBook.DCExamService.DCExamServiceSoap {
        
        private System.ServiceModel.ClientBase<eBook.DCExamService.DCExamServiceSoap>.BeginOperationDelegate onBeginInsertDCExamDelegate;
        
        private System.ServiceModel.ClientBase<eBook.DCExamService.DCExamServiceSoap>.EndOperationDelegate onEndInsertDCExamDelegate;
        
        private System.Threading.SendOrPostCallback onInsertDCExamCompletedDelegate;
        
        public DCExamServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public event System.EventHandler<InsertDCExamCompletedEventArgs> InsertDCExamCompleted;
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult eBook.DCExamService.DCExamServiceSoap.BeginHelloWorld(eBook.DCExamService.HelloWorldRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginHelloWorld(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eBook.DCExamService.HelloWorldResponse eBook.DCExamService.DCExamServiceSoap.EndHelloWorld(System.IAsyncResult result) {
            return base.Channel.EndHelloWorld(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult eBook.DCExamService.DCExamServiceSoap.BeginTest(eBook.DCExamService.TestRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginTest(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eBook.DCExamService.TestResponse eBook.DCExamService.DCExamServiceSoap.EndTest(System.IAsyncResult result) {
            return base.Channel.EndTest(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult eBook.DCExamService.DCExamServiceSoap.BeginInsertDCExamByString(eBook.DCExamService.InsertDCExamByStringRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginInsertDCExamByString(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eBook.DCExamService.InsertDCExamByStringResponse eBook.DCExamService.DCExamServiceSoap.EndInsertDCExamByString(System.IAsyncResult result) {
            return base.Channel.EndInsertDCExamByString(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult eBook.DCExamService.DCExamServiceSoap.BeginInsertDCExam(eBook.DCExamService.InsertDCExamRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginInsertDCExam(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eBook.DCExamService.InsertDCExamResponse eBook.DCExamService.DCExamServiceSoap.EndInsertDCExam(System.IAsyncResult result) {
            return base.Channel.EndInsertDCExam(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginInsertDCExam(System.Xml.Linq.XElement doc, System.AsyncCallback callback, object asyncState) {
            eBook.DCExamService.InsertDCExamRequest inValue = new eBook.DCExamService.InsertDCExamRequest();
            inValue.Body = new eBook.DCExamService.InsertDCExamRequestBody();
            inValue.Body.doc = doc;
            return ((eBook.DCExamService.DCExamServiceSoap)(this)).BeginInsertDCExam(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool EndInsertDCExam(System.IAsyncResult result) {
            eBook.DCExamService.InsertDCExamResponse retVal = ((eBook.DCExamService.DCExamServiceSoap)(this)).EndInsertDCExam(result);
            return retVal.Body.InsertDCExamResult;
        }
        
        private System.IAsyncResult OnBeginInsertDCExam(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Xml.Linq.XElement doc = ((System.Xml.Linq.XElement)(inValues[0]));
            return this.BeginInsertDCExam(doc, callback, asyncState);
        }
        
        private object[] OnEndInsertDCExam(System.IAsyncResult result) {
            bool retVal = this.EndInsertDCExam(result);
            return new object[] {
                    retVal};
        }
        
        private void OnInsertDCExamCompleted(object state) {
            if ((this.InsertDCExamCompleted != null)) {
                System.ServiceModel.ClientBase<eBook.DCExamService.DCExamServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<eBook.DCExamService.DCExamServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.InsertDCExamCompleted(this, new InsertDCExamCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void InsertDCExamAsync(System.Xml.Linq.XElement doc) {
            this.InsertDCExamAsync(doc, null);
        }
        
        public void InsertDCExamAsync(System.Xml.Linq.XElement doc, object userState) {
            if ((this.onBeginInsertDCExamDelegate == null)) {
                this.onBeginInsertDCExamDelegate = new System.ServiceModel.ClientBase<eBook.DCExamService.DCExamServiceSoap>.BeginOperationDelegate(this.OnBeginInsertDCExam);
            }
            if ((this.onEndInsertDCExamDelegate == null)) {
                this.onEndInsertDCExamDelegate = new System.ServiceModel.ClientBase<eBook.DCExamService.DCExamServiceSoap>.EndOperationDelegate(this.OnEndInsertDCExam);
            }
            if ((this.onInsertDCExamCompletedDelegate == null)) {
                this.onInsertDCExamCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnInsertDCExamCompleted);
            }
            base.InvokeAsync(this.onBeginInsertDCExamDelegate, new object[] {
                        doc}, this.onEndInsertDCExamDelegate, this.onInsertDCExamCompletedDelegate, userState);
        }
        
        protected override eBook.DCExamService.DCExamServiceSoap CreateChannel() {
            return new DCExamServiceSoapClientChannel(this);
        }
        
        private class DCExamServiceSoapClientChannel : System.ServiceModel.ClientBase<eBook.DCExamService.DCExamServiceSoap>.ChannelBase<eBook.DCExamService.DCExamServiceSoap>, eBook.DCExamService.DCExamServiceSoap {
            
            public DCExamServiceSoapClientChannel(System.ServiceModel.ClientBase<eBook.DCExamService.DCExamServiceSoap> client) : 
                    base(client) {
            }
            
            public System.IAsyncResult BeginHelloWorld(eBook.DCExamService.HelloWorldRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("HelloWorld", _args, callback, asyncState);
                return _result;
            }
            
            public eBook.DCExamService.HelloWorldResponse EndHelloWorld(System.IAsyncResult result) {
                object[] _args = new object[0];
                eBook.DCExamService.HelloWorldResponse _result = ((eBook.DCExamService.HelloWorldResponse)(base.EndInvoke("HelloWorld", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginTest(eBook.DCExamService.TestRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("Test", _args, callback, asyncState);
                return _result;
            }
            
            public eBook.DCExamService.TestResponse EndTest(System.IAsyncResult result) {
                object[] _args = new object[0];
                eBook.DCExamService.TestResponse _result = ((eBook.DCExamService.TestResponse)(base.EndInvoke("Test", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginInsertDCExamByString(eBook.DCExamService.InsertDCExamByStringRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("InsertDCExamByString", _args, callback, asyncState);
                return _result;
            }
            
            public eBook.DCExamService.InsertDCExamByStringResponse EndInsertDCExamByString(System.IAsyncResult result) {
                object[] _args = new object[0];
                eBook.DCExamService.InsertDCExamByStringResponse _result = ((eBook.DCExamService.InsertDCExamByStringResponse)(base.EndInvoke("InsertDCExamByString", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginInsertDCExam(eBook.DCExamService.InsertDCExamRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("InsertDCExam", _args, callback, asyncState);
                return _result;
            }
            
            public eBook.DCExamService.InsertDCExamResponse EndInsertDCExam(System.IAsyncResult result) {
                object[] _args = new object[0];
                eBook.DCExamService.InsertDCExamResponse _result = ((eBook.DCExamService.InsertDCExamResponse)(base.EndInvoke("InsertDCExam", _args, result)));
                return _result;
            }
        }
    }
}
