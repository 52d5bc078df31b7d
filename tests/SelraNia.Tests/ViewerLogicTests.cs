using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using SelraNia.Viewer.Logic;
using Xunit;

namespace SelraNia.Tests
{
    public class ViewerLogicTests
    {
        [Fact]
        public void UrlHelper_ReadsDashboardUrlAndCacheFolderFromViewerSettings()
        {
            // Before any settings file exists the log falls back to its embedded configuration.
            Log.Modal.Info("ViewerLogicTests started");
            string settings = UrlHelper.BaseDir + UrlHelper.ABViewerSettingsFileName;
            File.WriteAllText(settings, "<ABSettings><SelraNiaToday>http://srv/SelraNia/Dashboard</SelraNiaToday>" +
                "<ABViewerCacheFolder>/tmp/abviewer-cache</ABViewerCacheFolder></ABSettings>");
            try
            {
                UrlHelper.Url = UrlHelper.CachePath = null;
                Assert.Equal("http://srv/SelraNia/Dashboard/", UrlHelper.GetUrl());
                Assert.Equal("/tmp/abviewer-cache", UrlHelper.GetCachePath());
            }
            finally
            {
                File.Delete(settings);
                UrlHelper.Url = UrlHelper.CachePath = null;
            }
        }

        [Fact]
        public async Task DashboardHandler_DownloadsAttachmentAndPostsModifiedFile()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string handlerUrl = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/Dashboard/DataHandler/DataHandler.ashx";
            probe.Stop();
            byte[] content = Encoding.UTF8.GetBytes("minutes, version 2");
            var received = new List<Tuple<string, string, byte[]>>();
            var listener = new HttpListener();
            listener.Prefixes.Add(handlerUrl.Substring(0, handlerUrl.LastIndexOf('/') + 1));
            listener.Start();
            var server = Task.Run(() =>
            {
                for (int i = 0; i < 2; i++)
                {
                    var ctx = listener.GetContext();
                    var body = new MemoryStream();
                    ctx.Request.InputStream.CopyTo(body);
                    received.Add(Tuple.Create(ctx.Request.HttpMethod, ctx.Request.Url.Query, body.ToArray()));
                    byte[] reply = i == 0 ? content : Encoding.UTF8.GetBytes("{\"ErrorMsg\":\"\"}");
                    ctx.Response.AddHeader("Content-Disposition", "attachment; filename=minutes.docx");
                    ctx.Response.ContentLength64 = reply.Length;
                    ctx.Response.OutputStream.Write(reply, 0, reply.Length);
                    ctx.Response.Close();
                }
            });
            string file = Path.GetTempFileName();
            try
            {
                var attach = DashboardHandler.GetAttachment(handlerUrl + "?Key=GetAttachment&AttachID=7");
                Assert.Equal(Convert.ToBase64String(content), attach["Data"]);
                Assert.Equal("attachment; filename=minutes.docx", attach["ContentDisposition"]);

                File.WriteAllBytes(file, content);
                var opened = new OpenAttachment { DocID = 12, AttachID = 7, Path = file, FileName = "minutes.docx" };
                DashboardHandler.AddAttachments(handlerUrl + "?Key=AddAttachment&DocID=12&DelegateID=34&Name=minutes.docx", 12, 34, opened).Close();
                await server;

                Assert.Equal("POST", received[0].Item1);
                Assert.Equal("Key=GetAttachment&AttachID=7", Encoding.UTF8.GetString(received[0].Item3));
                Assert.Equal("POST", received[1].Item1);
                Assert.Equal("?Key=AddAttachment&DocID=12&DelegateID=34&Name=minutes.docx", received[1].Item2);
                Assert.Equal(content, received[1].Item3);
            }
            finally
            {
                listener.Close();
                File.Delete(file);
            }
        }

        [Fact]
        public async Task DashboardHandler_DownloadsAnAttachmentSentInChunks()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            string handlerUrl = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/Dashboard/DataHandler/DataHandler.ashx";
            probe.Stop();
            byte[] content = Encoding.UTF8.GetBytes("minutes, version 2");
            var listener = new HttpListener();
            listener.Prefixes.Add(handlerUrl.Substring(0, handlerUrl.LastIndexOf('/') + 1));
            listener.Start();
            var server = Task.Run(() =>
            {
                // No Content-Length: the reply comes in chunks.
                var ctx = listener.GetContext();
                ctx.Response.SendChunked = true;
                ctx.Response.OutputStream.Write(content, 0, content.Length);
                ctx.Response.Close();
            });
            try
            {
                Assert.Equal(Convert.ToBase64String(content), DashboardHandler.GetAttachment(handlerUrl + "?Key=GetAttachment&AttachID=7")["Data"]);
                await server;
            }
            finally
            {
                listener.Close();
            }
        }
    }
}
