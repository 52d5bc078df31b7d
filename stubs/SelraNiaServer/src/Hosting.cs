// Stands in for the SelraNia server's web host (IIS): hands each HttpListener request to the ASP.NET
// runtime of the application domain that ApplicationHost created for this folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Threading;
using System.Web;
using System.Web.Hosting;

namespace SelraNia.Server
{
    /// <summary>
    /// A request as read from the listener, carried into the application domain.
    /// </summary>
    [Serializable]
    public class RequestData
    {
        public string Verb;
        public string Path;
        public string Query;
        public string[] HeaderNames;
        public string[] HeaderValues;
        public byte[] Body;
        public string RemoteAddress;
        public string LocalAddress;
        public string ServerName;
        public int Port;
    }

    /// <summary>
    /// The listener's side of one request: reads it and writes the answer the runtime gives.
    /// </summary>
    public class ListenerBridge : MarshalByRefObject
    {
        private readonly HttpListenerContext m_context;
        private readonly MemoryStream m_body = new MemoryStream();

        public ListenerBridge(HttpListenerContext context)
        {
            m_context = context;
        }

        public RequestData Read()
        {
            HttpListenerRequest request = m_context.Request;
            RequestData data = new RequestData();
            data.Verb = request.HttpMethod;
            data.Path = request.Url.AbsolutePath;
            data.Query = request.Url.Query.TrimStart('?');
            data.HeaderNames = request.Headers.AllKeys;
            data.HeaderValues = new string[data.HeaderNames.Length];
            for (int i = 0; i < data.HeaderNames.Length; i++)
            {
                data.HeaderValues[i] = request.Headers[data.HeaderNames[i]];
            }
            MemoryStream body = new MemoryStream();
            request.InputStream.CopyTo(body);
            data.Body = body.ToArray();
            data.RemoteAddress = request.RemoteEndPoint.Address.ToString();
            data.LocalAddress = request.LocalEndPoint.Address.ToString();
            data.ServerName = request.Url.Host;
            data.Port = request.Url.Port;
            return data;
        }

        public void SetStatus(int code, string description)
        {
            m_context.Response.StatusCode = code;
            m_context.Response.StatusDescription = description;
        }

        public void AddHeader(string name, string value)
        {
            if (string.Equals(name, "Content-Type", StringComparison.OrdinalIgnoreCase))
            {
                m_context.Response.ContentType = value;
            }
            else if (!string.Equals(name, "Content-Length", StringComparison.OrdinalIgnoreCase) &&
                !string.Equals(name, "Transfer-Encoding", StringComparison.OrdinalIgnoreCase))
            {
                m_context.Response.AddHeader(name, value);
            }
        }

        public void Write(byte[] data)
        {
            m_body.Write(data, 0, data.Length);
        }

        public void End()
        {
            m_context.Response.ContentLength64 = m_body.Length;
            m_body.WriteTo(m_context.Response.OutputStream);
            m_context.Response.Close();
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }

    /// <summary>
    /// Lives in the ASP.NET application domain: opens the store and runs requests.
    /// </summary>
    public class Host : MarshalByRefObject
    {
        public void Start(string dataFile, string seedFile, string integratedLogin)
        {
            Store.Open(dataFile, seedFile);
            IdentityModule.IntegratedLogin = integratedLogin;
        }

        public void Process(ListenerBridge bridge)
        {
            Worker worker = new Worker(bridge.Read(), bridge);
            HttpRuntime.ProcessRequest(worker);
            worker.Done.WaitOne();
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }

    /// <summary>
    /// One request for the ASP.NET runtime.
    /// </summary>
    internal class Worker : SimpleWorkerRequest
    {
        private readonly RequestData m_data;
        private readonly ListenerBridge m_bridge;
        public readonly ManualResetEvent Done = new ManualResetEvent(false);

        public Worker(RequestData data, ListenerBridge bridge)
            : base(data.Path.TrimStart('/'), data.Query, null)
        {
            m_data = data;
            m_bridge = bridge;
        }

        public override string GetHttpVerbName() { return m_data.Verb; }
        public override string GetUriPath() { return m_data.Path; }
        public override string GetFilePath() { return m_data.Path; }
        public override string GetPathInfo() { return string.Empty; }
        public override string GetFilePathTranslated() { return Path.Combine(HttpRuntime.AppDomainAppPath, m_data.Path.TrimStart('/').Replace('/', Path.DirectorySeparatorChar)); }
        public override string GetRawUrl() { return m_data.Query.Length > 0 ? m_data.Path + "?" + m_data.Query : m_data.Path; }
        public override string GetRemoteAddress() { return m_data.RemoteAddress; }
        public override string GetLocalAddress() { return m_data.LocalAddress; }
        public override int GetLocalPort() { return m_data.Port; }
        public override string GetServerName() { return m_data.ServerName; }
        public override byte[] GetPreloadedEntityBody() { return m_data.Body; }
        public override bool IsEntireEntityBodyIsPreloaded() { return true; }
        public override int ReadEntityBody(byte[] buffer, int size) { return 0; }

        public override string GetKnownRequestHeader(int index)
        {
            return Header(GetKnownRequestHeaderName(index));
        }

        public override string GetUnknownRequestHeader(string name)
        {
            return Header(name);
        }

        public override string[][] GetUnknownRequestHeaders()
        {
            List<string[]> headers = new List<string[]>();
            for (int i = 0; i < m_data.HeaderNames.Length; i++)
            {
                if (GetKnownRequestHeaderIndex(m_data.HeaderNames[i]) < 0)
                {
                    headers.Add(new string[] { m_data.HeaderNames[i], m_data.HeaderValues[i] });
                }
            }
            return headers.ToArray();
        }

        public override void SendStatus(int statusCode, string statusDescription)
        {
            m_bridge.SetStatus(statusCode, statusDescription);
        }

        public override void SendKnownResponseHeader(int index, string value)
        {
            m_bridge.AddHeader(GetKnownResponseHeaderName(index), value);
        }

        public override void SendUnknownResponseHeader(string name, string value)
        {
            m_bridge.AddHeader(name, value);
        }

        public override void SendResponseFromMemory(byte[] data, int length)
        {
            byte[] part = new byte[length];
            Array.Copy(data, part, length);
            m_bridge.Write(part);
        }

        public override void EndOfRequest()
        {
            m_bridge.End();
            Done.Set();
        }

        private string Header(string name)
        {
            for (int i = 0; i < m_data.HeaderNames.Length; i++)
            {
                if (string.Equals(m_data.HeaderNames[i], name, StringComparison.OrdinalIgnoreCase))
                {
                    return m_data.HeaderValues[i];
                }
            }
            return null;
        }
    }
}
