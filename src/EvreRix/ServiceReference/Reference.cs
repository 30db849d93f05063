/*
 * A WCF client proxy for a SOAP service. Each remote operation is declared on the service contract
 * interface, paired with a wrapped request class and a wrapped response class, and called through
 * the client class. A call starts in a public convenience method on the client, which copies its
 * arguments into a new request object and passes it through the explicit interface implementation
 * to ClientBase's channel. The channel serializes the request with XmlSerializer, sends it under
 * the operation's urn: action, and reads the reply into the response class, whose single return
 * field the convenience method hands back. The plain data classes at the end are the complex types
 * carried inside those messages. All elements must share one XML namespace, written literally in
 * the earlier classes and through ServiceNamespaces.Xsd in the later ones.
 */
namespace EvreRix.ServiceReference {
    /// <remarks/>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="deleteLinkResponse", WrapperNamespace="http://services/sprutcam/dornezo/com/xsd", IsWrapped=true)]
    public class deleteLinkResponse {
        #region
        /// <summary>
        /// With IsWrapped=true the reply body is one deleteLinkResponse wrapper element, and
        /// Order=0 makes this field its first child, here the only one, named return. Being a bool,
        /// it has no IsNullable setting and can never come back as null, unlike the string results
        /// further down.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://services/sprutcam/dornezo/com/xsd", Order=0)]
        public bool @return;
        #endregion
        /// <summary>
        /// Kept public and empty so the message can be created first and filled field by field
        /// afterwards, which is how the client's convenience methods build their request objects.
        /// </summary>
        public deleteLinkResponse() {
        }
        public deleteLinkResponse(
                    bool @return) :
                    this() {
            // The @ only lets the C# keyword return serve as an identifier; the XML element is
            // still named return.
            this.@return = @return;
        }
    }
    /// <remarks/>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="canUpdateResponse", WrapperNamespace="http://services/sprutcam/dornezo/com/xsd", IsWrapped=true)]
    public class canUpdateResponse {
        #region
        /// <summary>
        /// This operation answers with an int, not with a bool as its neighbour canIUpdate does.
        /// The client's canUpdate hands the number back unchanged, so a reply carrying 2 yields 2,
        /// and any meaning of the values is left to the caller.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://services/sprutcam/dornezo/com/xsd", Order=0)]
        public int @return;
        #endregion
        public canUpdateResponse() {
        }
        /// <summary>
        /// Here the value is an int, so new canUpdateResponse(5) stores 5; there is no range check,
        /// and negative values pass through as well.
        /// </summary>
        public canUpdateResponse(
                    int @return) :
                    this() {
            this.@return = @return;
        }
    }
    /// <remarks/>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="canIUpdateResponse", WrapperNamespace="http://services/sprutcam/dornezo/com/xsd", IsWrapped=true)]
    public class canIUpdateResponse {
        #region
        /// <summary>
        /// Holds the bool answer of canIUpdate, the only value the client's canIUpdate(module, ci)
        /// hands back; false is also the field's default before anything is assigned.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://services/sprutcam/dornezo/com/xsd", Order=0)]
        public bool @return;
        #endregion
        public canIUpdateResponse() {
        }
        public canIUpdateResponse(
                    bool @return) :
                    this() {
            this.@return = @return;
        }
    }
    /// <remarks/>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="checkLoginResponse", WrapperNamespace="http://services/sprutcam/dornezo/com/xsd", IsWrapped=true)]
    public class checkLoginResponse {
        #region
        /// <summary>
        /// Answer of checkLogin, the variant that sends LoginInfo and ClientInfo;
        /// checkLoginSimpleResponse carries the matching bool for the variant that sends a login
        /// and a pass.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://services/sprutcam/dornezo/com/xsd", Order=0)]
        public bool @return;
        #endregion
        public checkLoginResponse() {
        }
        public checkLoginResponse(
                    bool @return) :
                    this() {
            this.@return = @return;
        }
    }
    /// <remarks/>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="isUpdaterSupportedResponse", WrapperNamespace="http://services/sprutcam/dornezo/com/xsd", IsWrapped=true)]
    public class isUpdaterSupportedResponse {
        #region
        /// <summary>
        /// Same shape as isProtocolSupportedResponse, so on the wire the two replies are told apart
        /// only by wrapper name and reply action.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://services/sprutcam/dornezo/com/xsd", Order=0)]
        public bool @return;
        #endregion
        public isUpdaterSupportedResponse() {
        }
        public isUpdaterSupportedResponse(
                    bool @return) :
                    this() {
            this.@return = @return;
        }
    }
    /// <remarks/>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="sometestResponse", WrapperNamespace="http://services/sprutcam/dornezo/com/xsd", IsWrapped=true)]
    public class sometestResponse {
        #region
        /// <summary>
        /// IsNullable=true makes XmlSerializer read an element marked xsi:nil as null, so
        /// sometest() can return null rather than an empty string; callers that use the text should
        /// check for null first.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://services/sprutcam/dornezo/com/xsd", Order=0)]
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string @return;
        #endregion
        public sometestResponse() {
        }
        public sometestResponse(
                    string @return) :
                    this() {
            this.@return = @return;
        }
    }
    /// <remarks/>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="isProtocolSupportedResponse", WrapperNamespace="http://services/sprutcam/dornezo/com/xsd", IsWrapped=true)]
    public class isProtocolSupportedResponse {
        #region
        /// <summary>
        /// Answer of isProtocolSupported for the int the caller sent; as a bool it comes back only
        /// as true or false, never null.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://services/sprutcam/dornezo/com/xsd", Order=0)]
        public bool @return;
        #endregion
        public isProtocolSupportedResponse() {
        }
        public isProtocolSupportedResponse(
                    bool @return) :
                    this() {
            this.@return = @return;
        }
    }
    /// <remarks/>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="getModuleLinkResponse", WrapperNamespace="http://services/sprutcam/dornezo/com/xsd", IsWrapped=true)]
    public class getModuleLinkResponse {
        #region
        /// <summary>
        /// The link text comes back as a nullable string, so getModuleLink(module, ci) may return
        /// null; nothing here checks it or parses it as an address.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://services/sprutcam/dornezo/com/xsd", Order=0)]
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string @return;
        #endregion
        public getModuleLinkResponse() {
        }
        public getModuleLinkResponse(
                    string @return) :
                    this() {
            this.@return = @return;
        }
    }
    /// <remarks/>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="registerInstallationResponse", WrapperNamespace="http://services/sprutcam/dornezo/com/xsd", IsWrapped=true)]
    public class registerInstallationResponse {
        #region
        /// <summary>
        /// Answer of registerInstallation, returned unchanged by the client method that sent the
        /// ProductInfo and ClientInfo.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://services/sprutcam/dornezo/com/xsd", Order=0)]
        public bool @return;
        #endregion
        public registerInstallationResponse() {
        }
        public registerInstallationResponse(
                    bool @return) :
                    this() {
            this.@return = @return;
        }
    }
    /// <remarks/>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="translateResponse", WrapperNamespace="http://services/sprutcam/dornezo/com/xsd", IsWrapped=true)]
    public class translateResponse {
        #region
        /// <summary>
        /// Text result of translate. It is nullable like the other string results, so a nil reply
        /// reaches the caller of translate(phraze, duid) as null.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://services/sprutcam/dornezo/com/xsd", Order=0)]
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string @return;
        #endregion
        public translateResponse() {
        }
        public translateResponse(
                    string @return) :
                    this() {
            this.@return = @return;
        }
    }
    /// <remarks/>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="translate", WrapperNamespace="http://services/sprutcam/dornezo/com/xsd", IsWrapped=true)]
    public class translateRequest {
        #region
        /// <summary>
        /// The wrapper element is named translate, not translateRequest, so renaming this class
        /// leaves the XML unchanged, while editing WrapperName does not. Order=0 writes phraze
        /// first and Order=1 writes duid second; swapping the two Order values changes what the
        /// server receives even though translate(phraze, duid) reads the same in C#.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://services/sprutcam/dornezo/com/xsd", Order=0)]
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string phraze;
        /// <summary>
        /// Because of IsNullable=true, a null duid is still written, as an empty element marked
        /// xsi:nil="true", rather than left out of the message.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://services/sprutcam/dornezo/com/xsd", Order=1)]
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string duid;
        #endregion
        public translateRequest() {
        }
        /// <summary>
        /// Stores both arguments in parameter order; the client's translate method sets the same
        /// fields one by one instead of calling this constructor.
        /// </summary>
        public translateRequest(
                    string phraze, 
                    string duid) :
                    this() {
            this.phraze = phraze;
            this.duid = duid;
        }
    }
    /// <remarks/>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="isProtocolSupported", WrapperNamespace="http://services/sprutcam/dornezo/com/xsd", IsWrapped=true)]
    public class isProtocolSupportedRequest {
        #region
        /// <summary>
        /// An int cannot be null, so this element is always sent; a request built with the empty
        /// constructor and never given a value sends 0.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://services/sprutcam/dornezo/com/xsd", Order=0)]
        public int cp;
        #endregion
        /// <summary>
        /// The client's isProtocolSupported creates the request this way and then assigns cp.
        /// </summary>
        public isProtocolSupportedRequest() {
        }
        public isProtocolSupportedRequest(
                    int cp) :
                    this() {
            this.cp = cp;
        }
    }
    /// <remarks/>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="deleteLink", WrapperNamespace="http://services/sprutcam/dornezo/com/xsd", IsWrapped=true)]
    public class deleteLinkRequest {
        #region
        /// <summary>
        /// The link to delete travels as a plain string with no format check on this side; a null
        /// linkURL is sent as a nil element.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://services/sprutcam/dornezo/com/xsd", Order=0)]
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string linkURL;
        /// <summary>
        /// This is the same ClientInfo slot, at Order=1, as in checkLogin, getModuleLink,
        /// canIUpdate and registerInstallation; a null ci is written as a nil element, not omitted.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://services/sprutcam/dornezo/com/xsd", Order=1)]
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public ClientInfo ci;
        #endregion
        public deleteLinkRequest() {
        }
        /// <summary>
        /// Stores linkURL and ci as given. ci is held by reference, so changes to that ClientInfo
        /// object made before the request is sent change what goes out.
        /// </summary>
        public deleteLinkRequest(
                    string linkURL, 
                    ClientInfo ci) :
                    this() {
            this.linkURL = linkURL;
            this.ci = ci;
        }
    }
    /// <remarks/>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="checkLogin", WrapperNamespace="http://services/sprutcam/dornezo/com/xsd", IsWrapped=true)]
    public class checkLoginRequest {
        #region
        /// <summary>
        /// LoginInfo declares no properties, so a non-null li is written as an empty element and a
        /// null one as a nil element; either way the server receives no login fields from it.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://services/sprutcam/dornezo/com/xsd", Order=0)]
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public LoginInfo li;
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://services/sprutcam/dornezo/com/xsd", Order=1)]
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public ClientInfo ci;
        #endregion
        public checkLoginRequest() {
        }
        /// <summary>
        /// Keeps the caller's LoginInfo and ClientInfo references as they are; neither object is
        /// copied.
        /// </summary>
        public checkLoginRequest(
                    LoginInfo li, 
                    ClientInfo ci) :
                    this() {
            this.li = li;
            this.ci = ci;
        }
    }
    /// <remarks/>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(IsWrapped=false)]
    public class sometestRequest {
        /// <summary>
        /// With IsWrapped=false and no body members, the request body is empty, so the server can
        /// tell this call apart only by its urn:sometest action. The empty object exists only to
        /// fit the request-and-response shape the contract uses for every operation.
        /// </summary>
        public sometestRequest() {
        }
    }
    /// <remarks/>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="isUpdaterSupported", WrapperNamespace="http://services/sprutcam/dornezo/com/xsd", IsWrapped=true)]
    public class isUpdaterSupportedRequest {
        #region
        /// <summary>
        /// Same single int field, under the same element name cp, as isProtocolSupportedRequest;
        /// only the wrapper name isUpdaterSupported and the action separate the two calls.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://services/sprutcam/dornezo/com/xsd", Order=0)]
        public int cp;
        #endregion
        public isUpdaterSupportedRequest() {
        }
        public isUpdaterSupportedRequest(
                    int cp) :
                    this() {
            this.cp = cp;
        }
    }
    /// <remarks/>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="canUpdate", WrapperNamespace="http://services/sprutcam/dornezo/com/xsd", IsWrapped=true)]
    public class canUpdateRequest {
        #region
        /// <summary>
        /// canUpdate sends only duid, with no ClientInfo, unlike the module operations; a null
        /// value is written as a nil element.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://services/sprutcam/dornezo/com/xsd", Order=0)]
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string duid;
        #endregion
        public canUpdateRequest() {
        }
        public canUpdateRequest(
                    string duid) :
                    this() {
            this.duid = duid;
        }
    }
    /// <remarks/>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="getModuleLink", WrapperNamespace="http://services/sprutcam/dornezo/com/xsd", IsWrapped=true)]
    public class getModuleLinkRequest {
        #region
        /// <summary>
        /// module goes first and ci second. canIUpdateRequest has exactly this layout, so both
        /// operations carry the same data and differ only in wrapper name, action and result type.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://services/sprutcam/dornezo/com/xsd", Order=0)]
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public InstallationModule module;
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://services/sprutcam/dornezo/com/xsd", Order=1)]
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public ClientInfo ci;
        #endregion
        public getModuleLinkRequest() {
        }
        public getModuleLinkRequest(
                    InstallationModule module, 
                    ClientInfo ci) :
                    this() {
            this.module = module;
            this.ci = ci;
        }
    }
    /// <remarks/>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="canIUpdate", WrapperNamespace="http://services/sprutcam/dornezo/com/xsd", IsWrapped=true)]
    public class canIUpdateRequest {
        #region
        /// <summary>
        /// Same layout as getModuleLinkRequest, under the wrapper name canIUpdate; a null module is
        /// sent as a nil element, not omitted.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://services/sprutcam/dornezo/com/xsd", Order=0)]
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public InstallationModule module;
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://services/sprutcam/dornezo/com/xsd", Order=1)]
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public ClientInfo ci;
        #endregion
        public canIUpdateRequest() {
        }
        public canIUpdateRequest(
                    InstallationModule module, 
                    ClientInfo ci) :
                    this() {
            this.module = module;
            this.ci = ci;
        }
    }
    /// <remarks/>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class DornezoSOAPServicePortTypeClient : global::System.ServiceModel.ClientBase<DornezoSOAPServicePortType>, DornezoSOAPServicePortType {
        #region Constructors
        /// <summary>
        /// Takes binding and address from the application's configuration, choosing the endpoint
        /// whose contract matches the ConfigurationName set on the service contract; ClientBase
        /// throws if it finds no such endpoint or more than one.
        /// </summary>
        public DornezoSOAPServicePortTypeClient() {
        }

        /// <summary>
        /// Selects the endpoint element by its configuration name, which is needed when several
        /// endpoints are configured for the same contract.
        /// </summary>
        public DornezoSOAPServicePortTypeClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }

        /// <summary>
        /// Binding settings still come from the named endpoint, but the configured address is
        /// replaced by remoteAddress, which is parsed as a URI.
        /// </summary>
        public DornezoSOAPServicePortTypeClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }

        /// <summary>
        /// Like the string overload, but the caller supplies an EndpointAddress object, which can
        /// carry identity or headers beside the URI.
        /// </summary>
        public DornezoSOAPServicePortTypeClient(string endpointConfigurationName, global::System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <summary>
        /// Builds the client entirely in code from the given binding and address, so no
        /// configuration entry is read.
        /// </summary>
        public DornezoSOAPServicePortTypeClient(global::System.ServiceModel.Channels.Binding binding, global::System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        #endregion

        #region
        /// <summary>
        /// Explicit interface implementation: it is reachable only through the contract interface,
        /// which keeps the message-object form off the class's public surface while the string
        /// overload below stays public.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        EvreRix.ServiceReference.helloResponse EvreRix.ServiceReference.DornezoSOAPServicePortType.hello(EvreRix.ServiceReference.helloRequest request) {
            // base.Channel is the channel ClientBase keeps for this client. The call blocks until
            // the reply arrives, and communication errors and SOAP faults surface here as
            // exceptions thrown to the caller.
            return base.Channel.hello(request);
        }
        
        /// <summary>
        /// Convenience form used by callers: wraps name in a helloRequest, sends it and unwraps the
        /// string result, which may be null.
        /// </summary>
        public string hello(string name) {
            // The request is created empty and filled field by field, which ends in the same state
            // as new helloRequest(name).
            EvreRix.ServiceReference.helloRequest inValue = new EvreRix.ServiceReference.helloRequest();
            inValue.name = name;
            // The cast is how the class reaches its own explicit implementation; without it,
            // hello(inValue) would not compile, because the only public hello takes a string.
            EvreRix.ServiceReference.helloResponse retVal = ((EvreRix.ServiceReference.DornezoSOAPServicePortType)(this)).hello(inValue);
            // Only the single body field is returned; the response object itself is discarded.
            return retVal.@return;
        }
        #endregion
        
        #region
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        EvreRix.ServiceReference.getScSetupLinkResponse EvreRix.ServiceReference.DornezoSOAPServicePortType.getScSetupLink(EvreRix.ServiceReference.getScSetupLinkRequest request) {
            return base.Channel.getScSetupLink(request);
        }
        
        /// <summary>
        /// Unlike the other link operations, getScSetupLink sends no ClientInfo, only the version
        /// and file name strings in that order; either may be null and is then sent as a nil
        /// element.
        /// </summary>
        public string getScSetupLink(string version, string filename) {
            EvreRix.ServiceReference.getScSetupLinkRequest inValue = new EvreRix.ServiceReference.getScSetupLinkRequest();
            inValue.version = version;
            inValue.filename = filename;
            EvreRix.ServiceReference.getScSetupLinkResponse retVal = ((EvreRix.ServiceReference.DornezoSOAPServicePortType)(this)).getScSetupLink(inValue);
            return retVal.@return;
        }
        #endregion
        
        #region
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        EvreRix.ServiceReference.checkLoginSimpleResponse EvreRix.ServiceReference.DornezoSOAPServicePortType.checkLoginSimple(EvreRix.ServiceReference.checkLoginSimpleRequest request) {
            return base.Channel.checkLoginSimple(request);
        }
        
        /// <summary>
        /// Sends login and pass as two plain string elements, login first. The result is the
        /// server's bool answer, with no other detail about why a check failed.
        /// </summary>
        public bool checkLoginSimple(string login, string pass) {
            EvreRix.ServiceReference.checkLoginSimpleRequest inValue = new EvreRix.ServiceReference.checkLoginSimpleRequest();
            inValue.login = login;
            inValue.pass = pass;
            EvreRix.ServiceReference.checkLoginSimpleResponse retVal = ((EvreRix.ServiceReference.DornezoSOAPServicePortType)(this)).checkLoginSimple(inValue);
            return retVal.@return;
        }
        #endregion
        
        #region
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        EvreRix.ServiceReference.registerInstallationResponse EvreRix.ServiceReference.DornezoSOAPServicePortType.registerInstallation(EvreRix.ServiceReference.registerInstallationRequest request) {
            return base.Channel.registerInstallation(request);
        }
        
        /// <summary>
        /// Sends the product description first and the client description second, and returns the
        /// server's bool. Nothing is checked locally, so null arguments go out as nil elements.
        /// </summary>
        public bool registerInstallation(EvreRix.ServiceReference.ProductInfo pi, EvreRix.ServiceReference.ClientInfo ci) {
            EvreRix.ServiceReference.registerInstallationRequest inValue = new EvreRix.ServiceReference.registerInstallationRequest();
            inValue.pi = pi;
            inValue.ci = ci;
            EvreRix.ServiceReference.registerInstallationResponse retVal = ((EvreRix.ServiceReference.DornezoSOAPServicePortType)(this)).registerInstallation(inValue);
            return retVal.@return;
        }
        #endregion
        
        #region
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        EvreRix.ServiceReference.translateResponse EvreRix.ServiceReference.DornezoSOAPServicePortType.translate(EvreRix.ServiceReference.translateRequest request) {
            return base.Channel.translate(request);
        }
        
        /// <summary>
        /// Builds a translateRequest with phraze at Order 0 and duid at Order 1, then returns the
        /// reply's text, or null.
        /// </summary>
        public string translate(string phraze, string duid) {
            EvreRix.ServiceReference.translateRequest inValue = new EvreRix.ServiceReference.translateRequest();
            inValue.phraze = phraze;
            inValue.duid = duid;
            EvreRix.ServiceReference.translateResponse retVal = ((EvreRix.ServiceReference.DornezoSOAPServicePortType)(this)).translate(inValue);
            return retVal.@return;
        }
        #endregion
        
        #region
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        EvreRix.ServiceReference.isProtocolSupportedResponse EvreRix.ServiceReference.DornezoSOAPServicePortType.isProtocolSupported(EvreRix.ServiceReference.isProtocolSupportedRequest request) {
            return base.Channel.isProtocolSupported(request);
        }
        
        /// <summary>
        /// The int cp is passed through unchanged and cannot be null; the bool answer is returned
        /// as received.
        /// </summary>
        public bool isProtocolSupported(int cp) {
            EvreRix.ServiceReference.isProtocolSupportedRequest inValue = new EvreRix.ServiceReference.isProtocolSupportedRequest();
            inValue.cp = cp;
            EvreRix.ServiceReference.isProtocolSupportedResponse retVal = ((EvreRix.ServiceReference.DornezoSOAPServicePortType)(this)).isProtocolSupported(inValue);
            return retVal.@return;
        }
        #endregion
        
        #region
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        EvreRix.ServiceReference.deleteLinkResponse EvreRix.ServiceReference.DornezoSOAPServicePortType.deleteLink(EvreRix.ServiceReference.deleteLinkRequest request) {
            return base.Channel.deleteLink(request);
        }
        
        /// <summary>
        /// Sends the link string with the caller's ClientInfo and returns the server's bool answer;
        /// there is no local check that the link is well formed.
        /// </summary>
        public bool deleteLink(string linkURL, EvreRix.ServiceReference.ClientInfo ci) {
            EvreRix.ServiceReference.deleteLinkRequest inValue = new EvreRix.ServiceReference.deleteLinkRequest();
            inValue.linkURL = linkURL;
            inValue.ci = ci;
            EvreRix.ServiceReference.deleteLinkResponse retVal = ((EvreRix.ServiceReference.DornezoSOAPServicePortType)(this)).deleteLink(inValue);
            return retVal.@return;
        }
        #endregion
        
        #region
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        EvreRix.ServiceReference.checkLoginResponse EvreRix.ServiceReference.DornezoSOAPServicePortType.checkLogin(EvreRix.ServiceReference.checkLoginRequest request) {
            return base.Channel.checkLogin(request);
        }
        
        /// <summary>
        /// Structured login: LoginInfo has no properties, so apart from ci the request carries no
        /// login data. checkLoginSimple is the variant that sends a login and a pass.
        /// </summary>
        public bool checkLogin(EvreRix.ServiceReference.LoginInfo li, EvreRix.ServiceReference.ClientInfo ci) {
            EvreRix.ServiceReference.checkLoginRequest inValue = new EvreRix.ServiceReference.checkLoginRequest();
            inValue.li = li;
            inValue.ci = ci;
            EvreRix.ServiceReference.checkLoginResponse retVal = ((EvreRix.ServiceReference.DornezoSOAPServicePortType)(this)).checkLogin(inValue);
            return retVal.@return;
        }
        #endregion
        
        #region
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        EvreRix.ServiceReference.sometestResponse EvreRix.ServiceReference.DornezoSOAPServicePortType.sometest(EvreRix.ServiceReference.sometestRequest request) {
            return base.Channel.sometest(request);
        }
        
        /// <summary>
        /// Takes no arguments: the sometestRequest it creates has no fields to set, and its body
        /// goes out empty.
        /// </summary>
        public string sometest() {
            EvreRix.ServiceReference.sometestRequest inValue = new EvreRix.ServiceReference.sometestRequest();
            EvreRix.ServiceReference.sometestResponse retVal = ((EvreRix.ServiceReference.DornezoSOAPServicePortType)(this)).sometest(inValue);
            return retVal.@return;
        }
        #endregion
        
        #region
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        EvreRix.ServiceReference.isUpdaterSupportedResponse EvreRix.ServiceReference.DornezoSOAPServicePortType.isUpdaterSupported(EvreRix.ServiceReference.isUpdaterSupportedRequest request) {
            // The channel call is synchronous, and this proxy declares no async variants, so
            // callers that must not block have to move the call off their own thread.
            return base.Channel.isUpdaterSupported(request);
        }
        
        /// <summary>
        /// Same shape as isProtocolSupported, with one int sent and one bool returned; the two are
        /// told apart only by the urn:isUpdaterSupported action and the wrapper names.
        /// </summary>
        public bool isUpdaterSupported(int cp) {
            EvreRix.ServiceReference.isUpdaterSupportedRequest inValue = new EvreRix.ServiceReference.isUpdaterSupportedRequest();
            inValue.cp = cp;
            EvreRix.ServiceReference.isUpdaterSupportedResponse retVal = ((EvreRix.ServiceReference.DornezoSOAPServicePortType)(this)).isUpdaterSupported(inValue);
            return retVal.@return;
        }
        #endregion
        
        #region
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        EvreRix.ServiceReference.canUpdateResponse EvreRix.ServiceReference.DornezoSOAPServicePortType.canUpdate(EvreRix.ServiceReference.canUpdateRequest request) {
            return base.Channel.canUpdate(request);
        }
        
        /// <summary>
        /// Returns the server's int unchanged, so a reply of 0 yields 0. Compare canIUpdate, which
        /// answers with a bool for a module and client pair.
        /// </summary>
        public int canUpdate(string duid) {
            EvreRix.ServiceReference.canUpdateRequest inValue = new EvreRix.ServiceReference.canUpdateRequest();
            inValue.duid = duid;
            EvreRix.ServiceReference.canUpdateResponse retVal = ((EvreRix.ServiceReference.DornezoSOAPServicePortType)(this)).canUpdate(inValue);
            return retVal.@return;
        }
        #endregion
        
        #region
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        EvreRix.ServiceReference.getModuleLinkResponse EvreRix.ServiceReference.DornezoSOAPServicePortType.getModuleLink(EvreRix.ServiceReference.getModuleLinkRequest request) {
            return base.Channel.getModuleLink(request);
        }
        
        /// <summary>
        /// Returns the link string for the given module and client, or null when the reply marks it
        /// nil; callers should check it before use.
        /// </summary>
        public string getModuleLink(EvreRix.ServiceReference.InstallationModule module, EvreRix.ServiceReference.ClientInfo ci) {
            EvreRix.ServiceReference.getModuleLinkRequest inValue = new EvreRix.ServiceReference.getModuleLinkRequest();
            inValue.module = module;
            inValue.ci = ci;
            EvreRix.ServiceReference.getModuleLinkResponse retVal = ((EvreRix.ServiceReference.DornezoSOAPServicePortType)(this)).getModuleLink(inValue);
            return retVal.@return;
        }
        #endregion
        
        #region
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        EvreRix.ServiceReference.canIUpdateResponse EvreRix.ServiceReference.DornezoSOAPServicePortType.canIUpdate(EvreRix.ServiceReference.canIUpdateRequest request) {
            return base.Channel.canIUpdate(request);
        }
        
        /// <summary>
        /// Sends the same module and client pair as getModuleLink, but receives a bool instead of a
        /// link.
        /// </summary>
        public bool canIUpdate(EvreRix.ServiceReference.InstallationModule module, EvreRix.ServiceReference.ClientInfo ci) {
            EvreRix.ServiceReference.canIUpdateRequest inValue = new EvreRix.ServiceReference.canIUpdateRequest();
            inValue.module = module;
            inValue.ci = ci;
            EvreRix.ServiceReference.canIUpdateResponse retVal = ((EvreRix.ServiceReference.DornezoSOAPServicePortType)(this)).canIUpdate(inValue);
            return retVal.@return;
        }
        #endregion
    }
    /// <summary>
    /// The XML namespace of the service's messages and types.
    /// </summary>
    internal static class ServiceNamespaces {
        /// <summary>
        /// A const, so it can appear in attribute arguments such as MessageContract and
        /// ServiceContract. The first group of message classes spells the same string out
        /// literally, so a change here must be copied to those literals, or their elements fall
        /// into a different namespace from the rest.
        /// </summary>
        internal const string Xsd = "http://services/sprutcam/dornezo/com/xsd";
    }
    /// <summary>
    /// The service contract: each operation takes its xxxRequest and returns its xxxResponse.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ServiceModel.ServiceContractAttribute(Namespace=ServiceNamespaces.Xsd, ConfigurationName="ServiceReference.DornezoSOAPServicePortType")]
    public interface DornezoSOAPServicePortType {
        
        /// <summary>
        /// Action and ReplyAction are the SOAP action values. The server dispatches the request by
        /// Action, and WCF rejects a reply whose action differs from ReplyAction with a
        /// ProtocolException. XmlSerializerFormat makes XmlSerializer handle these message classes,
        /// and SupportFaults=true extends that to fault details.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="urn:hello", ReplyAction="urn:helloResponse")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        EvreRix.ServiceReference.helloResponse hello(EvreRix.ServiceReference.helloRequest request);
        
        /// <summary>
        /// Every operation follows the same pattern: urn: plus the operation name for Action, and
        /// that plus Response for ReplyAction. Renaming the C# method does not change these
        /// strings, but editing the strings changes what the server sees.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="urn:getScSetupLink", ReplyAction="urn:getScSetupLinkResponse")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        EvreRix.ServiceReference.getScSetupLinkResponse getScSetupLink(EvreRix.ServiceReference.getScSetupLinkRequest request);
        
        /// <summary>
        /// checkLoginSimple and checkLogin are separate operations with separate actions, so the
        /// server treats them as different calls even though both return a bool.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="urn:checkLoginSimple", ReplyAction="urn:checkLoginSimpleResponse")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        EvreRix.ServiceReference.checkLoginSimpleResponse checkLoginSimple(EvreRix.ServiceReference.checkLoginSimpleRequest request);
        
        /// <summary>
        /// The only operation whose request carries a ProductInfo.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="urn:registerInstallation", ReplyAction="urn:registerInstallationResponse")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        EvreRix.ServiceReference.registerInstallationResponse registerInstallation(EvreRix.ServiceReference.registerInstallationRequest request);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="urn:translate", ReplyAction="urn:translateResponse")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        EvreRix.ServiceReference.translateResponse translate(EvreRix.ServiceReference.translateRequest request);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="urn:isProtocolSupported", ReplyAction="urn:isProtocolSupportedResponse")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        EvreRix.ServiceReference.isProtocolSupportedResponse isProtocolSupported(EvreRix.ServiceReference.isProtocolSupportedRequest request);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="urn:deleteLink", ReplyAction="urn:deleteLinkResponse")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        EvreRix.ServiceReference.deleteLinkResponse deleteLink(EvreRix.ServiceReference.deleteLinkRequest request);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="urn:checkLogin", ReplyAction="urn:checkLoginResponse")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        EvreRix.ServiceReference.checkLoginResponse checkLogin(EvreRix.ServiceReference.checkLoginRequest request);
        
        /// <summary>
        /// The only operation whose request class is unwrapped and empty; its reply is still
        /// wrapped in sometestResponse.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="urn:sometest", ReplyAction="urn:sometestResponse")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        EvreRix.ServiceReference.sometestResponse sometest(EvreRix.ServiceReference.sometestRequest request);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="urn:isUpdaterSupported", ReplyAction="urn:isUpdaterSupportedResponse")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        EvreRix.ServiceReference.isUpdaterSupportedResponse isUpdaterSupported(EvreRix.ServiceReference.isUpdaterSupportedRequest request);
        
        /// <summary>
        /// The only operation whose response body is an int.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="urn:canUpdate", ReplyAction="urn:canUpdateResponse")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        EvreRix.ServiceReference.canUpdateResponse canUpdate(EvreRix.ServiceReference.canUpdateRequest request);
        
        /// <summary>
        /// getModuleLink and canIUpdate use the same request layout and differ in reply type: a
        /// nullable string against a bool.
        /// </summary>
        [global::System.ServiceModel.OperationContractAttribute(Action="urn:getModuleLink", ReplyAction="urn:getModuleLinkResponse")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        EvreRix.ServiceReference.getModuleLinkResponse getModuleLink(EvreRix.ServiceReference.getModuleLinkRequest request);
        
        [global::System.ServiceModel.OperationContractAttribute(Action="urn:canIUpdate", ReplyAction="urn:canIUpdateResponse")]
        [global::System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        EvreRix.ServiceReference.canIUpdateResponse canIUpdate(EvreRix.ServiceReference.canIUpdateRequest request);
    }
    /// <remarks/>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="hello", WrapperNamespace=ServiceNamespaces.Xsd, IsWrapped=true)]
    public class helloRequest {
        #region
        /// <summary>
        /// Nullable name argument of hello; a null is sent as a nil element inside the hello
        /// wrapper.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace=ServiceNamespaces.Xsd, Order=0)]
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string name;
        #endregion
        public helloRequest() {
        }
        public helloRequest(
                    string name) :
                    this() {
            this.name = name;
        }
    }
    /// <remarks/>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="helloResponse", WrapperNamespace=ServiceNamespaces.Xsd, IsWrapped=true)]
    public class helloResponse {
        #region
        /// <summary>
        /// String reply of hello; as with every string result here, a nil element comes back as
        /// null.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace=ServiceNamespaces.Xsd, Order=0)]
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string @return;
        #endregion
        public helloResponse() {
        }
        public helloResponse(
                    string @return) :
                    this() {
            this.@return = @return;
        }
    }
    /// <remarks/>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="getScSetupLink", WrapperNamespace=ServiceNamespaces.Xsd, IsWrapped=true)]
    public class getScSetupLinkRequest {
        #region
        /// <summary>
        /// version goes first and filename second; both are free strings, so no version format is
        /// enforced on this side.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace=ServiceNamespaces.Xsd, Order=0)]
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string version;
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace=ServiceNamespaces.Xsd, Order=1)]
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string filename;
        #endregion
        public getScSetupLinkRequest() {
        }
        public getScSetupLinkRequest(
                    string version, 
                    string filename) :
                    this() {
            this.version = version;
            this.filename = filename;
        }
    }
    /// <remarks/>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="getScSetupLinkResponse", WrapperNamespace=ServiceNamespaces.Xsd, IsWrapped=true)]
    public class getScSetupLinkResponse {
        #region
        /// <summary>
        /// Link string returned by getScSetupLink; it may be null.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace=ServiceNamespaces.Xsd, Order=0)]
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string @return;
        #endregion
        public getScSetupLinkResponse() {
        }
        public getScSetupLinkResponse(
                    string @return) :
                    this() {
            this.@return = @return;
        }
    }
    /// <remarks/>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="checkLoginSimple", WrapperNamespace=ServiceNamespaces.Xsd, IsWrapped=true)]
    public class checkLoginSimpleRequest {
        #region
        /// <summary>
        /// login is written before pass; both follow the same nullable string rule as the other
        /// request fields.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace=ServiceNamespaces.Xsd, Order=0)]
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string login;
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace=ServiceNamespaces.Xsd, Order=1)]
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string pass;
        #endregion
        public checkLoginSimpleRequest() {
        }
        public checkLoginSimpleRequest(
                    string login, 
                    string pass) :
                    this() {
            this.login = login;
            this.pass = pass;
        }
    }
    /// <remarks/>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="checkLoginSimpleResponse", WrapperNamespace=ServiceNamespaces.Xsd, IsWrapped=true)]
    public class checkLoginSimpleResponse {
        #region
        /// <summary>
        /// bool answer of checkLoginSimple, returned as is by the client method.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace=ServiceNamespaces.Xsd, Order=0)]
        public bool @return;
        #endregion
        public checkLoginSimpleResponse() {
        }
        public checkLoginSimpleResponse(
                    bool @return) :
                    this() {
            this.@return = @return;
        }
    }
    /// <remarks/>
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    [global::System.ServiceModel.MessageContractAttribute(WrapperName="registerInstallation", WrapperNamespace=ServiceNamespaces.Xsd, IsWrapped=true)]
    public class registerInstallationRequest {
        #region
        /// <summary>
        /// ProductInfo at Order 0 and ClientInfo at Order 1; a null pi is still written as a nil
        /// element.
        /// </summary>
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace=ServiceNamespaces.Xsd, Order=0)]
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public ProductInfo pi;
        [global::System.ServiceModel.MessageBodyMemberAttribute(Namespace=ServiceNamespaces.Xsd, Order=1)]
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public ClientInfo ci;
        #endregion
        public registerInstallationRequest() {
        }
        public registerInstallationRequest(
                    ProductInfo pi, 
                    ClientInfo ci) :
                    this() {
            this.pi = pi;
            this.ci = ci;
        }
    }
    /// <summary>
    /// One file of the vendor's cloud: dealer, module folder, status and file name, in a container and a versions folder.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.0.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace=ServiceNamespaces.Xsd)]
    public class InstallationModule {
        /// <summary>
        /// All nine properties are nullable strings, so a null value is written as a nil element
        /// rather than dropped, and the server always receives every element. Nothing here checks
        /// their content; version and timestamp in particular go out in whatever text form the
        /// caller chose.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string architecture { get; set; }
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string container { get; set; }
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string versionsFolder { get; set; }
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string version { get; set; }
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string timestamp { get; set; }
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string status { get; set; }
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string moduleName { get; set; }
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string fileName { get; set; }
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string dealerId { get; set; }
    }
    /// <summary>
    /// Who is asking; sent with every link request.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.0.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace=ServiceNamespaces.Xsd)]
    public class ClientInfo {
        /// <summary>
        /// Three nullable string properties, placed in the shared namespace through the XmlType
        /// attribute. This type fills the ci field of five requests: deleteLink, checkLogin,
        /// getModuleLink, canIUpdate and registerInstallation.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string clientType { get; set; }
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string id { get; set; }
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string myLanguage { get; set; }
    }
    /// <summary>
    /// The structured login of checkLogin; the installer signs in through the server API instead.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.0.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace=ServiceNamespaces.Xsd)]
    public class LoginInfo {
    }
    /// <summary>
    /// The installed product, as registerInstallation records it.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Xml", "4.0.0.0")]
    [global::System.SerializableAttribute()]
    [global::System.Diagnostics.DebuggerStepThroughAttribute()]
    [global::System.Xml.Serialization.XmlTypeAttribute(Namespace=ServiceNamespaces.Xsd)]
    public class ProductInfo {
        /// <summary>
        /// Four nullable strings. dealerId also appears on InstallationModule, but the two classes
        /// are independent and nothing here keeps the values in step.
        /// </summary>
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string productName { get; set; }
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string version { get; set; }
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string build { get; set; }
        [global::System.Xml.Serialization.XmlElementAttribute(IsNullable=true)]
        public string dealerId { get; set; }
    }
}
