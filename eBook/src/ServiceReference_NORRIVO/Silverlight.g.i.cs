using System;
using System.Net;
using System.Xml.Linq;
using System.CodeDom.Compiler;
using System.Windows;
using System.ComponentModel;
using System.ServiceModel.Channels;
using eBook.ServiceReference_NORRIVO;

namespace eBook.ServiceReference_NORRIVO
{
    
    
    /// <summary>
    /// This class implements the strongly-typed interface of the service client.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class SimServiceSoapClient : System.ServiceModel.ClientBase<SimServiceSoap>, SimServiceSoap
    {
        
        private System.ServiceModel.ClientBase<SimServiceSoap>.BeginOperationDelegate onBeginInsertLocalExamRecordDelegate;

        private System.ServiceModel.ClientBase<SimServiceSoap>.EndOperationDelegate onEndInsertLocalExamRecordDelegate;

        private System.Threading.SendOrPostCallback onInsertLocalExamRecordCompletedDelegate;

        private System.ServiceModel.ClientBase<SimServiceSoap>.BeginOperationDelegate onBeginInsertExamRecordDelegate;

        private System.ServiceModel.ClientBase<SimServiceSoap>.EndOperationDelegate onEndInsertExamRecordDelegate;

        private System.Threading.SendOrPostCallback onInsertExamRecordCompletedDelegate;

        private System.ServiceModel.ClientBase<SimServiceSoap>.BeginOperationDelegate onBeginInsertExamRecordXMLDelegate;

        private System.ServiceModel.ClientBase<SimServiceSoap>.EndOperationDelegate onEndInsertExamRecordXMLDelegate;

        private System.Threading.SendOrPostCallback onInsertExamRecordXMLCompletedDelegate;

        private System.ServiceModel.ClientBase<SimServiceSoap>.BeginOperationDelegate onBeginInsertLeranRecordDelegate;

        private System.ServiceModel.ClientBase<SimServiceSoap>.EndOperationDelegate onEndInsertLeranRecordDelegate;

        private System.Threading.SendOrPostCallback onInsertLeranRecordCompletedDelegate;

        private System.ServiceModel.ClientBase<SimServiceSoap>.BeginOperationDelegate onBeginInsertLeranRecordXMLDelegate;

        private System.ServiceModel.ClientBase<SimServiceSoap>.EndOperationDelegate onEndInsertLeranRecordXMLDelegate;

        private System.Threading.SendOrPostCallback onInsertLeranRecordXMLCompletedDelegate;

        private System.ServiceModel.ClientBase<SimServiceSoap>.BeginOperationDelegate onBeginGetMsgDelegate;

        private System.ServiceModel.ClientBase<SimServiceSoap>.EndOperationDelegate onEndGetMsgDelegate;

        private System.Threading.SendOrPostCallback onGetMsgCompletedDelegate;

        private System.ServiceModel.ClientBase<SimServiceSoap>.BeginOperationDelegate onBeginOpenDelegate;

        private System.ServiceModel.ClientBase<SimServiceSoap>.EndOperationDelegate onEndOpenDelegate;

        private System.Threading.SendOrPostCallback onOpenCompletedDelegate;

        private System.ServiceModel.ClientBase<SimServiceSoap>.BeginOperationDelegate onBeginCloseDelegate;

        private System.ServiceModel.ClientBase<SimServiceSoap>.EndOperationDelegate onEndCloseDelegate;

        private System.Threading.SendOrPostCallback onCloseCompletedDelegate;
        
        /// <summary>
        /// Implements the constructor of the client class.
        /// </summary>
        public SimServiceSoapClient()
        {
        }
        
        // WCF on .NET has no ClientBase(string endpointConfigurationName, ...) and reads no
        // ServiceReferences.ClientConfig (none ships with the program, whose callers all pass a
        // Binding and an EndpointAddress); these stay for the Silverlight build only.
#if SILVERLIGHT
        /// <summary>
        /// Implements the constructor of the client class.
        /// </summary>
        /// <param name="endpointConfigurationName">
        /// The endpoint name.
        /// </param>
        public SimServiceSoapClient(string endpointConfigurationName) : 
                base(endpointConfigurationName)
        {
        }
        
        /// <summary>
        /// Implements the constructor of the client class.
        /// </summary>
        /// <param name="endpointConfigurationName">
        /// The endpoint name.
        /// </param>
        /// <param name="remoteAddress">
        /// The remote address.
        /// </param>
        public SimServiceSoapClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }
        
        /// <summary>
        /// Implements the constructor of the client class.
        /// </summary>
        /// <param name="endpointConfigurationName">
        /// The endpoint name.
        /// </param>
        /// <param name="remoteAddress">
        /// The remote address.
        /// </param>
        public SimServiceSoapClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress)
        {
        }
#endif
        
        /// <summary>
        /// Implements the constructor of the client class.
        /// </summary>
        /// <param name="binding">
        /// The binding to be used to configure the client.
        /// </param>
        /// <param name="remoteAddress">
        /// The remote address.
        /// </param>
        public SimServiceSoapClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress)
        {
        }
        
        /// <summary>
        /// Gets or sets the HTTP cookie container for the client.
        /// </summary>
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
                    throw new System.InvalidOperationException("無法設定 CookieContainer。請確定繫結包含 HttpCookieContainerBindingElement。");
                }
            }
        }
        
        /// <summary>
        /// Occurs when the InsertLocalExamRecord operation completes.
        /// </summary>
        public event System.EventHandler<InsertLocalExamRecordCompletedEventArgs> InsertLocalExamRecordCompleted;
        
        /// <summary>
        /// Occurs when the InsertExamRecord operation completes.
        /// </summary>
        public event System.EventHandler<InsertExamRecordCompletedEventArgs> InsertExamRecordCompleted;
        
        /// <summary>
        /// Occurs when the InsertExamRecordXML operation completes.
        /// </summary>
        public event System.EventHandler<InsertExamRecordXMLCompletedEventArgs> InsertExamRecordXMLCompleted;
        
        /// <summary>
        /// Occurs when the InsertLeranRecord operation completes.
        /// </summary>
        public event System.EventHandler<InsertLeranRecordCompletedEventArgs> InsertLeranRecordCompleted;
        
        /// <summary>
        /// Occurs when the InsertLeranRecordXML operation completes.
        /// </summary>
        public event System.EventHandler<InsertLeranRecordXMLCompletedEventArgs> InsertLeranRecordXMLCompleted;
        
        /// <summary>
        /// Occurs when the GetMsg operation completes.
        /// </summary>
        public event System.EventHandler<GetMsgCompletedEventArgs> GetMsgCompleted;
        
        /// <summary>
        /// Occurs when the Open operation completes.
        /// </summary>
        public event System.EventHandler<AsyncCompletedEventArgs> OpenCompleted;
        
        /// <summary>
        /// Occurs when the Close operation completes.
        /// </summary>
        public event System.EventHandler<AsyncCompletedEventArgs> CloseCompleted;
        
        /// <summary>
        /// Implements the asynchronous pattern using a <see cref="T:System.IAsyncResult"/> return value.
        /// </summary>
        /// <param name="SimExamStep">
        /// The value of the "SimExamStep" member
        /// </param>
        /// <param name="callback">
        /// The callback to be invoked when the operation completes.
        /// </param>
        /// <param name="asyncState">
        /// The service-specific asynchronous state.
        /// </param>
        /// <returns>
        /// A <see cref="T:System.IAsyncResult"/> instance that references the asynchronous operation.
        /// </returns>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SimServiceSoap.BeginInsertLocalExamRecord(ArrayOfXElement SimExamStep, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginInsertLocalExamRecord(SimExamStep, callback, asyncState);
        }
        
        /// <summary>
        /// Ends an asynchronous operation started by a call to <see cref="M:SimServiceSoapClient.SimServiceSoap.BeginInsertLocalExamRecord(SimExamStep,object,object)" />.
        /// </summary>
        /// <param name="result">
        /// A <see cref="T:System.IAsyncResult"/> instance returned by a call to 
        ///            a BeginInsertLocalExamRecord method.
        /// </param>
        /// <returns>
        /// The value of the "InsertLocalExamRecordResult" member
        /// </returns>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        bool SimServiceSoap.EndInsertLocalExamRecord(System.IAsyncResult result)
        {
            return base.Channel.EndInsertLocalExamRecord(result);
        }
        
        private System.IAsyncResult OnBeginInsertLocalExamRecord(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            ArrayOfXElement SimExamStep = ((ArrayOfXElement)(inValues[0]));
            return ((SimServiceSoap)(this)).BeginInsertLocalExamRecord(SimExamStep, callback, asyncState);
        }
        
        private object[] OnEndInsertLocalExamRecord(System.IAsyncResult result)
        {
            bool retVal = ((SimServiceSoap)(this)).EndInsertLocalExamRecord(result);
            return new object[] {
                    retVal};
        }
        
        private void OnInsertLocalExamRecordCompleted(object state)
        {
            if ((this.InsertLocalExamRecordCompleted != null)) {
                System.ServiceModel.ClientBase<SimServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SimServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.InsertLocalExamRecordCompleted(this, new InsertLocalExamRecordCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Implements the "Asynchronous Programming Model" (APM) using the event-based asynchronous pattern.
        /// </summary>
        /// <param name="SimExamStep">
        /// The value of the "SimExamStep" member
        /// </param>
        public void InsertLocalExamRecordAsync(ArrayOfXElement SimExamStep)
        {
            this.InsertLocalExamRecordAsync(SimExamStep, null);
        }
        
        /// <summary>
        /// Implements the "Asynchronous Programming Model" (APM) using the event-based asynchronous pattern.
        /// </summary>
        /// <param name="SimExamStep">
        /// The value of the "SimExamStep" member
        /// </param>
        /// <param name="userState">
        /// The asynchronous state object for the operation.
        /// </param>
        public void InsertLocalExamRecordAsync(ArrayOfXElement SimExamStep, object userState)
        {
            if ((this.onBeginInsertLocalExamRecordDelegate == null)) {
                this.onBeginInsertLocalExamRecordDelegate = new System.ServiceModel.ClientBase<SimServiceSoap>.BeginOperationDelegate(this.OnBeginInsertLocalExamRecord);
            }
            if ((this.onEndInsertLocalExamRecordDelegate == null)) {
                this.onEndInsertLocalExamRecordDelegate = new System.ServiceModel.ClientBase<SimServiceSoap>.EndOperationDelegate(this.OnEndInsertLocalExamRecord);
            }
            if ((this.onInsertLocalExamRecordCompletedDelegate == null)) {
                this.onInsertLocalExamRecordCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnInsertLocalExamRecordCompleted);
            }
            base.InvokeAsync(this.onBeginInsertLocalExamRecordDelegate, new object[] {
                        SimExamStep}, this.onEndInsertLocalExamRecordDelegate, this.onInsertLocalExamRecordCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Implements the asynchronous pattern using a <see cref="T:System.IAsyncResult"/> return value.
        /// </summary>
        /// <param name="SimExamStep">
        /// The value of the "SimExamStep" member
        /// </param>
        /// <param name="callback">
        /// The callback to be invoked when the operation completes.
        /// </param>
        /// <param name="asyncState">
        /// The service-specific asynchronous state.
        /// </param>
        /// <returns>
        /// A <see cref="T:System.IAsyncResult"/> instance that references the asynchronous operation.
        /// </returns>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SimServiceSoap.BeginInsertExamRecord(ArrayOfXElement SimExamStep, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginInsertExamRecord(SimExamStep, callback, asyncState);
        }
        
        /// <summary>
        /// Ends an asynchronous operation started by a call to <see cref="M:SimServiceSoapClient.SimServiceSoap.BeginInsertExamRecord(SimExamStep,object,object)" />.
        /// </summary>
        /// <param name="result">
        /// A <see cref="T:System.IAsyncResult"/> instance returned by a call to 
        ///            a BeginInsertExamRecord method.
        /// </param>
        /// <returns>
        /// The value of the "InsertExamRecordResult" member
        /// </returns>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        bool SimServiceSoap.EndInsertExamRecord(System.IAsyncResult result)
        {
            return base.Channel.EndInsertExamRecord(result);
        }
        
        private System.IAsyncResult OnBeginInsertExamRecord(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            ArrayOfXElement SimExamStep = ((ArrayOfXElement)(inValues[0]));
            return ((SimServiceSoap)(this)).BeginInsertExamRecord(SimExamStep, callback, asyncState);
        }
        
        private object[] OnEndInsertExamRecord(System.IAsyncResult result)
        {
            bool retVal = ((SimServiceSoap)(this)).EndInsertExamRecord(result);
            return new object[] {
                    retVal};
        }
        
        private void OnInsertExamRecordCompleted(object state)
        {
            if ((this.InsertExamRecordCompleted != null)) {
                System.ServiceModel.ClientBase<SimServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SimServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.InsertExamRecordCompleted(this, new InsertExamRecordCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Implements the "Asynchronous Programming Model" (APM) using the event-based asynchronous pattern.
        /// </summary>
        /// <param name="SimExamStep">
        /// The value of the "SimExamStep" member
        /// </param>
        public void InsertExamRecordAsync(ArrayOfXElement SimExamStep)
        {
            this.InsertExamRecordAsync(SimExamStep, null);
        }
        
        /// <summary>
        /// Implements the "Asynchronous Programming Model" (APM) using the event-based asynchronous pattern.
        /// </summary>
        /// <param name="SimExamStep">
        /// The value of the "SimExamStep" member
        /// </param>
        /// <param name="userState">
        /// The asynchronous state object for the operation.
        /// </param>
        public void InsertExamRecordAsync(ArrayOfXElement SimExamStep, object userState)
        {
            if ((this.onBeginInsertExamRecordDelegate == null)) {
                this.onBeginInsertExamRecordDelegate = new System.ServiceModel.ClientBase<SimServiceSoap>.BeginOperationDelegate(this.OnBeginInsertExamRecord);
            }
            if ((this.onEndInsertExamRecordDelegate == null)) {
                this.onEndInsertExamRecordDelegate = new System.ServiceModel.ClientBase<SimServiceSoap>.EndOperationDelegate(this.OnEndInsertExamRecord);
            }
            if ((this.onInsertExamRecordCompletedDelegate == null)) {
                this.onInsertExamRecordCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnInsertExamRecordCompleted);
            }
            base.InvokeAsync(this.onBeginInsertExamRecordDelegate, new object[] {
                        SimExamStep}, this.onEndInsertExamRecordDelegate, this.onInsertExamRecordCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Implements the asynchronous pattern using a <see cref="T:System.IAsyncResult"/> return value.
        /// </summary>
        /// <param name="doc">
        /// The value of the "doc" member
        /// </param>
        /// <param name="callback">
        /// The callback to be invoked when the operation completes.
        /// </param>
        /// <param name="asyncState">
        /// The service-specific asynchronous state.
        /// </param>
        /// <returns>
        /// A <see cref="T:System.IAsyncResult"/> instance that references the asynchronous operation.
        /// </returns>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SimServiceSoap.BeginInsertExamRecordXML(System.Xml.Linq.XElement doc, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginInsertExamRecordXML(doc, callback, asyncState);
        }
        
        /// <summary>
        /// Ends an asynchronous operation started by a call to <see cref="M:SimServiceSoapClient.SimServiceSoap.BeginInsertExamRecordXML(doc,object,object)" />.
        /// </summary>
        /// <param name="result">
        /// A <see cref="T:System.IAsyncResult"/> instance returned by a call to 
        ///            a BeginInsertExamRecordXML method.
        /// </param>
        /// <returns>
        /// The value of the "InsertExamRecordXMLResult" member
        /// </returns>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        bool SimServiceSoap.EndInsertExamRecordXML(System.IAsyncResult result)
        {
            return base.Channel.EndInsertExamRecordXML(result);
        }
        
        private System.IAsyncResult OnBeginInsertExamRecordXML(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            System.Xml.Linq.XElement doc = ((System.Xml.Linq.XElement)(inValues[0]));
            return ((SimServiceSoap)(this)).BeginInsertExamRecordXML(doc, callback, asyncState);
        }
        
        private object[] OnEndInsertExamRecordXML(System.IAsyncResult result)
        {
            bool retVal = ((SimServiceSoap)(this)).EndInsertExamRecordXML(result);
            return new object[] {
                    retVal};
        }
        
        private void OnInsertExamRecordXMLCompleted(object state)
        {
            if ((this.InsertExamRecordXMLCompleted != null)) {
                System.ServiceModel.ClientBase<SimServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SimServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.InsertExamRecordXMLCompleted(this, new InsertExamRecordXMLCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Implements the "Asynchronous Programming Model" (APM) using the event-based asynchronous pattern.
        /// </summary>
        /// <param name="doc">
        /// The value of the "doc" member
        /// </param>
        public void InsertExamRecordXMLAsync(System.Xml.Linq.XElement doc)
        {
            this.InsertExamRecordXMLAsync(doc, null);
        }
        
        /// <summary>
        /// Implements the "Asynchronous Programming Model" (APM) using the event-based asynchronous pattern.
        /// </summary>
        /// <param name="doc">
        /// The value of the "doc" member
        /// </param>
        /// <param name="userState">
        /// The asynchronous state object for the operation.
        /// </param>
        public void InsertExamRecordXMLAsync(System.Xml.Linq.XElement doc, object userState)
        {
            if ((this.onBeginInsertExamRecordXMLDelegate == null)) {
                this.onBeginInsertExamRecordXMLDelegate = new System.ServiceModel.ClientBase<SimServiceSoap>.BeginOperationDelegate(this.OnBeginInsertExamRecordXML);
            }
            if ((this.onEndInsertExamRecordXMLDelegate == null)) {
                this.onEndInsertExamRecordXMLDelegate = new System.ServiceModel.ClientBase<SimServiceSoap>.EndOperationDelegate(this.OnEndInsertExamRecordXML);
            }
            if ((this.onInsertExamRecordXMLCompletedDelegate == null)) {
                this.onInsertExamRecordXMLCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnInsertExamRecordXMLCompleted);
            }
            base.InvokeAsync(this.onBeginInsertExamRecordXMLDelegate, new object[] {
                        doc}, this.onEndInsertExamRecordXMLDelegate, this.onInsertExamRecordXMLCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Implements the asynchronous pattern using a <see cref="T:System.IAsyncResult"/> return value.
        /// </summary>
        /// <param name="SimExamStep">
        /// The value of the "SimExamStep" member
        /// </param>
        /// <param name="callback">
        /// The callback to be invoked when the operation completes.
        /// </param>
        /// <param name="asyncState">
        /// The service-specific asynchronous state.
        /// </param>
        /// <returns>
        /// A <see cref="T:System.IAsyncResult"/> instance that references the asynchronous operation.
        /// </returns>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SimServiceSoap.BeginInsertLeranRecord(ArrayOfXElement SimExamStep, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginInsertLeranRecord(SimExamStep, callback, asyncState);
        }
        
        /// <summary>
        /// Ends an asynchronous operation started by a call to <see cref="M:SimServiceSoapClient.SimServiceSoap.BeginInsertLeranRecord(SimExamStep,object,object)" />.
        /// </summary>
        /// <param name="result">
        /// A <see cref="T:System.IAsyncResult"/> instance returned by a call to 
        ///            a BeginInsertLeranRecord method.
        /// </param>
        /// <returns>
        /// The value of the "InsertLeranRecordResult" member
        /// </returns>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        bool SimServiceSoap.EndInsertLeranRecord(System.IAsyncResult result)
        {
            return base.Channel.EndInsertLeranRecord(result);
        }
        
        private System.IAsyncResult OnBeginInsertLeranRecord(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            ArrayOfXElement SimExamStep = ((ArrayOfXElement)(inValues[0]));
            return ((SimServiceSoap)(this)).BeginInsertLeranRecord(SimExamStep, callback, asyncState);
        }
        
        private object[] OnEndInsertLeranRecord(System.IAsyncResult result)
        {
            bool retVal = ((SimServiceSoap)(this)).EndInsertLeranRecord(result);
            return new object[] {
                    retVal};
        }
        
        private void OnInsertLeranRecordCompleted(object state)
        {
            if ((this.InsertLeranRecordCompleted != null)) {
                System.ServiceModel.ClientBase<SimServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SimServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.InsertLeranRecordCompleted(this, new InsertLeranRecordCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Implements the "Asynchronous Programming Model" (APM) using the event-based asynchronous pattern.
        /// </summary>
        /// <param name="SimExamStep">
        /// The value of the "SimExamStep" member
        /// </param>
        public void InsertLeranRecordAsync(ArrayOfXElement SimExamStep)
        {
            this.InsertLeranRecordAsync(SimExamStep, null);
        }
        
        /// <summary>
        /// Implements the "Asynchronous Programming Model" (APM) using the event-based asynchronous pattern.
        /// </summary>
        /// <param name="SimExamStep">
        /// The value of the "SimExamStep" member
        /// </param>
        /// <param name="userState">
        /// The asynchronous state object for the operation.
        /// </param>
        public void InsertLeranRecordAsync(ArrayOfXElement SimExamStep, object userState)
        {
            if ((this.onBeginInsertLeranRecordDelegate == null)) {
                this.onBeginInsertLeranRecordDelegate = new System.ServiceModel.ClientBase<SimServiceSoap>.BeginOperationDelegate(this.OnBeginInsertLeranRecord);
            }
            if ((this.onEndInsertLeranRecordDelegate == null)) {
                this.onEndInsertLeranRecordDelegate = new System.ServiceModel.ClientBase<SimServiceSoap>.EndOperationDelegate(this.OnEndInsertLeranRecord);
            }
            if ((this.onInsertLeranRecordCompletedDelegate == null)) {
                this.onInsertLeranRecordCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnInsertLeranRecordCompleted);
            }
            base.InvokeAsync(this.onBeginInsertLeranRecordDelegate, new object[] {
                        SimExamStep}, this.onEndInsertLeranRecordDelegate, this.onInsertLeranRecordCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Implements the asynchronous pattern using a <see cref="T:System.IAsyncResult"/> return value.
        /// </summary>
        /// <param name="doc">
        /// The value of the "doc" member
        /// </param>
        /// <param name="callback">
        /// The callback to be invoked when the operation completes.
        /// </param>
        /// <param name="asyncState">
        /// The service-specific asynchronous state.
        /// </param>
        /// <returns>
        /// A <see cref="T:System.IAsyncResult"/> instance that references the asynchronous operation.
        /// </returns>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SimServiceSoap.BeginInsertLeranRecordXML(System.Xml.Linq.XElement doc, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginInsertLeranRecordXML(doc, callback, asyncState);
        }
        
        /// <summary>
        /// Ends an asynchronous operation started by a call to <see cref="M:SimServiceSoapClient.SimServiceSoap.BeginInsertLeranRecordXML(doc,object,object)" />.
        /// </summary>
        /// <param name="result">
        /// A <see cref="T:System.IAsyncResult"/> instance returned by a call to 
        ///            a BeginInsertLeranRecordXML method.
        /// </param>
        /// <returns>
        /// The value of the "InsertLeranRecordXMLResult" member
        /// </returns>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        bool SimServiceSoap.EndInsertLeranRecordXML(System.IAsyncResult result)
        {
            return base.Channel.EndInsertLeranRecordXML(result);
        }
        
        private System.IAsyncResult OnBeginInsertLeranRecordXML(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            System.Xml.Linq.XElement doc = ((System.Xml.Linq.XElement)(inValues[0]));
            return ((SimServiceSoap)(this)).BeginInsertLeranRecordXML(doc, callback, asyncState);
        }
        
        private object[] OnEndInsertLeranRecordXML(System.IAsyncResult result)
        {
            bool retVal = ((SimServiceSoap)(this)).EndInsertLeranRecordXML(result);
            return new object[] {
                    retVal};
        }
        
        private void OnInsertLeranRecordXMLCompleted(object state)
        {
            if ((this.InsertLeranRecordXMLCompleted != null)) {
                System.ServiceModel.ClientBase<SimServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SimServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.InsertLeranRecordXMLCompleted(this, new InsertLeranRecordXMLCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Implements the "Asynchronous Programming Model" (APM) using the event-based asynchronous pattern.
        /// </summary>
        /// <param name="doc">
        /// The value of the "doc" member
        /// </param>
        public void InsertLeranRecordXMLAsync(System.Xml.Linq.XElement doc)
        {
            this.InsertLeranRecordXMLAsync(doc, null);
        }
        
        /// <summary>
        /// Implements the "Asynchronous Programming Model" (APM) using the event-based asynchronous pattern.
        /// </summary>
        /// <param name="doc">
        /// The value of the "doc" member
        /// </param>
        /// <param name="userState">
        /// The asynchronous state object for the operation.
        /// </param>
        public void InsertLeranRecordXMLAsync(System.Xml.Linq.XElement doc, object userState)
        {
            if ((this.onBeginInsertLeranRecordXMLDelegate == null)) {
                this.onBeginInsertLeranRecordXMLDelegate = new System.ServiceModel.ClientBase<SimServiceSoap>.BeginOperationDelegate(this.OnBeginInsertLeranRecordXML);
            }
            if ((this.onEndInsertLeranRecordXMLDelegate == null)) {
                this.onEndInsertLeranRecordXMLDelegate = new System.ServiceModel.ClientBase<SimServiceSoap>.EndOperationDelegate(this.OnEndInsertLeranRecordXML);
            }
            if ((this.onInsertLeranRecordXMLCompletedDelegate == null)) {
                this.onInsertLeranRecordXMLCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnInsertLeranRecordXMLCompleted);
            }
            base.InvokeAsync(this.onBeginInsertLeranRecordXMLDelegate, new object[] {
                        doc}, this.onEndInsertLeranRecordXMLDelegate, this.onInsertLeranRecordXMLCompletedDelegate, userState);
        }
        
        /// <summary>
        /// Implements the asynchronous pattern using a <see cref="T:System.IAsyncResult"/> return value.
        /// </summary>
        /// <param name="p_LoginID">
        /// The value of the "p_LoginID" member
        /// </param>
        /// <param name="p_MaterialID">
        /// The value of the "p_MaterialID" member
        /// </param>
        /// <param name="callback">
        /// The callback to be invoked when the operation completes.
        /// </param>
        /// <param name="asyncState">
        /// The service-specific asynchronous state.
        /// </param>
        /// <returns>
        /// A <see cref="T:System.IAsyncResult"/> instance that references the asynchronous operation.
        /// </returns>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.IAsyncResult SimServiceSoap.BeginGetMsg(string p_LoginID, int p_MaterialID, System.AsyncCallback callback, object asyncState)
        {
            return base.Channel.BeginGetMsg(p_LoginID, p_MaterialID, callback, asyncState);
        }
        
        /// <summary>
        /// Ends an asynchronous operation started by a call to <see cref="M:SimServiceSoapClient.SimServiceSoap.BeginGetMsg(p_LoginID,p_MaterialID,object,object)" />.
        /// </summary>
        /// <param name="result">
        /// A <see cref="T:System.IAsyncResult"/> instance returned by a call to 
        ///            a BeginGetMsg method.
        /// </param>
        /// <returns>
        /// The value of the "GetMsgResult" member
        /// </returns>
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        string SimServiceSoap.EndGetMsg(System.IAsyncResult result)
        {
            return base.Channel.EndGetMsg(result);
        }
        
        private System.IAsyncResult OnBeginGetMsg(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            string p_LoginID = ((string)(inValues[0]));
            int p_MaterialID = ((int)(inValues[1]));
            return ((SimServiceSoap)(this)).BeginGetMsg(p_LoginID, p_MaterialID, callback, asyncState);
        }
        
        private object[] OnEndGetMsg(System.IAsyncResult result)
        {
            string retVal = ((SimServiceSoap)(this)).EndGetMsg(result);
            return new object[] {
                    retVal};
        }
        
        private void OnGetMsgCompleted(object state)
        {
            if ((this.GetMsgCompleted != null)) {
                System.ServiceModel.ClientBase<SimServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SimServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.GetMsgCompleted(this, new GetMsgCompletedEventArgs(e.Results, e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Implements the "Asynchronous Programming Model" (APM) using the event-based asynchronous pattern.
        /// </summary>
        /// <param name="p_LoginID">
        /// The value of the "p_LoginID" member
        /// </param>
        /// <param name="p_MaterialID">
        /// The value of the "p_MaterialID" member
        /// </param>
        public void GetMsgAsync(string p_LoginID, int p_MaterialID)
        {
            this.GetMsgAsync(p_LoginID, p_MaterialID, null);
        }
        
        /// <summary>
        /// Implements the "Asynchronous Programming Model" (APM) using the event-based asynchronous pattern.
        /// </summary>
        /// <param name="p_LoginID">
        /// The value of the "p_LoginID" member
        /// </param>
        /// <param name="p_MaterialID">
        /// The value of the "p_MaterialID" member
        /// </param>
        /// <param name="userState">
        /// The asynchronous state object for the operation.
        /// </param>
        public void GetMsgAsync(string p_LoginID, int p_MaterialID, object userState)
        {
            if ((this.onBeginGetMsgDelegate == null)) {
                this.onBeginGetMsgDelegate = new System.ServiceModel.ClientBase<SimServiceSoap>.BeginOperationDelegate(this.OnBeginGetMsg);
            }
            if ((this.onEndGetMsgDelegate == null)) {
                this.onEndGetMsgDelegate = new System.ServiceModel.ClientBase<SimServiceSoap>.EndOperationDelegate(this.OnEndGetMsg);
            }
            if ((this.onGetMsgCompletedDelegate == null)) {
                this.onGetMsgCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnGetMsgCompleted);
            }
            base.InvokeAsync(this.onBeginGetMsgDelegate, new object[] {
                        p_LoginID,
                        p_MaterialID}, this.onEndGetMsgDelegate, this.onGetMsgCompletedDelegate, userState);
        }
        
        private System.IAsyncResult OnBeginOpen(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            return ((System.ServiceModel.ICommunicationObject)(this)).BeginOpen(callback, asyncState);
        }
        
        private object[] OnEndOpen(System.IAsyncResult result)
        {
            ((System.ServiceModel.ICommunicationObject)(this)).EndOpen(result);
            return null;
        }
        
        private void OnOpenCompleted(object state)
        {
            if ((this.OpenCompleted != null)) {
                System.ServiceModel.ClientBase<SimServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SimServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.OpenCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Implements the "Asynchronous Programming Model" (APM) using the event-based asynchronous pattern.
        /// </summary>
        public void OpenAsync()
        {
            this.OpenAsync(null);
        }
        
        /// <summary>
        /// Implements the "Asynchronous Programming Model" (APM) using the event-based asynchronous pattern.
        /// </summary>
        /// <param name="userState">
        /// The asynchronous state object for the operation.
        /// </param>
        public void OpenAsync(object userState)
        {
            if ((this.onBeginOpenDelegate == null)) {
                this.onBeginOpenDelegate = new System.ServiceModel.ClientBase<SimServiceSoap>.BeginOperationDelegate(this.OnBeginOpen);
            }
            if ((this.onEndOpenDelegate == null)) {
                this.onEndOpenDelegate = new System.ServiceModel.ClientBase<SimServiceSoap>.EndOperationDelegate(this.OnEndOpen);
            }
            if ((this.onOpenCompletedDelegate == null)) {
                this.onOpenCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnOpenCompleted);
            }
            base.InvokeAsync(this.onBeginOpenDelegate, null, this.onEndOpenDelegate, this.onOpenCompletedDelegate, userState);
        }
        
        private System.IAsyncResult OnBeginClose(object[] inValues, System.AsyncCallback callback, object asyncState)
        {
            return ((System.ServiceModel.ICommunicationObject)(this)).BeginClose(callback, asyncState);
        }
        
        private object[] OnEndClose(System.IAsyncResult result)
        {
            ((System.ServiceModel.ICommunicationObject)(this)).EndClose(result);
            return null;
        }
        
        private void OnCloseCompleted(object state)
        {
            if ((this.CloseCompleted != null)) {
                System.ServiceModel.ClientBase<SimServiceSoap>.InvokeAsyncCompletedEventArgs e = ((System.ServiceModel.ClientBase<SimServiceSoap>.InvokeAsyncCompletedEventArgs)(state));
                this.CloseCompleted(this, new System.ComponentModel.AsyncCompletedEventArgs(e.Error, e.Cancelled, e.UserState));
            }
        }
        
        /// <summary>
        /// Implements the "Asynchronous Programming Model" (APM) using the event-based asynchronous pattern.
        /// </summary>
        public void CloseAsync()
        {
            this.CloseAsync(null);
        }
        
        /// <summary>
        /// Implements the "Asynchronous Programming Model" (APM) using the event-based asynchronous pattern.
        /// </summary>
        /// <param name="userState">
        /// The asynchronous state object for the operation.
        /// </param>
        public void CloseAsync(object userState)
        {
            if ((this.onBeginCloseDelegate == null)) {
                this.onBeginCloseDelegate = new System.ServiceModel.ClientBase<SimServiceSoap>.BeginOperationDelegate(this.OnBeginClose);
            }
            if ((this.onEndCloseDelegate == null)) {
                this.onEndCloseDelegate = new System.ServiceModel.ClientBase<SimServiceSoap>.EndOperationDelegate(this.OnEndClose);
            }
            if ((this.onCloseCompletedDelegate == null)) {
                this.onCloseCompletedDelegate = new System.Threading.SendOrPostCallback(this.OnCloseCompleted);
            }
            base.InvokeAsync(this.onBeginCloseDelegate, null, this.onEndCloseDelegate, this.onCloseCompletedDelegate, userState);
        }
        
        protected override SimServiceSoap CreateChannel()
        {
            return new SimServiceSoapClientChannel(this);
        }
        
        private class SimServiceSoapClientChannel : System.ServiceModel.ClientBase<SimServiceSoap>.ChannelBase<SimServiceSoap>, SimServiceSoap
        {
            
            public SimServiceSoapClientChannel(System.ServiceModel.ClientBase<SimServiceSoap> client) : 
                    base(client)
            {
            }
            
            public System.IAsyncResult BeginInsertLocalExamRecord(ArrayOfXElement SimExamStep, System.AsyncCallback callback, object asyncState)
            {
                object[] _args = new object[1];
                _args[0] = SimExamStep;
                System.IAsyncResult _result = base.BeginInvoke("InsertLocalExamRecord", _args, callback, asyncState);
                return _result;
            }
            
            public bool EndInsertLocalExamRecord(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                bool _result = ((bool)(base.EndInvoke("InsertLocalExamRecord", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginInsertExamRecord(ArrayOfXElement SimExamStep, System.AsyncCallback callback, object asyncState)
            {
                object[] _args = new object[1];
                _args[0] = SimExamStep;
                System.IAsyncResult _result = base.BeginInvoke("InsertExamRecord", _args, callback, asyncState);
                return _result;
            }
            
            public bool EndInsertExamRecord(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                bool _result = ((bool)(base.EndInvoke("InsertExamRecord", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginInsertExamRecordXML(System.Xml.Linq.XElement doc, System.AsyncCallback callback, object asyncState)
            {
                object[] _args = new object[1];
                _args[0] = doc;
                System.IAsyncResult _result = base.BeginInvoke("InsertExamRecordXML", _args, callback, asyncState);
                return _result;
            }
            
            public bool EndInsertExamRecordXML(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                bool _result = ((bool)(base.EndInvoke("InsertExamRecordXML", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginInsertLeranRecord(ArrayOfXElement SimExamStep, System.AsyncCallback callback, object asyncState)
            {
                object[] _args = new object[1];
                _args[0] = SimExamStep;
                System.IAsyncResult _result = base.BeginInvoke("InsertLeranRecord", _args, callback, asyncState);
                return _result;
            }
            
            public bool EndInsertLeranRecord(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                bool _result = ((bool)(base.EndInvoke("InsertLeranRecord", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginInsertLeranRecordXML(System.Xml.Linq.XElement doc, System.AsyncCallback callback, object asyncState)
            {
                object[] _args = new object[1];
                _args[0] = doc;
                System.IAsyncResult _result = base.BeginInvoke("InsertLeranRecordXML", _args, callback, asyncState);
                return _result;
            }
            
            public bool EndInsertLeranRecordXML(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                bool _result = ((bool)(base.EndInvoke("InsertLeranRecordXML", _args, result)));
                return _result;
            }
            
            public System.IAsyncResult BeginGetMsg(string p_LoginID, int p_MaterialID, System.AsyncCallback callback, object asyncState)
            {
                object[] _args = new object[2];
                _args[0] = p_LoginID;
                _args[1] = p_MaterialID;
                System.IAsyncResult _result = base.BeginInvoke("GetMsg", _args, callback, asyncState);
                return _result;
            }
            
            public string EndGetMsg(System.IAsyncResult result)
            {
                object[] _args = new object[0];
                string _result = ((string)(base.EndInvoke("GetMsg", _args, result)));
                return _result;
            }
        }
    }
}
