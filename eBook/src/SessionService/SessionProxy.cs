using System.ComponentModel;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Diagnostics;

namespace eBook.SessionService
{
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class HelloWorldRequestBody
    {
        public HelloWorldRequestBody()
        {
        }
    }
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    [DataContractAttribute(Namespace = "http://tempuri.org/")]
    public class HelloWorldResponseBody
    {

        [DataMemberAttribute(EmitDefaultValue = false, Order = 0)]
        public string HelloWorldResult;

        public HelloWorldResponseBody()
        {
        }
        public HelloWorldResponseBody(string HelloWorldResult)
        {
            this.HelloWorldResult = HelloWorldResult;
        }
    }
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class GetPwdRequestBody
    {

        public GetPwdRequestBody()
        {
        }
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [DataContractAttribute(Namespace = "http://tempuri.org/")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public class GetPwdResponseBody
    {

        [DataMemberAttribute(EmitDefaultValue = false, Order = 0)]
        public string GetPwdResult;

        public GetPwdResponseBody()
        {
        }

        public GetPwdResponseBody(string GetPwdResult)
        {
            this.GetPwdResult = GetPwdResult;
        }
    }
}
