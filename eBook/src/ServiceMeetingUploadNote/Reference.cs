namespace eBook.ServiceMeetingUploadNote {
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class HelloWorldRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="HelloWorld", Namespace="http://tempuri.org/", Order=0)]
        public eBook.ServiceMeetingUploadNote.HelloWorldRequestBody Body;
        
        public HelloWorldRequest() {
        }
        
        public HelloWorldRequest(eBook.ServiceMeetingUploadNote.HelloWorldRequestBody Body) {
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
        public eBook.ServiceMeetingUploadNote.HelloWorldResponseBody Body;
        
        public HelloWorldResponse() {
        }
        
        public HelloWorldResponse(eBook.ServiceMeetingUploadNote.HelloWorldResponseBody Body) {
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
    public class SaveNoteForWindows8ByStringRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="SaveNoteForWindows8ByString", Namespace="http://tempuri.org/", Order=0)]
        public eBook.ServiceMeetingUploadNote.SaveNoteForWindows8ByStringRequestBody Body;
        
        public SaveNoteForWindows8ByStringRequest() {
        }
        
        public SaveNoteForWindows8ByStringRequest(eBook.ServiceMeetingUploadNote.SaveNoteForWindows8ByStringRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public class SaveNoteForWindows8ByStringRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string DocumentString;
        
        public SaveNoteForWindows8ByStringRequestBody() {
        }
        
        public SaveNoteForWindows8ByStringRequestBody(string DocumentString) {
            this.DocumentString = DocumentString;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class SaveNoteForWindows8ByStringResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="SaveNoteForWindows8ByStringResponse", Namespace="http://tempuri.org/", Order=0)]
        public eBook.ServiceMeetingUploadNote.SaveNoteForWindows8ByStringResponseBody Body;
        
        public SaveNoteForWindows8ByStringResponse() {
        }
        
        public SaveNoteForWindows8ByStringResponse(eBook.ServiceMeetingUploadNote.SaveNoteForWindows8ByStringResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public class SaveNoteForWindows8ByStringResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public bool SaveNoteForWindows8ByStringResult;
        
        public SaveNoteForWindows8ByStringResponseBody() {
        }
        
        public SaveNoteForWindows8ByStringResponseBody(bool SaveNoteForWindows8ByStringResult) {
            this.SaveNoteForWindows8ByStringResult = SaveNoteForWindows8ByStringResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class SaveNoteForSilverlightByStringRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="SaveNoteForSilverlightByString", Namespace="http://tempuri.org/", Order=0)]
        public eBook.ServiceMeetingUploadNote.SaveNoteForSilverlightByStringRequestBody Body;
        
        public SaveNoteForSilverlightByStringRequest() {
        }
        
        public SaveNoteForSilverlightByStringRequest(eBook.ServiceMeetingUploadNote.SaveNoteForSilverlightByStringRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public class SaveNoteForSilverlightByStringRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public string DocumentString;
        
        public SaveNoteForSilverlightByStringRequestBody() {
        }
        
        public SaveNoteForSilverlightByStringRequestBody(string DocumentString) {
            this.DocumentString = DocumentString;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class SaveNoteForSilverlightByStringResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="SaveNoteForSilverlightByStringResponse", Namespace="http://tempuri.org/", Order=0)]
        public eBook.ServiceMeetingUploadNote.SaveNoteForSilverlightByStringResponseBody Body;
        
        public SaveNoteForSilverlightByStringResponse() {
        }
        
        public SaveNoteForSilverlightByStringResponse(eBook.ServiceMeetingUploadNote.SaveNoteForSilverlightByStringResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public class SaveNoteForSilverlightByStringResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public bool SaveNoteForSilverlightByStringResult;
        
        public SaveNoteForSilverlightByStringResponseBody() {
        }
        
        public SaveNoteForSilverlightByStringResponseBody(bool SaveNoteForSilverlightByStringResult) {
            this.SaveNoteForSilverlightByStringResult = SaveNoteForSilverlightByStringResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class SaveNoteForWindows8Request {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="SaveNoteForWindows8", Namespace="http://tempuri.org/", Order=0)]
        public eBook.ServiceMeetingUploadNote.SaveNoteForWindows8RequestBody Body;
        
        public SaveNoteForWindows8Request() {
        }
        
        public SaveNoteForWindows8Request(eBook.ServiceMeetingUploadNote.SaveNoteForWindows8RequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public class SaveNoteForWindows8RequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public System.Xml.Linq.XElement NoteDocument;
        
        public SaveNoteForWindows8RequestBody() {
        }
        
        public SaveNoteForWindows8RequestBody(System.Xml.Linq.XElement NoteDocument) {
            this.NoteDocument = NoteDocument;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class SaveNoteForWindows8Response {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="SaveNoteForWindows8Response", Namespace="http://tempuri.org/", Order=0)]
        public eBook.ServiceMeetingUploadNote.SaveNoteForWindows8ResponseBody Body;
        
        public SaveNoteForWindows8Response() {
        }
        
        public SaveNoteForWindows8Response(eBook.ServiceMeetingUploadNote.SaveNoteForWindows8ResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public class SaveNoteForWindows8ResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public bool SaveNoteForWindows8Result;
        
        public SaveNoteForWindows8ResponseBody() {
        }
        
        public SaveNoteForWindows8ResponseBody(bool SaveNoteForWindows8Result) {
            this.SaveNoteForWindows8Result = SaveNoteForWindows8Result;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class SaveNoteForSilverlightRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="SaveNoteForSilverlight", Namespace="http://tempuri.org/", Order=0)]
        public eBook.ServiceMeetingUploadNote.SaveNoteForSilverlightRequestBody Body;
        
        public SaveNoteForSilverlightRequest() {
        }
        
        public SaveNoteForSilverlightRequest(eBook.ServiceMeetingUploadNote.SaveNoteForSilverlightRequestBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public class SaveNoteForSilverlightRequestBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(EmitDefaultValue=false, Order=0)]
        public System.Xml.Linq.XElement NoteDocument;
        
        public SaveNoteForSilverlightRequestBody() {
        }
        
        public SaveNoteForSilverlightRequestBody(System.Xml.Linq.XElement NoteDocument) {
            this.NoteDocument = NoteDocument;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class SaveNoteForSilverlightResponse {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Name="SaveNoteForSilverlightResponse", Namespace="http://tempuri.org/", Order=0)]
        public eBook.ServiceMeetingUploadNote.SaveNoteForSilverlightResponseBody Body;
        
        public SaveNoteForSilverlightResponse() {
        }
        
        public SaveNoteForSilverlightResponse(eBook.ServiceMeetingUploadNote.SaveNoteForSilverlightResponseBody Body) {
            this.Body = Body;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
    [System.Runtime.Serialization.DataContractAttribute(Namespace="http://tempuri.org/")]
    public class SaveNoteForSilverlightResponseBody {
        
        [System.Runtime.Serialization.DataMemberAttribute(Order=0)]
        public bool SaveNoteForSilverlightResult;
        
        public SaveNoteForSilverlightResponseBody() {
        }
        
        public SaveNoteForSilverlightResponseBody(bool SaveNoteForSilverlightResult) {
            this.SaveNoteForSilverlightResult = SaveNoteForSilverlightResult;
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class HelloWorldCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public HelloWorldCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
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
    public class SaveNoteForWindows8ByStringCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public SaveNoteForWindows8ByStringCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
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
    public class SaveNoteForSilverlightByStringCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public SaveNoteForSilverlightByStringCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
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
    public class SaveNoteForWindows8CompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public SaveNoteForWindows8CompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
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
    public class SaveNoteForSilverlightCompletedEventArgs : System.ComponentModel.AsyncCompletedEventArgs {
        
        private object[] results;
        
        public SaveNoteForSilverlightCompletedEventArgs(object[] results, System.Exception exception, bool cancelled, object userState) : 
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
}
