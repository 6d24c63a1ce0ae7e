/*
 * Serves fixed byte contents over HTTP on a loopback port chosen at construction. The constructor
 * starts the listener and a background thread that answers requests until Dispose closes the
 * listener. Files is looked up on each request, so it can be filled after construction.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace testsupport
{
	/// <summary>
	/// テストが 127.0.0.1 に立てる小さな HTTP サーバー。Files のパスにある中身を返し、ほかは 404。
	/// </summary>
	sealed class TestSite : IDisposable
	{
		private HttpListener listener = new HttpListener();

		public Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();

		public string Url;

		public TestSite()
		{
			// Port 0 lets the system pick a free port, which is released and then taken by the
			// HttpListener.
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			Url = "http://127.0.0.1:" + port + "/";
			listener.Prefixes.Add(Url);
			listener.Start();
			new Thread(Serve) { IsBackground = true }.Start();
		}

		private void Serve()
		{
			while (listener.IsListening)
			{
				try
				{
					HttpListenerContext context = listener.GetContext();
					byte[] body;
					// The key is the URL path without its leading slash, such as version or
					// 0464.zip.
					if (Files.TryGetValue(context.Request.Url.AbsolutePath.TrimStart('/'), out body))
					{
						context.Response.ContentLength64 = body.Length;
						context.Response.OutputStream.Write(body, 0, body.Length);
					}
					else
					{
						context.Response.StatusCode = 404;
					}
					context.Response.Close();
				}
				catch (Exception)
				{
					// Once Dispose closes the listener, GetContext throws and the thread ends
					// here.
					return;
				}
			}
		}

		public void Dispose()
		{
			listener.Close();
		}
	}
}
