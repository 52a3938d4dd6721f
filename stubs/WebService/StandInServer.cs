/*
 * Stand-in for the main web server, which is a server that commands other machines and is not
 * rebuilt here. This console program answers the client's SOAP 1.1 calls on a localhost port:
 * each call's element names a method of StandInService, its child elements are read as that
 * method's parameters the way the client's proxy writes them, and the result is written back as
 * the proxy reads it. The client data of every call must decrypt, or the call is refused with a
 * SOAP fault.
 *
 * Start: mono WebService.exe PORT (the data file StandInData.xml is read from beside the program).
 */
namespace gartavo.WebService
{
    using System;
    using System.IO;
    using System.Linq;
    using System.Net;
    using System.Reflection;
    using System.Runtime.Serialization;
    using System.Text;
    using System.Threading;
    using System.Xml;
    using System.Xml.Serialization;
    using BRIREZO_ns.CommonAppCode;
    using BRIREZO_ns.CommonAppCode.DataContracts;
    using gartavo.core.GartavoWebService;

    public class StandInServer
    {
        private const string SOAP_NAMESPACE = "http://schemas.xmlsoap.org/soap/envelope/";

        private readonly HttpListener _listener = new HttpListener();

        private readonly StandInService _service;

        public StandInServer(int port, StandInService service)
        {
            _service = service;
            _listener.Prefixes.Add(string.Format("http://localhost:{0}/", port));
        }

        public static void Main(string[] args)
        {
            int port = int.Parse(args[0]);
            var server = new StandInServer(port, StandInService.Load(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "StandInData.xml")));
            server.Start();

            Console.WriteLine("Stand-in of the main web server: http://localhost:{0}/Service.asmx", port);
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Starts answering calls, one at a time, on a background thread.
        /// </summary>
        public void Start()
        {
            _listener.Start();

            new Thread(() =>
            {
                while (_listener.IsListening)
                {
                    HttpListenerContext context;
                    try
                    {
                        context = _listener.GetContext();
                    }
                    catch (Exception exception) when (exception is HttpListenerException || exception is ObjectDisposedException)
                    {
                        return;
                    }

                    Answer(context);
                }
            }) { IsBackground = true }.Start();
        }

        public void Stop()
        {
            _listener.Close();
        }

        private void Answer(HttpListenerContext context)
        {
            var output = new MemoryStream();
            using (XmlWriter writer = XmlWriter.Create(output, new XmlWriterSettings { Encoding = new UTF8Encoding(false) }))
            {
                writer.WriteStartElement("soap", "Envelope", SOAP_NAMESPACE);
                writer.WriteStartElement("soap", "Body", SOAP_NAMESPACE);
                try
                {
                    var request = new XmlDocument();
                    request.Load(context.Request.InputStream);
                    XmlElement call = request.GetElementsByTagName("Body", SOAP_NAMESPACE)[0].ChildNodes.OfType<XmlElement>().First();

                    MethodInfo method = typeof(StandInService).GetMethod(call.LocalName);
                    if (method == null)
                    {
                        throw new InvalidOperationException("Unknown method " + call.LocalName);
                    }

                    object[] arguments = (object[])Serializer(call.LocalName, method.GetParameters().Select(i => Member(i.Name, i.ParameterType)).ToArray()).Deserialize(new XmlNodeReader(call));
                    ClientRequestData client = ClientRead((string)arguments[0]);
                    Console.WriteLine("{0:HH:mm:ss} {1} from client {2} ({3} {4})", DateTime.Now, call.LocalName, client.ClientId, client.ClientType, client.ClientVersion);

                    object result;
                    lock (_service)
                    {
                        result = method.Invoke(_service, arguments);
                    }

                    XmlReflectionMember[] resultMembers = method.ReturnType == typeof(void) ? new XmlReflectionMember[0] : new[] { Member(call.LocalName + "Result", method.ReturnType) };
                    Serializer(call.LocalName + "Response", resultMembers).Serialize(writer, resultMembers.Length == 0 ? new object[0] : new[] { result });
                }
                catch (Exception exception)
                {
                    context.Response.StatusCode = 500;
                    writer.WriteStartElement("soap", "Fault", SOAP_NAMESPACE);
                    writer.WriteElementString("faultcode", "soap:Server");
                    writer.WriteElementString("faultstring", (exception.InnerException ?? exception).Message);
                    writer.WriteEndElement();
                }
            }

            context.Response.ContentType = "text/xml; charset=utf-8";
            context.Response.ContentLength64 = output.Length;
            context.Response.OutputStream.Write(output.ToArray(), 0, (int)output.Length);
            context.Response.Close();
        }

        /// <summary>
        /// The client data must decrypt to a client's request data.
        /// </summary>
        private static ClientRequestData ClientRead(string clientData)
        {
            using (var reader = XmlReader.Create(new StringReader(StringEncryption.Decrypt(clientData))))
            {
                return (ClientRequestData)new DataContractSerializer(typeof(ClientRequestData)).ReadObject(reader);
            }
        }

        private static XmlReflectionMember Member(string name, Type type)
        {
            return new XmlReflectionMember { MemberName = name, MemberType = type };
        }

        /// <summary>
        /// A serializer for a wrapper element holding the given members, as the proxy maps a
        /// document/literal wrapped call.
        /// </summary>
        private static XmlSerializer Serializer(string elementName, XmlReflectionMember[] members)
        {
            XmlMembersMapping mapping = new XmlReflectionImporter().ImportMembersMapping(elementName, Service.NAMESPACE, members, true);

            return XmlSerializer.FromMappings(new XmlMapping[] { mapping })[0];
        }
    }
}
