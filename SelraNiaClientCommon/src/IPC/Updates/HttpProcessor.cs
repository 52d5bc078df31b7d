using System;
using System.Collections;
using System.IO;
using System.Net.Sockets;
using SelraNia.Common.Logging;

namespace SelraNia.Client.Common.IPC.Updates
{
    /// <summary>
    /// Reads one HTTP request from a connection accepted by an HttpServer, hands it to the server's
    /// GET or POST handler and closes the connection. The status line is written before a GET
    /// handler runs, so the handler writes only the body.
    /// </summary>
    public class HttpProcessor
    {
        // Larger POST bodies are refused.
        private const int MAX_POST_SIZE = 10 * 1024 * 1024;

        private TcpClient socket;
        private HttpServer srv;
        private Stream inputStream;

        public StreamWriter outputStream;

        private String http_method;
        public String http_url;
        private Hashtable httpHeaders = new Hashtable();

        public HttpProcessor(TcpClient s, HttpServer srv)
        {
            this.socket = s;
            this.srv = srv;
        }

        public void process()
        {
            inputStream = new BufferedStream(socket.GetStream());
            outputStream = new StreamWriter(new BufferedStream(socket.GetStream()));
            try
            {
                parseRequest();
                readHeaders();
                if (http_method.Equals("GET"))
                {
                    writeSuccess();
                    srv.handleGETRequest(this);
                }
                else if (http_method.Equals("POST"))
                {
                    handlePOSTRequest();
                }
                else
                {
                    writeFailure();
                }
            }
            catch (Exception ex)
            {
                Log.ClientLog.Error("AB Server - failed to process request " + http_url, ex);
                writeFailure();
            }
            finally
            {
                outputStream.Flush();
                socket.Close();
            }
        }

        /// <summary>
        /// Reads the request line, for example "GET /HtmlEditor/tinymce.htm HTTP/1.1".
        /// </summary>
        private void parseRequest()
        {
            string[] tokens = streamReadLine().Split(' ');
            if (tokens.Length != 3)
            {
                throw new InvalidDataException("Invalid HTTP request line.");
            }
            http_method = tokens[0].ToUpperInvariant();
            http_url = tokens[1];
        }

        private void readHeaders()
        {
            string line;
            while ((line = streamReadLine()).Length > 0)
            {
                int separator = line.IndexOf(':');
                if (separator < 0)
                {
                    throw new InvalidDataException("Invalid HTTP header line: " + line);
                }
                httpHeaders[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
            }
        }

        /// <summary>
        /// Reads the body named by Content-Length and answers once the server has taken it.
        /// </summary>
        private void handlePOSTRequest()
        {
            MemoryStream body = new MemoryStream();
            if (httpHeaders.ContainsKey("Content-Length"))
            {
                int length = Convert.ToInt32(httpHeaders["Content-Length"]);
                if (length < 0 || length > MAX_POST_SIZE)
                {
                    throw new InvalidDataException("POST body too large: " + length);
                }
                byte[] buffer = new byte[4096];
                while (length > 0)
                {
                    int read = inputStream.Read(buffer, 0, Math.Min(buffer.Length, length));
                    if (read == 0)
                    {
                        throw new EndOfStreamException("Connection closed before the POST body was read.");
                    }
                    body.Write(buffer, 0, read);
                    length -= read;
                }
                body.Position = 0;
            }
            srv.handlePOSTRequest(this, new StreamReader(body));
            writeSuccess();
        }

        private void writeSuccess()
        {
            outputStream.Write("HTTP/1.0 200 OK\r\nConnection: close\r\n\r\n");
            // Flushed at once, because GET handlers write straight to the base stream.
            outputStream.Flush();
        }

        private void writeFailure()
        {
            outputStream.Write("HTTP/1.0 404 File not found\r\nConnection: close\r\n\r\n");
            outputStream.Flush();
        }

        private string streamReadLine()
        {
            System.Text.StringBuilder data = new System.Text.StringBuilder();
            int next;
            while ((next = inputStream.ReadByte()) != '\n')
            {
                if (next == -1)
                {
                    throw new EndOfStreamException("Connection closed in the middle of the request.");
                }
                if (next != '\r')
                {
                    data.Append((char)next);
                }
            }
            return data.ToString();
        }
    }
}
