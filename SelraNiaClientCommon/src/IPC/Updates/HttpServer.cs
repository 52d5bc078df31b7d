/*
 * Abstract HTTP server over TcpListener. Init starts a thread that runs listen, which binds the
 * port and accepts clients in a loop. Each client goes to an HttpProcessor on its own thread, and
 * that processor gets this server, whose GET and POST handlers subclasses implement. Stop clears
 * the loop flag, stops the listener, aborts the latest processing thread and the server thread,
 * and waits for them. Stop expects Init to have run and listen to have created the listener.
 */
using System;
using System.Net.Sockets;
using System.Threading;
using System.IO;
using System.Xml.XPath;
using SelraNia.Client.Common.Utils;
using SelraNia.Common.Logging;
using System.Runtime.Remoting;


namespace SelraNia.Client.Common.IPC.Updates
{
    public abstract class HttpServer
    {
        protected int port;

        /// <summary>
        /// Created in listen on the server thread, not in the constructor.
        /// </summary>
        TcpListener listener;

        private bool is_active = true;
        Thread serverThread;
        /// <summary>
        /// Holds only the thread for the most recent connection, so Stop aborts just that one.
        /// </summary>
        Thread listenerThread;

        public HttpServer(int port)
        {
            this.port = port;
        }

        public void Init()
        {
            serverThread = new Thread(this.listen);
            serverThread.Start();
        }

        public void Stop()
        {
            is_active = false;

            // Stopping the listener makes a blocked AcceptTcpClient throw, which releases the
            // loop.
            listener.Stop();
            
            if (listenerThread != null)
            {
                listenerThread.Abort();
                listenerThread.Join();
            }

            serverThread.Abort();
            serverThread.Join();

            Log.ClientLog.Info("AB Server has been terminated ");
        }
        
        public void listen()
        {
            Log.ClientLog.Info("AB Server has been started ");
            try
            {
                // This constructor listens on every local address at the given port.
                listener = new TcpListener(port);
                listener.Start();
                while (is_active)
                {
                    try
                    {
                        // AcceptTcpClient blocks until a client connects.
                        HttpProcessor p = new HttpProcessor(listener.AcceptTcpClient(), this);
                        listenerThread = new Thread(new ThreadStart(p.process));
                        listenerThread.Start();

                        Thread.Sleep(1);
                    }
                    catch(Exception ex)
                    {
                        // After Stop this catch logs the accept failure, and the loop then ends
                        // because is_active is false.
                        Log.ClientLog.Error("AB Server listener has failed to listen!!! ", ex);
                    }
                }
            }
            catch (Exception ex)
            {
                // Reached when the listener cannot start, for example when the port is already in
                // use.
                Log.ClientLog.Error("AB Server listener has failed to start!!! ", ex);
            }
        }

        public abstract void handleGETRequest(HttpProcessor p);
        public abstract void handlePOSTRequest(HttpProcessor p, StreamReader inputData);
    }
}
