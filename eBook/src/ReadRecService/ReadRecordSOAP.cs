namespace eBook.ReadRecService {
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class InsertReadtimeByStringCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public InsertReadtimeByStringCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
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
    public class InsertReadtimeCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public InsertReadtimeCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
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
    public class ReadRecordSoapClient : System.ServiceModel.ClientBase<ReadRecordSoap>, ReadRecordSoap {
        
        private System.ServiceModel.ClientBase<ReadRecordSoap>.BeginOperationDelegate onBeginHelloWorldDelegate;
        
        private System.ServiceModel.ClientBase<ReadRecordSoap>.EndOperationDelegate onEndHelloWorldDelegate;
        
        private System.Threading.SendOrPostCallback onHelloWorldCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReadRecordSoap>.BeginOperationDelegate onBeginInsertReadtimeByStringDelegate;
        
        private System.ServiceModel.ClientBase<ReadRecordSoap>.EndOperationDelegate onEndInsertReadtimeByStringDelegate;
        
        private System.Threading.SendOrPostCallback onInsertReadtimeByStringCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReadRecordSoap>.BeginOperationDelegate onBeginInsertReadtimeDelegate;
        
        private System.ServiceModel.ClientBase<ReadRecordSoap>.EndOperationDelegate onEndInsertReadtimeDelegate;
        
        private System.Threading.SendOrPostCallback onInsertReadtimeCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReadRecordSoap>.BeginOperationDelegate onBeginOpenDelegate;
        
        private System.ServiceModel.ClientBase<ReadRecordSoap>.EndOperationDelegate onEndOpenDelegate;
        
        private System.Threading.SendOrPostCallback onOpenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<ReadRecordSoap>.BeginOperationDelegate onBeginCloseDelegate;
        
        private System.ServiceModel.ClientBase<ReadRecordSoap>.EndOperationDelegate onEndCloseDelegate;
        
        private System.Threading.SendOrPostCallback onCloseCompletedDelegate;

        private System.EventHandler<HelloWorldCompletedEventArgs> helloWorldCompletedHandler;

        private System.EventHandler<InsertReadtimeByStringCompletedEventArgs> insertReadtimeByStringCompletedHandler;

        private System.EventHandler<InsertReadtimeCompletedEventArgs> insertReadtimeCompletedHandler;

        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> openCompletedHandler;

        private System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> closeCompletedHandler;

        public ReadRecordSoapClient() {
        }
        
        // WCF on .NET has no ClientBase(string endpointConfigurationName, ...) and reads no
        // ServiceReferences.ClientConfig (none ships with the program, whose callers all pass a
        // Binding and an EndpointAddress); these stay for the Silverlight build only.
#if SILVERLIGHT
        public ReadRecordSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public ReadRecordSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public ReadRecordSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
#endif
        
        public ReadRecordSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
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
                    throw new System.InvalidOperationException("Unable to set the CookieContainer. Please make sure the binding contains an" +
                            " HttpCookieContainerBindingElement.");
                }
            }
        }
        
        public event System.EventHandler<HelloWorldCompletedEventArgs> HelloWorldCompleted {
            add {
                System.EventHandler<HelloWorldCompletedEventArgs> handler = this.helloWorldCompletedHandler;
                System.EventHandler<HelloWorldCompletedEventArgs> prev1;
                do {
                    prev1 = handler;
                    System.EventHandler<HelloWorldCompletedEventArgs> combined = ((System.EventHandler<HelloWorldCompletedEventArgs>)(System.Delegate.Combine(handler, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this.helloWorldCompletedHandler, combined, prev1);
                } while ((handler != prev1));
            }
            remove {
                System.EventHandler<HelloWorldCompletedEventArgs> handler = this.helloWorldCompletedHandler;
                System.EventHandler<HelloWorldCompletedEventArgs> prev1;
                do {
                    prev1 = handler;
                    System.EventHandler<HelloWorldCompletedEventArgs> removed = ((System.EventHandler<HelloWorldCompletedEventArgs>)(System.Delegate.Remove(handler, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this.helloWorldCompletedHandler, removed, prev1);
                } while ((handler != prev1));
            }
        }
        
        public event System.EventHandler<InsertReadtimeByStringCompletedEventArgs> InsertReadtimeByStringCompleted {
            add {
                System.EventHandler<InsertReadtimeByStringCompletedEventArgs> handler = this.insertReadtimeByStringCompletedHandler;
                System.EventHandler<InsertReadtimeByStringCompletedEventArgs> prev1;
                do {
                    prev1 = handler;
                    System.EventHandler<InsertReadtimeByStringCompletedEventArgs> combined = ((System.EventHandler<InsertReadtimeByStringCompletedEventArgs>)(System.Delegate.Combine(handler, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this.insertReadtimeByStringCompletedHandler, combined, prev1);
                } while ((handler != prev1));
            }
            remove {
                System.EventHandler<InsertReadtimeByStringCompletedEventArgs> handler = this.insertReadtimeByStringCompletedHandler;
                System.EventHandler<InsertReadtimeByStringCompletedEventArgs> prev1;
                do {
                    prev1 = handler;
                    System.EventHandler<InsertReadtimeByStringCompletedEventArgs> removed = ((System.EventHandler<InsertReadtimeByStringCompletedEventArgs>)(System.Delegate.Remove(handler, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this.insertReadtimeByStringCompletedHandler, removed, prev1);
                } while ((handler != prev1));
            }
        }
        
        public event System.EventHandler<InsertReadtimeCompletedEventArgs> InsertReadtimeCompleted {
            add {
                System.EventHandler<InsertReadtimeCompletedEventArgs> handler = this.insertReadtimeCompletedHandler;
                System.EventHandler<InsertReadtimeCompletedEventArgs> prev1;
                do {
                    prev1 = handler;
                    System.EventHandler<InsertReadtimeCompletedEventArgs> combined = ((System.EventHandler<InsertReadtimeCompletedEventArgs>)(System.Delegate.Combine(handler, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this.insertReadtimeCompletedHandler, combined, prev1);
                } while ((handler != prev1));
            }
            remove {
                System.EventHandler<InsertReadtimeCompletedEventArgs> handler = this.insertReadtimeCompletedHandler;
                System.EventHandler<InsertReadtimeCompletedEventArgs> prev1;
                do {
                    prev1 = handler;
                    System.EventHandler<InsertReadtimeCompletedEventArgs> removed = ((System.EventHandler<InsertReadtimeCompletedEventArgs>)(System.Delegate.Remove(handler, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this.insertReadtimeCompletedHandler, removed, prev1);
                } while ((handler != prev1));
            }
        }
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> OpenCompleted {
            add {
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> handler = this.openCompletedHandler;
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> prev1;
                do {
                    prev1 = handler;
                    System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> combined = ((System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>)(System.Delegate.Combine(handler, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this.openCompletedHandler, combined, prev1);
                } while ((handler != prev1));
            }
            remove {
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> handler = this.openCompletedHandler;
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> prev1;
                do {
                    prev1 = handler;
                    System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> removed = ((System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>)(System.Delegate.Remove(handler, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this.openCompletedHandler, removed, prev1);
                } while ((handler != prev1));
            }
        }
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CloseCompleted {
            add {
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> handler = this.closeCompletedHandler;
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> prev1;
                do {
                    prev1 = handler;
                    System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> combined = ((System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>)(System.Delegate.Combine(handler, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this.closeCompletedHandler, combined, prev1);
                } while ((handler != prev1));
            }
            remove {
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> handler = this.closeCompletedHandler;
                System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> prev1;
                do {
                    prev1 = handler;
                    System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> removed = ((System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs>)(System.Delegate.Remove(handler, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this.closeCompletedHandler, removed, prev1);
                } while ((handler != prev1));
            }
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReadRecordSoap.BeginHelloWorld(HelloWorldRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginHelloWorld(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginHelloWorld(System.AsyncCallback callback, object asyncState) {
            HelloWorldRequest inValue = new HelloWorldRequest();
            inValue.Body = new HelloWorldRequestBody();
            return ((ReadRecordSoap)(this)).BeginHelloWorld(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        HelloWorldResponse ReadRecordSoap.EndHelloWorld(System.IAsyncResult result) {
            return base.Channel.EndHelloWorld(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private string EndHelloWorld(System.IAsyncResult result) {
            HelloWorldResponse retVal = ((ReadRecordSoap)(this)).EndHelloWorld(result);
            return retVal.Body.HelloWorldResult;
        }
        
        private System.IAsyncResult OnBeginHelloWorld(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return this.BeginHelloWorld(callback, asyncState);
        }
        
        private object[] OnEndHelloWorld(System.IAsyncResult result) {
            string retVal = this.EndHelloWorld(result);
            return new object[] {
                    retVal};
        }
        
        private void OnHelloWorldCompleted(object state) {
            if ((this.helloWorldCompletedHandler != null)) {
                System.ServiceModel.ClientBase<ReadRecordSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReadRecordSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.helloWorldCompletedHandler(this, new HelloWorldCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void HelloWorldAsync() {
            this.HelloWorldAsync(null);
        }
        
        public void HelloWorldAsync(object userState) {
            if ((this.onBeginHelloWorldDelegate == null)) {
                this.onBeginHelloWorldDelegate = new System.ServiceModel.ClientBase<ReadRecordSoap>.BeginOperationDelegate(this.OnBeginHelloWorld);
            }
            if ((this.onEndHelloWorldDelegate == null)) {
                this.onEndHelloWorldDelegate = new System.ServiceModel.ClientBase<ReadRecordSoap>.EndOperationDelegate(this.OnEndHelloWorld);
            }
            if ((this.onHelloWorldCompletedDelegate == null)) {
                this.onHelloWorldCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnHelloWorldCompleted);
            }
            base.InvokeAsync(this.onBeginHelloWorldDelegate, null, this.onEndHelloWorldDelegate, this.onHelloWorldCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReadRecordSoap.BeginInsertReadtimeByString(InsertReadtimeByStringRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginInsertReadtimeByString(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginInsertReadtimeByString(string doc, System.AsyncCallback callback, object asyncState) {
            InsertReadtimeByStringRequest inValue = new InsertReadtimeByStringRequest();
            inValue.Body = new InsertReadtimeByStringRequestBody();
            inValue.Body.doc = doc;
            return ((ReadRecordSoap)(this)).BeginInsertReadtimeByString(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        InsertReadtimeByStringResponse ReadRecordSoap.EndInsertReadtimeByString(System.IAsyncResult result) {
            return base.Channel.EndInsertReadtimeByString(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool EndInsertReadtimeByString(System.IAsyncResult result) {
            InsertReadtimeByStringResponse retVal = ((ReadRecordSoap)(this)).EndInsertReadtimeByString(result);
            return retVal.Body.InsertReadtimeByStringResult;
        }
        
        private System.IAsyncResult OnBeginInsertReadtimeByString(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string doc = ((string)(inValues[0]));
            return this.BeginInsertReadtimeByString(doc, callback, asyncState);
        }
        
        private object[] OnEndInsertReadtimeByString(System.IAsyncResult result) {
            bool retVal = this.EndInsertReadtimeByString(result);
            return new object[] {
                    retVal};
        }
        
        private void OnInsertReadtimeByStringCompleted(object state) {
            if ((this.insertReadtimeByStringCompletedHandler != null)) {
                System.ServiceModel.ClientBase<ReadRecordSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReadRecordSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.insertReadtimeByStringCompletedHandler(this, new InsertReadtimeByStringCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void InsertReadtimeByStringAsync(string doc) {
            this.InsertReadtimeByStringAsync(doc, null);
        }
        
        public void InsertReadtimeByStringAsync(string doc, object userState) {
            if ((this.onBeginInsertReadtimeByStringDelegate == null)) {
                this.onBeginInsertReadtimeByStringDelegate = new System.ServiceModel.ClientBase<ReadRecordSoap>.BeginOperationDelegate(this.OnBeginInsertReadtimeByString);
            }
            if ((this.onEndInsertReadtimeByStringDelegate == null)) {
                this.onEndInsertReadtimeByStringDelegate = new System.ServiceModel.ClientBase<ReadRecordSoap>.EndOperationDelegate(this.OnEndInsertReadtimeByString);
            }
            if ((this.onInsertReadtimeByStringCompletedDelegate == null)) {
                this.onInsertReadtimeByStringCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnInsertReadtimeByStringCompleted);
            }
            base.InvokeAsync(this.onBeginInsertReadtimeByStringDelegate, new object[] {
                        doc}, this.onEndInsertReadtimeByStringDelegate, this.onInsertReadtimeByStringCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult ReadRecordSoap.BeginInsertReadtime(InsertReadtimeRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginInsertReadtime(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginInsertReadtime(System.Xml.Linq.XElement doc, System.AsyncCallback callback, object asyncState) {
            InsertReadtimeRequest inValue = new InsertReadtimeRequest();
            inValue.Body = new InsertReadtimeRequestBody();
            inValue.Body.doc = doc;
            return ((ReadRecordSoap)(this)).BeginInsertReadtime(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        InsertReadtimeResponse ReadRecordSoap.EndInsertReadtime(System.IAsyncResult result) {
            return base.Channel.EndInsertReadtime(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool EndInsertReadtime(System.IAsyncResult result) {
            InsertReadtimeResponse retVal = ((ReadRecordSoap)(this)).EndInsertReadtime(result);
            return retVal.Body.InsertReadtimeResult;
        }
        
        private System.IAsyncResult OnBeginInsertReadtime(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Xml.Linq.XElement doc = ((System.Xml.Linq.XElement)(inValues[0]));
            return this.BeginInsertReadtime(doc, callback, asyncState);
        }
        
        private object[] OnEndInsertReadtime(System.IAsyncResult result) {
            bool retVal = this.EndInsertReadtime(result);
            return new object[] {
                    retVal};
        }
        
        private void OnInsertReadtimeCompleted(object state) {
            if ((this.insertReadtimeCompletedHandler != null)) {
                System.ServiceModel.ClientBase<ReadRecordSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReadRecordSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.insertReadtimeCompletedHandler(this, new InsertReadtimeCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void InsertReadtimeAsync(System.Xml.Linq.XElement doc) {
            this.InsertReadtimeAsync(doc, null);
        }
        
        public void InsertReadtimeAsync(System.Xml.Linq.XElement doc, object userState) {
            if ((this.onBeginInsertReadtimeDelegate == null)) {
                this.onBeginInsertReadtimeDelegate = new System.ServiceModel.ClientBase<ReadRecordSoap>.BeginOperationDelegate(this.OnBeginInsertReadtime);
            }
            if ((this.onEndInsertReadtimeDelegate == null)) {
                this.onEndInsertReadtimeDelegate = new System.ServiceModel.ClientBase<ReadRecordSoap>.EndOperationDelegate(this.OnEndInsertReadtime);
            }
            if ((this.onInsertReadtimeCompletedDelegate == null)) {
                this.onInsertReadtimeCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnInsertReadtimeCompleted);
            }
            base.InvokeAsync(this.onBeginInsertReadtimeDelegate, new object[] {
                        doc}, this.onEndInsertReadtimeDelegate, this.onInsertReadtimeCompletedDelegate, userState);
        }
        
        private System.IAsyncResult OnBeginOpen(object[] inValues, System.AsyncCallback callback, object asyncState) {
            return ((System.ServiceModel.ICommunicationObject)(this)).BeginOpen(callback, asyncState);
        }
        
        private object[] OnEndOpen(System.IAsyncResult result) {
            ((System.ServiceModel.ICommunicationObject)(this)).EndOpen(result);
            return null;
        }
        
        private void OnOpenCompleted(object state) {
            if ((this.openCompletedHandler != null)) {
                System.ServiceModel.ClientBase<ReadRecordSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReadRecordSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.openCompletedHandler(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void OpenAsync() {
            this.OpenAsync(null);
        }
        
        public void OpenAsync(object userState) {
            if ((this.onBeginOpenDelegate == null)) {
                this.onBeginOpenDelegate = new System.ServiceModel.ClientBase<ReadRecordSoap>.BeginOperationDelegate(this.OnBeginOpen);
            }
            if ((this.onEndOpenDelegate == null)) {
                this.onEndOpenDelegate = new System.ServiceModel.ClientBase<ReadRecordSoap>.EndOperationDelegate(this.OnEndOpen);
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
            if ((this.closeCompletedHandler != null)) {
                System.ServiceModel.ClientBase<ReadRecordSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<ReadRecordSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.closeCompletedHandler(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void CloseAsync() {
            this.CloseAsync(null);
        }
        
        public void CloseAsync(object userState) {
            if ((this.onBeginCloseDelegate == null)) {
                this.onBeginCloseDelegate = new System.ServiceModel.ClientBase<ReadRecordSoap>.BeginOperationDelegate(this.OnBeginClose);
            }
            if ((this.onEndCloseDelegate == null)) {
                this.onEndCloseDelegate = new System.ServiceModel.ClientBase<ReadRecordSoap>.EndOperationDelegate(this.OnEndClose);
            }
            if ((this.onCloseCompletedDelegate == null)) {
                this.onCloseCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCloseCompleted);
            }
            base.InvokeAsync(this.onBeginCloseDelegate, null, this.onEndCloseDelegate, this.onCloseCompletedDelegate, userState);
        }
        
        protected override ReadRecordSoap CreateChannel() {
            return new ReadRecordSoapClientChannel(this);
        }
        
        private class ReadRecordSoapClientChannel : System.ServiceModel.ClientBase<ReadRecordSoap>.ChannelBase<ReadRecordSoap>, ReadRecordSoap {
            
            public ReadRecordSoapClientChannel(System.ServiceModel.ClientBase<ReadRecordSoap> client) : 
                    base(client) {
            }
            
            public System.IAsyncResult BeginHelloWorld(HelloWorldRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("HelloWorld", _args, callback, asyncState);
                return _result;
            }
            
            public HelloWorldResponse EndHelloWorld(System.IAsyncResult result) {
                object[] _args = new object[0];
                HelloWorldResponse _result = ((HelloWorldResponse)(base.EndInvoke("HelloWorld", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginInsertReadtimeByString(InsertReadtimeByStringRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("InsertReadtimeByString", _args, callback, asyncState);
                return _result;
            }
            
            public InsertReadtimeByStringResponse EndInsertReadtimeByString(System.IAsyncResult result) {
                object[] _args = new object[0];
                InsertReadtimeByStringResponse _result = ((InsertReadtimeByStringResponse)(base.EndInvoke("InsertReadtimeByString", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginInsertReadtime(InsertReadtimeRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("InsertReadtime", _args, callback, asyncState);
                return _result;
            }
            
            public InsertReadtimeResponse EndInsertReadtime(System.IAsyncResult result) {
                object[] _args = new object[0];
                InsertReadtimeResponse _result = ((InsertReadtimeResponse)(base.EndInvoke("InsertReadtime", _args, result)));
                return _result;
            }
        }
    }
}
