using System;
using System.Text;
using System.Xml;
using System.Reflection;
using System.Web.Services.Protocols;
using System.Runtime.Serialization;

namespace SelraNia.Common.Logging
{
    /// <summary>
    /// Wraps any non-logic exception so it can travel as a SOAP fault. On the server it reports the
    /// wrapped exception's message, stack trace and type.
    /// </summary>
    [Serializable]
    public class InternalException : LogicException
    {
        private Exception originalException;
        private System.Type exceptionType;

        private const string XML_ELEM_ORIGINAL_EXCEPTION_TYPE   = "OriginalExceptionType";

        /// <summary>
        /// Keeps the wrapped exception so Message, StackTrace and ExceptionType can come from it
        /// rather than from this wrapper.
        /// </summary>
        public InternalException(Exception exception)
            : base(exception.Message, ServerErrorCodes.UNEXPECTED)
        {
            this.originalException = exception;
        }

        public override string Message
        {
            get
            {
                // When rebuilt on the client there is no wrapped exception, so the values parsed
                // from the fault detail are used instead.
                if (this.originalException != null)
                {
                    return this.originalException.Message;
                }
                return base.Message;
            }
        }

        public override string StackTrace
        {
            get
            {
                if (this.originalException != null)
                {
                    return this.originalException.StackTrace;
                }
                return base.StackTrace;
            }
        }

        public System.Type ExceptionType
        {
            get
            {
                if (this.originalException != null)
                {
                    return this.originalException.GetType();
                }
                // On the client this holds the type read from the fault, or null if that type
                // cannot be loaded in this process.
                return this.exceptionType;
            }
        }

        protected override System.Xml.XmlDocument ToXML(out System.Xml.XmlNode mainNode)
        {
            System.Xml.XmlDocument doc = base.ToXML(out mainNode);
            // The assembly-qualified name is written so that Type.GetType can resolve it on the
            // receiving side without knowing the namespace.
            addNode(doc, mainNode, XML_ELEM_ORIGINAL_EXCEPTION_TYPE, this.ExceptionType.AssemblyQualifiedName);
            return doc;
        }

        public InternalException(XmlNode mainNode, SoapException soapException)
            : base(mainNode, soapException)
        {
            // Type.GetType without throwOnError returns null for an unknown type, so ExceptionType
            // may be null on the client.
            this.exceptionType = Type.GetType(getNodeValue(mainNode, XML_ELEM_ORIGINAL_EXCEPTION_TYPE));
        }

        /// <summary>
        /// Unexpected errors are reported as server faults, while logic errors default to client
        /// faults.
        /// </summary>
        protected override System.Xml.XmlQualifiedName FaultCode
        {
            get { return SoapException.ServerFaultCode; }
        }
    }

    /// <summary>
    /// Base for errors that cross the web-service boundary. ToXML packs the fields into the SOAP
    /// detail element, and the (XmlNode, SoapException) constructor unpacks them. Every subclass
    /// that must survive the round trip needs both, with matching element names.
    /// </summary>
    [Serializable]
    public class LogicException : Exception
    {
        private readonly ServerErrorCodes errorCode;
        private readonly SoapException soapException;
        private string origMessage;
        private string origStackTrace;

        protected internal const string XML_ELEM_EXCEPTION_TYPE = "ExceptionType";
        protected internal const string XML_ELEM_MESSAGE        = "Message";
        protected internal const string XML_ELEM_ERROR_CODE     = "ErrorCode";
        protected internal const string XML_ELEM_STACK_TRACE    = "StackTrace";

        private const string EXCEPTION_NAME_SPACE   = "SelraNia.Common.Logging";
        private const string ABQLEXCEPTION_NAME_SPACE = "SelraNia.Common.ABQL";

        private const string EXCEPTION_ASSEMBLY     = "SelraNia.Common";

        public LogicException(string message, ServerErrorCodes errorCode)
            : base(message)
        {
            this.errorCode = errorCode;
            this.soapException = null;
        }

        public LogicException(SerializationInfo serializationInfo, StreamingContext context)
            : base(serializationInfo, context)
        {
        }

        /// <summary>
        /// Get the error's code name.
        /// </summary>
        public ServerErrorCodes ErrorCode
        {
            get { return this.errorCode; }
        }

        /// <summary>
        /// Get the underlying SOAP exception, if exists.
        /// </summary>
        public SoapException WrappingException
        {
            get { return this.soapException; }
        }

        /// <summary>
        /// Gets the message of the exception.
        /// This will be the original exception message in case the exception was wrapped to a SOAP exception.
        /// </summary>
        public override string Message
        {
            get
            {
                // Set only by the XML constructor, so a rebuilt exception shows the server's text
                // rather than the client-side one.
                if (origMessage != null)
                {
                    return origMessage;
                }

                return base.Message;
            }
        }

        /// <summary>
        /// Gets the stacktrace of the exception.
        /// This will be the original exception stack trace in case the exception was wrapped to a SOAP exception.
        /// </summary>
        public override string StackTrace
        {
            get
            {
                // Same rule as Message. A rebuilt exception reports the server stack trace.
                if (origStackTrace != null)
                {
                    return origStackTrace;
                }

                return base.StackTrace;
            }
        }

        /// <summary>
        /// Creates a new SOAP exception and throws it for a WebService.
        /// By throwing the SOAP exception, the method invocation immediatly ends.
        /// </summary>
        /// <param name="actor">The SOAP exceptions' actor argument</param>
        public void GenerateSoapException(string actor)
        {
            // This method never returns normally. It always ends by throwing one SoapException or
            // another.
            SoapException soapEx = null;

            try
            {
                // create a new xml node which wil be used with the creation
                // of the SOAP exception
                XmlNode node;
                this.ToXML(out node);
                // Passing this exception as the inner exception keeps it available on the server
                // side.
                soapEx = new SoapException(Message, FaultCode, actor, node, this);
            }
            catch (System.Exception ex)
            {
                Log.ServerLog.Error("Error while wrapping exception with SoapException. \r\nOriginal Exception: \r\n" + this.ToString(), ex);
                // If the detail cannot be built, a fault without detail is thrown.
                // BuildFromSoapException then returns null for it on the client.
                throw new SoapException(Message, FaultCode, this);
            }
            throw soapEx;
        }

        /// <summary>
        /// Creates an XML document from this LogicException, by setting its fields as child nodes of the mainNode.
        /// The <code>ExceptionType</code> node also initializes the XML document (root node).
        /// </summary>
        /// <param name="mainNode">The parent XML node</param>
        /// <returns>The created XML document</returns>
        protected virtual XmlDocument ToXML(out XmlNode mainNode)
        {
            XmlDocument doc = new XmlDocument();

            // The root must carry SOAP's detail element name and namespace, because SoapException
            // expects its detail node to be exactly that element.
            mainNode = doc.CreateNode(XmlNodeType.Element, SoapException.DetailElementName.Name, SoapException.DetailElementName.Namespace);

            // Only the short class name is sent. BuildLogicException rebuilds the full name from a
            // fixed namespace and this assembly, so subclasses must live there.
            addNode(doc, mainNode, XML_ELEM_EXCEPTION_TYPE, GetType().Name);
            addNode(doc, mainNode, XML_ELEM_ERROR_CODE, this.errorCode.ToString());
            addNode(doc, mainNode, XML_ELEM_MESSAGE, this.Message);
            // For a rebuilt exception these are the server values, so a fault passed on again
            // keeps the first origin.
            addNode(doc, mainNode, XML_ELEM_STACK_TRACE, this.StackTrace);

            return doc;
        }

        /// <summary>
        /// Converts the given soap exception parameter to the more detailed logic exception
        /// </summary>
        /// <param name="soapEx">The soap exception generated by this logic exception</param>
        /// <returns>The detailed logic exception, null if the soap exception's <code>Detail</code> element is null</returns>
        public static LogicException BuildFromSoapException(SoapException soapEx)
        {
            XmlNode node = soapEx.Detail;
            if (node == null)
            {
                // A fault without detail did not come from GenerateSoapException's normal path, so
                // no typed exception is built.
                return null;
            }
            LogicException generatedException = BuildLogicException(node, soapEx);

            return generatedException;
        }

        /// <summary>
        /// Same as BuildFromSoapException, for detail XML received without a SoapException.
        /// WrappingException stays null.
        /// </summary>
        public static LogicException BuildFromXmlNode(XmlNode exDetail)
        {
            if (exDetail == null)
            {
                return null;
            }
                        
            LogicException generatedException = BuildLogicException(exDetail, null);
            
            return generatedException;
        }

        /// <summary>
        /// Deserializing constructor that BuildLogicException finds by reflection. Enum.Parse
        /// throws if the error code element is missing or unknown here.
        /// </summary>
        public LogicException(XmlNode mainNode, SoapException soapException)
        {
            this.soapException = soapException;
            this.errorCode = (ServerErrorCodes)Enum.Parse(typeof(ServerErrorCodes), getNodeValue(mainNode, XML_ELEM_ERROR_CODE));
            origMessage = getNodeValue(mainNode, XML_ELEM_MESSAGE);
            origStackTrace = getNodeValue(mainNode, XML_ELEM_STACK_TRACE);
        }

        protected virtual XmlQualifiedName FaultCode
        {
            get { return SoapException.ClientFaultCode; }
        }

        protected static LogicException BuildLogicException(XmlNode node, SoapException soapEx)
        {
            // only detailed logic exceptions are supported...
            string exType = getNodeValue(node, XML_ELEM_EXCEPTION_TYPE);
            if (exType == null)
            {
                return null;
            }

            // Only the ABQLException name maps to the ABQL namespace. Every other name is looked
            // up under this class's namespace in the executing assembly. throwOnError is true, so
            // an unknown name throws instead of returning null.
            System.Type exceptionType = Type.GetType(string.Format("{0}.{1},{2}", (exType.Equals("ABQLException") ? ABQLEXCEPTION_NAME_SPACE : EXCEPTION_NAME_SPACE), exType, System.Reflection.Assembly.GetExecutingAssembly().ToString()), true);

            // Subclasses without a public (XmlNode, SoapException) constructor cannot be rebuilt.
            ConstructorInfo ctor = exceptionType.GetConstructor(new Type[] { typeof(XmlNode), typeof(SoapException) });
            if (ctor == null)
            {
                throw new System.Exception("Could not load a constructor which excepts (XmlNode, SoapException) for " + exceptionType.AssemblyQualifiedName);
            }

            LogicException generatedException = (LogicException)ctor.Invoke(new object[] { node, soapEx });

            return generatedException;
        }

        /// <summary>
        /// The "//" query searches the whole document, not just the children of parentNode. A name
        /// used twice in one detail returns the first match.
        /// </summary>
        protected static string getNodeValue(XmlNode parentNode, string nodeName)
        {
            // the node may not exist, but we still want to return a value
            XmlNode node = parentNode.SelectSingleNode("//" + nodeName);
            if (node != null)
            {
                return node.InnerText;
            }
            return null;
        }

        /// <summary>
        /// Reverses the array form of addNode. For example, "a@x, b@y" becomes ["a@x", "b@y"] when
        /// trimmed. A missing or empty element gives null, not an empty array.
        /// </summary>
        protected static string[] getNodeValues(XmlNode parentNode, string nodeName, bool trimResults)
        {
            string value = getNodeValue(parentNode, nodeName);
            if (value == null || value.Length == 0)
            {
                return null;
            }

            // Values that contain commas are split apart, so the list format cannot carry them.
            string[] unresolved = value.Split(',');
            if (trimResults)
            {
                for (int i = 0; i < unresolved.Length; i++)
                {
                    unresolved[i] = unresolved[i].Trim();
                }
            }

            return unresolved;
        }

        /// <summary>
        /// Appends the given element to's 'node' child nodes.
        /// </summary>
        /// <param name="doc">The XML document which will contain the new element</param>
        /// <param name="node">The parent node</param>
        /// <param name="elemName">The new node's name</param>
        /// <param name="value">The new node's value</param>
        protected static void addNode(XmlDocument doc, XmlNode node, string elemName, string value)
        {
            XmlNode newElem = doc.CreateNode(XmlNodeType.Element, elemName, null);
            // The text node's name argument is ignored for text nodes. Only the value matters.
            XmlNode txtElem = doc.CreateNode(XmlNodeType.Text, elemName + "Text", null);

            txtElem.Value = value;
            newElem.AppendChild(txtElem);
            node.AppendChild(newElem);
        }

        protected static void addNode(XmlDocument doc, XmlNode node, string elemName, System.Array values)
        {
            // Null or empty arrays write no element at all, which the reader sees as null.
            if (values == null || values.GetLength(0) == 0)
            {
                return;
            }

            StringBuilder unresolvedAddresses = new StringBuilder();
            for (int x = 0; x < values.GetLength(0); x++)
            {
                // For example, {5, 7} is joined as "5,7," and then trimmed to "5,7".
                unresolvedAddresses.Append(values.GetValue(x).ToString() + ",");
            }
            // remove the last ','
            addNode(doc, node, elemName, unresolvedAddresses.ToString(0, unresolvedAddresses.Length - 1));
        }

    }
}
