namespace eBook.ServiceMeetingUploadNote {
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class NoteUploadServiceSoapClient : System.ServiceModel.ClientBase<eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap>, eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap {
        
        private System.ServiceModel.ClientBase<eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap>.BeginOperationDelegate onBeginHelloWorldDelegate;
        
        private System.ServiceModel.ClientBase<eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap>.EndOperationDelegate onEndHelloWorldDelegate;
        
        private System.Threading.SendOrPostCallback onHelloWorldCompletedDelegate;
        
        private System.ServiceModel.ClientBase<eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap>.BeginOperationDelegate onBeginSaveNoteForWindows8ByStringDelegate;
        
        private System.ServiceModel.ClientBase<eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap>.EndOperationDelegate onEndSaveNoteForWindows8ByStringDelegate;
        
        private System.Threading.SendOrPostCallback onSaveNoteForWindows8ByStringCompletedDelegate;
        
        private System.ServiceModel.ClientBase<eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap>.BeginOperationDelegate onBeginSaveNoteForSilverlightByStringDelegate;
        
        private System.ServiceModel.ClientBase<eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap>.EndOperationDelegate onEndSaveNoteForSilverlightByStringDelegate;
        
        private System.Threading.SendOrPostCallback onSaveNoteForSilverlightByStringCompletedDelegate;
        
        private System.ServiceModel.ClientBase<eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap>.BeginOperationDelegate onBeginSaveNoteForWindows8Delegate;
        
        private System.ServiceModel.ClientBase<eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap>.EndOperationDelegate onEndSaveNoteForWindows8Delegate;
        
        private System.Threading.SendOrPostCallback onSaveNoteForWindows8CompletedDelegate;
        
        private System.ServiceModel.ClientBase<eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap>.BeginOperationDelegate onBeginSaveNoteForSilverlightDelegate;
        
        private System.ServiceModel.ClientBase<eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap>.EndOperationDelegate onEndSaveNoteForSilverlightDelegate;
        
        private System.Threading.SendOrPostCallback onSaveNoteForSilverlightCompletedDelegate;

        private System.ServiceModel.ClientBase<eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap>.BeginOperationDelegate onBeginOpenDelegate;
        
        private System.ServiceModel.ClientBase<eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap>.EndOperationDelegate onEndOpenDelegate;
        
        private System.Threading.SendOrPostCallback onOpenCompletedDelegate;
        
        private System.ServiceModel.ClientBase<eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap>.BeginOperationDelegate onBeginCloseDelegate;
        
        private System.ServiceModel.ClientBase<eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap>.EndOperationDelegate onEndCloseDelegate;
        
        private System.Threading.SendOrPostCallback onCloseCompletedDelegate;

        public NoteUploadServiceSoapClient() {
        }
        
        // WCF on .NET has no ClientBase(string endpointConfigurationName, ...) and reads no
        // ServiceReferences.ClientConfig (none ships with the program, whose callers all pass a
        // Binding and an EndpointAddress); these stay for the Silverlight build only.
#if SILVERLIGHT
        public NoteUploadServiceSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public NoteUploadServiceSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public NoteUploadServiceSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
#endif
        
        public NoteUploadServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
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
        
        public event System.EventHandler<HelloWorldCompletedEventArgs> HelloWorldCompleted;
        
        public event System.EventHandler<SaveNoteForWindows8ByStringCompletedEventArgs> SaveNoteForWindows8ByStringCompleted;
        
        public event System.EventHandler<SaveNoteForSilverlightByStringCompletedEventArgs> SaveNoteForSilverlightByStringCompleted;
        
        public event System.EventHandler<SaveNoteForWindows8CompletedEventArgs> SaveNoteForWindows8Completed;
        
        public event System.EventHandler<SaveNoteForSilverlightCompletedEventArgs> SaveNoteForSilverlightCompleted;

        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> OpenCompleted;
        
        public event System.EventHandler<System.ComponentModel.AsyncCompletedEventArgs> CloseCompleted;

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap.BeginHelloWorld(eBook.ServiceMeetingUploadNote.HelloWorldRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginHelloWorld(request, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginHelloWorld(System.AsyncCallback callback, object asyncState) {
            eBook.ServiceMeetingUploadNote.HelloWorldRequest inValue = new eBook.ServiceMeetingUploadNote.HelloWorldRequest();
            inValue.Body = new eBook.ServiceMeetingUploadNote.HelloWorldRequestBody();
            return ((eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap)(this)).BeginHelloWorld(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eBook.ServiceMeetingUploadNote.HelloWorldResponse eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap.EndHelloWorld(System.IAsyncResult result) {
            return base.Channel.EndHelloWorld(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private string EndHelloWorld(System.IAsyncResult result) {
            eBook.ServiceMeetingUploadNote.HelloWorldResponse retVal = ((eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap)(this)).EndHelloWorld(result);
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
            if ((this.HelloWorldCompleted != null)) {
                System.ServiceModel.ClientBase<eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.HelloWorldCompleted(this, new HelloWorldCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void HelloWorldAsync() {
            this.HelloWorldAsync(null);
        }

        public void HelloWorldAsync(object userState) {
            if ((this.onBeginHelloWorldDelegate == null)) {
                this.onBeginHelloWorldDelegate = new System.ServiceModel.ClientBase<eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap>.BeginOperationDelegate(this.OnBeginHelloWorld);
            }
            if ((this.onEndHelloWorldDelegate == null)) {
                this.onEndHelloWorldDelegate = new System.ServiceModel.ClientBase<eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap>.EndOperationDelegate(this.OnEndHelloWorld);
            }
            if ((this.onHelloWorldCompletedDelegate == null)) {
                this.onHelloWorldCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnHelloWorldCompleted);
            }
            base.InvokeAsync(this.onBeginHelloWorldDelegate, null, this.onEndHelloWorldDelegate, this.onHelloWorldCompletedDelegate, userState);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap.BeginSaveNoteForWindows8ByString(eBook.ServiceMeetingUploadNote.SaveNoteForWindows8ByStringRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveNoteForWindows8ByString(request, callback, asyncState);
        }
          
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginSaveNoteForWindows8ByString(string DocumentString, System.AsyncCallback callback, object asyncState) {
            eBook.ServiceMeetingUploadNote.SaveNoteForWindows8ByStringRequest inValue = new eBook.ServiceMeetingUploadNote.SaveNoteForWindows8ByStringRequest();
            inValue.Body = new eBook.ServiceMeetingUploadNote.SaveNoteForWindows8ByStringRequestBody();
            inValue.Body.DocumentString = DocumentString;
            return ((eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap)(this)).BeginSaveNoteForWindows8ByString(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eBook.ServiceMeetingUploadNote.SaveNoteForWindows8ByStringResponse eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap.EndSaveNoteForWindows8ByString(System.IAsyncResult result) {
            return base.Channel.EndSaveNoteForWindows8ByString(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool EndSaveNoteForWindows8ByString(System.IAsyncResult result) {
            eBook.ServiceMeetingUploadNote.SaveNoteForWindows8ByStringResponse retVal = ((eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap)(this)).EndSaveNoteForWindows8ByString(result);
            return retVal.Body.SaveNoteForWindows8ByStringResult;
        }
        
        private System.IAsyncResult OnBeginSaveNoteForWindows8ByString(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string DocumentString = ((string)(inValues[0]));
            return this.BeginSaveNoteForWindows8ByString(DocumentString, callback, asyncState);
        }

        private object[] OnEndSaveNoteForWindows8ByString(System.IAsyncResult result) {
            bool retVal = this.EndSaveNoteForWindows8ByString(result);
            return new object[] {
                    retVal};
        }

        private void OnSaveNoteForWindows8ByStringCompleted(object state) {
            if ((this.SaveNoteForWindows8ByStringCompleted != null)) {
                System.ServiceModel.ClientBase<eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SaveNoteForWindows8ByStringCompleted(this, new SaveNoteForWindows8ByStringCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SaveNoteForWindows8ByStringAsync(string DocumentString) {
            this.SaveNoteForWindows8ByStringAsync(DocumentString, null);
        }

        public void SaveNoteForWindows8ByStringAsync(string DocumentString, object userState) {
            if ((this.onBeginSaveNoteForWindows8ByStringDelegate == null)) {
                this.onBeginSaveNoteForWindows8ByStringDelegate = new System.ServiceModel.ClientBase<eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap>.BeginOperationDelegate(this.OnBeginSaveNoteForWindows8ByString);
            }
            if ((this.onEndSaveNoteForWindows8ByStringDelegate == null)) {
                this.onEndSaveNoteForWindows8ByStringDelegate = new System.ServiceModel.ClientBase<eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap>.EndOperationDelegate(this.OnEndSaveNoteForWindows8ByString);
            }
            if ((this.onSaveNoteForWindows8ByStringCompletedDelegate == null)) {
                this.onSaveNoteForWindows8ByStringCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveNoteForWindows8ByStringCompleted);
            }
            base.InvokeAsync(this.onBeginSaveNoteForWindows8ByStringDelegate, new object[] {
                        DocumentString}, this.onEndSaveNoteForWindows8ByStringDelegate, this.onSaveNoteForWindows8ByStringCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap.BeginSaveNoteForSilverlightByString(eBook.ServiceMeetingUploadNote.SaveNoteForSilverlightByStringRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveNoteForSilverlightByString(request, callback, asyncState);
        }
          
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginSaveNoteForSilverlightByString(string DocumentString, System.AsyncCallback callback, object asyncState) {
            eBook.ServiceMeetingUploadNote.SaveNoteForSilverlightByStringRequest inValue = new eBook.ServiceMeetingUploadNote.SaveNoteForSilverlightByStringRequest();
            inValue.Body = new eBook.ServiceMeetingUploadNote.SaveNoteForSilverlightByStringRequestBody();
            inValue.Body.DocumentString = DocumentString;
            return ((eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap)(this)).BeginSaveNoteForSilverlightByString(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eBook.ServiceMeetingUploadNote.SaveNoteForSilverlightByStringResponse eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap.EndSaveNoteForSilverlightByString(System.IAsyncResult result) {
            return base.Channel.EndSaveNoteForSilverlightByString(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool EndSaveNoteForSilverlightByString(System.IAsyncResult result) {
            eBook.ServiceMeetingUploadNote.SaveNoteForSilverlightByStringResponse retVal = ((eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap)(this)).EndSaveNoteForSilverlightByString(result);
            return retVal.Body.SaveNoteForSilverlightByStringResult;
        }
        
        private System.IAsyncResult OnBeginSaveNoteForSilverlightByString(object[] inValues, System.AsyncCallback callback, object asyncState) {
            string DocumentString = ((string)(inValues[0]));
            return this.BeginSaveNoteForSilverlightByString(DocumentString, callback, asyncState);
        }

        private object[] OnEndSaveNoteForSilverlightByString(System.IAsyncResult result) {
            bool retVal = this.EndSaveNoteForSilverlightByString(result);
            return new object[] {
                    retVal};
        }

        private void OnSaveNoteForSilverlightByStringCompleted(object state) {
            if ((this.SaveNoteForSilverlightByStringCompleted != null)) {
                System.ServiceModel.ClientBase<eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SaveNoteForSilverlightByStringCompleted(this, new SaveNoteForSilverlightByStringCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SaveNoteForSilverlightByStringAsync(string DocumentString) {
            this.SaveNoteForSilverlightByStringAsync(DocumentString, null);
        }

        public void SaveNoteForSilverlightByStringAsync(string DocumentString, object userState) {
            if ((this.onBeginSaveNoteForSilverlightByStringDelegate == null)) {
                this.onBeginSaveNoteForSilverlightByStringDelegate = new System.ServiceModel.ClientBase<eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap>.BeginOperationDelegate(this.OnBeginSaveNoteForSilverlightByString);
            }
            if ((this.onEndSaveNoteForSilverlightByStringDelegate == null)) {
                this.onEndSaveNoteForSilverlightByStringDelegate = new System.ServiceModel.ClientBase<eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap>.EndOperationDelegate(this.OnEndSaveNoteForSilverlightByString);
            }
            if ((this.onSaveNoteForSilverlightByStringCompletedDelegate == null)) {
                this.onSaveNoteForSilverlightByStringCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveNoteForSilverlightByStringCompleted);
            }
            base.InvokeAsync(this.onBeginSaveNoteForSilverlightByStringDelegate, new object[] {
                        DocumentString}, this.onEndSaveNoteForSilverlightByStringDelegate, this.onSaveNoteForSilverlightByStringCompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap.BeginSaveNoteForWindows8(eBook.ServiceMeetingUploadNote.SaveNoteForWindows8Request request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveNoteForWindows8(request, callback, asyncState);
        }
          
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginSaveNoteForWindows8(System.Xml.Linq.XElement NoteDocument, System.AsyncCallback callback, object asyncState) {
            eBook.ServiceMeetingUploadNote.SaveNoteForWindows8Request inValue = new eBook.ServiceMeetingUploadNote.SaveNoteForWindows8Request();
            inValue.Body = new eBook.ServiceMeetingUploadNote.SaveNoteForWindows8RequestBody();
            inValue.Body.NoteDocument = NoteDocument;
            return ((eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap)(this)).BeginSaveNoteForWindows8(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eBook.ServiceMeetingUploadNote.SaveNoteForWindows8Response eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap.EndSaveNoteForWindows8(System.IAsyncResult result) {
            return base.Channel.EndSaveNoteForWindows8(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool EndSaveNoteForWindows8(System.IAsyncResult result) {
            eBook.ServiceMeetingUploadNote.SaveNoteForWindows8Response retVal = ((eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap)(this)).EndSaveNoteForWindows8(result);
            return retVal.Body.SaveNoteForWindows8Result;
        }
        
        private System.IAsyncResult OnBeginSaveNoteForWindows8(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Xml.Linq.XElement NoteDocument = ((System.Xml.Linq.XElement)(inValues[0]));
            return this.BeginSaveNoteForWindows8(NoteDocument, callback, asyncState);
        }

        private object[] OnEndSaveNoteForWindows8(System.IAsyncResult result) {
            bool retVal = this.EndSaveNoteForWindows8(result);
            return new object[] {
                    retVal};
        }
        
        private void OnSaveNoteForWindows8Completed(object state) {
            if ((this.SaveNoteForWindows8Completed != null)) {
                System.ServiceModel.ClientBase<eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SaveNoteForWindows8Completed(this, new SaveNoteForWindows8CompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        public void SaveNoteForWindows8Async(System.Xml.Linq.XElement NoteDocument) {
            this.SaveNoteForWindows8Async(NoteDocument, null);
        }
        
        public void SaveNoteForWindows8Async(System.Xml.Linq.XElement NoteDocument, object userState) {
            if ((this.onBeginSaveNoteForWindows8Delegate == null)) {
                this.onBeginSaveNoteForWindows8Delegate = new System.ServiceModel.ClientBase<eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap>.BeginOperationDelegate(this.OnBeginSaveNoteForWindows8);
            }
            if ((this.onEndSaveNoteForWindows8Delegate == null)) {
                this.onEndSaveNoteForWindows8Delegate = new System.ServiceModel.ClientBase<eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap>.EndOperationDelegate(this.OnEndSaveNoteForWindows8);
            }
            if ((this.onSaveNoteForWindows8CompletedDelegate == null)) {
                this.onSaveNoteForWindows8CompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveNoteForWindows8Completed);
            }
            base.InvokeAsync(this.onBeginSaveNoteForWindows8Delegate, new object[] {
                        NoteDocument}, this.onEndSaveNoteForWindows8Delegate, this.onSaveNoteForWindows8CompletedDelegate, userState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap.BeginSaveNoteForSilverlight(eBook.ServiceMeetingUploadNote.SaveNoteForSilverlightRequest request, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginSaveNoteForSilverlight(request, callback, asyncState);
        }
          
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private System.IAsyncResult BeginSaveNoteForSilverlight(System.Xml.Linq.XElement NoteDocument, System.AsyncCallback callback, object asyncState) {
            eBook.ServiceMeetingUploadNote.SaveNoteForSilverlightRequest inValue = new eBook.ServiceMeetingUploadNote.SaveNoteForSilverlightRequest();
            inValue.Body = new eBook.ServiceMeetingUploadNote.SaveNoteForSilverlightRequestBody();
            inValue.Body.NoteDocument = NoteDocument;
            return ((eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap)(this)).BeginSaveNoteForSilverlight(inValue, callback, asyncState);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        eBook.ServiceMeetingUploadNote.SaveNoteForSilverlightResponse eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap.EndSaveNoteForSilverlight(System.IAsyncResult result) {
            return base.Channel.EndSaveNoteForSilverlight(result);
        }
        
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        private bool EndSaveNoteForSilverlight(System.IAsyncResult result) {
            eBook.ServiceMeetingUploadNote.SaveNoteForSilverlightResponse retVal = ((eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap)(this)).EndSaveNoteForSilverlight(result);
            return retVal.Body.SaveNoteForSilverlightResult;
        }
        
        private System.IAsyncResult OnBeginSaveNoteForSilverlight(object[] inValues, System.AsyncCallback callback, object asyncState) {
            System.Xml.Linq.XElement NoteDocument = ((System.Xml.Linq.XElement)(inValues[0]));
            return this.BeginSaveNoteForSilverlight(NoteDocument, callback, asyncState);
        }

        private object[] OnEndSaveNoteForSilverlight(System.IAsyncResult result) {
            bool retVal = this.EndSaveNoteForSilverlight(result);
            return new object[] {
                    retVal};
        }

        private void OnSaveNoteForSilverlightCompleted(object state) {
            if ((this.SaveNoteForSilverlightCompleted != null)) {
                System.ServiceModel.ClientBase<eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.SaveNoteForSilverlightCompleted(this, new SaveNoteForSilverlightCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }

        public void SaveNoteForSilverlightAsync(System.Xml.Linq.XElement NoteDocument) {
            this.SaveNoteForSilverlightAsync(NoteDocument, null);
        }
        
        public void SaveNoteForSilverlightAsync(System.Xml.Linq.XElement NoteDocument, object userState) {
            if ((this.onBeginSaveNoteForSilverlightDelegate == null)) {
                this.onBeginSaveNoteForSilverlightDelegate = new System.ServiceModel.ClientBase<eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap>.BeginOperationDelegate(this.OnBeginSaveNoteForSilverlight);
            }
            if ((this.onEndSaveNoteForSilverlightDelegate == null)) {
                this.onEndSaveNoteForSilverlightDelegate = new System.ServiceModel.ClientBase<eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap>.EndOperationDelegate(this.OnEndSaveNoteForSilverlight);
            }
            if ((this.onSaveNoteForSilverlightCompletedDelegate == null)) {
                this.onSaveNoteForSilverlightCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnSaveNoteForSilverlightCompleted);
            }
            base.InvokeAsync(this.onBeginSaveNoteForSilverlightDelegate, new object[] {
                        NoteDocument}, this.onEndSaveNoteForSilverlightDelegate, this.onSaveNoteForSilverlightCompletedDelegate, userState);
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
                System.ServiceModel.ClientBase<eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.OpenCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
            
        /// <summary>
        /// 异步打开（开始但不等待方法的完成）此通道。
        /// </summary>
        public void OpenAsync() {
            this.OpenAsync(null);
        }
        
        /// <summary>
        /// 异步打开（开始但不等待方法的完成）此通道。
        /// </summary>
        public void OpenAsync(object userState) {
            if ((this.onBeginOpenDelegate == null)) {
                this.onBeginOpenDelegate = new System.ServiceModel.ClientBase<eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap>.BeginOperationDelegate(this.OnBeginOpen);
            }
            if ((this.onEndOpenDelegate == null)) {
                this.onEndOpenDelegate = new System.ServiceModel.ClientBase<eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap>.EndOperationDelegate(this.OnEndOpen);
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
                System.ServiceModel.ClientBase<eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.CloseCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// 异步关闭（开始但不等待方法的完成）此通道。
        /// </summary>
        public void CloseAsync() {
            this.CloseAsync(null);
        }
        
        /// <summary>
        /// 异步关闭（开始但不等待方法的完成）此通道。
        /// </summary>
        public void CloseAsync(object userState) {
            if ((this.onBeginCloseDelegate == null)) {
                this.onBeginCloseDelegate = new System.ServiceModel.ClientBase<eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap>.BeginOperationDelegate(this.OnBeginClose);
            }
            if ((this.onEndCloseDelegate == null)) {
                this.onEndCloseDelegate = new System.ServiceModel.ClientBase<eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap>.EndOperationDelegate(this.OnEndClose);
            }
            if ((this.onCloseCompletedDelegate == null)) {
                this.onCloseCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCloseCompleted);
            }
            base.InvokeAsync(this.onBeginCloseDelegate, null, this.onEndCloseDelegate, this.onCloseCompletedDelegate, userState);
        }

        protected override eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap CreateChannel() {
            return new NoteUploadServiceSoapClientChannel(this);
        }
        
        private class NoteUploadServiceSoapClientChannel : System.ServiceModel.ClientBase<eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap>.ChannelBase<eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap>, eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap {
            
            public NoteUploadServiceSoapClientChannel(System.ServiceModel.ClientBase<eBook.ServiceMeetingUploadNote.NoteUploadServiceSoap> client) : 
                    base(client) {
            }
            
            public System.IAsyncResult BeginHelloWorld(eBook.ServiceMeetingUploadNote.HelloWorldRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("HelloWorld", _args, callback, asyncState);
                return _result;
            }
            
            public eBook.ServiceMeetingUploadNote.HelloWorldResponse EndHelloWorld(System.IAsyncResult result) {
                object[] _args = new object[0];
                eBook.ServiceMeetingUploadNote.HelloWorldResponse _result = ((eBook.ServiceMeetingUploadNote.HelloWorldResponse)(base.EndInvoke("HelloWorld", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginSaveNoteForWindows8ByString(eBook.ServiceMeetingUploadNote.SaveNoteForWindows8ByStringRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("SaveNoteForWindows8ByString", _args, callback, asyncState);
                return _result;
            }
            
            public eBook.ServiceMeetingUploadNote.SaveNoteForWindows8ByStringResponse EndSaveNoteForWindows8ByString(System.IAsyncResult result) {
                object[] _args = new object[0];
                eBook.ServiceMeetingUploadNote.SaveNoteForWindows8ByStringResponse _result = ((eBook.ServiceMeetingUploadNote.SaveNoteForWindows8ByStringResponse)(base.EndInvoke("SaveNoteForWindows8ByString", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginSaveNoteForSilverlightByString(eBook.ServiceMeetingUploadNote.SaveNoteForSilverlightByStringRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("SaveNoteForSilverlightByString", _args, callback, asyncState);
                return _result;
            }
            
            public eBook.ServiceMeetingUploadNote.SaveNoteForSilverlightByStringResponse EndSaveNoteForSilverlightByString(System.IAsyncResult result) {
                object[] _args = new object[0];
                eBook.ServiceMeetingUploadNote.SaveNoteForSilverlightByStringResponse _result = ((eBook.ServiceMeetingUploadNote.SaveNoteForSilverlightByStringResponse)(base.EndInvoke("SaveNoteForSilverlightByString", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginSaveNoteForWindows8(eBook.ServiceMeetingUploadNote.SaveNoteForWindows8Request request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("SaveNoteForWindows8", _args, callback, asyncState);
                return _result;
            }
            
            public eBook.ServiceMeetingUploadNote.SaveNoteForWindows8Response EndSaveNoteForWindows8(System.IAsyncResult result) {
                object[] _args = new object[0];
                eBook.ServiceMeetingUploadNote.SaveNoteForWindows8Response _result = ((eBook.ServiceMeetingUploadNote.SaveNoteForWindows8Response)(base.EndInvoke("SaveNoteForWindows8", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginSaveNoteForSilverlight(eBook.ServiceMeetingUploadNote.SaveNoteForSilverlightRequest request, System.AsyncCallback callback, object asyncState) {
                object[] _args = new object[1];
                _args[0] = request;
                System.IAsyncResult _result = base.BeginInvoke("SaveNoteForSilverlight", _args, callback, asyncState);
                return _result;
            }
            
            public eBook.ServiceMeetingUploadNote.SaveNoteForSilverlightResponse EndSaveNoteForSilverlight(System.IAsyncResult result) {
                object[] _args = new object[0];
                eBook.ServiceMeetingUploadNote.SaveNoteForSilverlightResponse _result = ((eBook.ServiceMeetingUploadNote.SaveNoteForSilverlightResponse)(base.EndInvoke("SaveNoteForSilverlight", _args, result)));
                return _result;
            }
        }
    }
}
