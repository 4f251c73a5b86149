// Stands in for the public web sites the game pings to learn that the network is up: a plain 200 from 127.0.0.1.
using System;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace StandIns
{
	/// <summary>
	/// One listener for the process, started on first use on a free loopback port; every request gets an
	/// empty 200 answer. Requests counts the requests answered.
	/// </summary>
	public static class PingServer
	{
		static readonly object s_Lock = new object();
		static HttpListener s_Listener;
		static string s_Url;
		static int s_Requests;

		public static int Requests { get { return Volatile.Read(ref s_Requests); } }

		// The server's address ("http://127.0.0.1:PORT/"), starting it when it is not running yet.
		public static string Url
		{
			get
			{
				lock (s_Lock) {
					if (s_Listener == null)
						Start();
					return s_Url;
				}
			}
		}

		static void Start()
		{
			var probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			s_Url = "http://127.0.0.1:" + port + "/";
			s_Listener = new HttpListener();
			s_Listener.Prefixes.Add(s_Url);
			s_Listener.Start();
			var thread = new Thread(Serve) { IsBackground = true, Name = "PingServer" };
			thread.Start();
		}

		static void Serve()
		{
			while (true) {
				HttpListenerContext context;
				try {
					context = s_Listener.GetContext();
				} catch (Exception) {
					return;
				}
				Interlocked.Increment(ref s_Requests);
				context.Response.StatusCode = 200;
				context.Response.ContentLength64 = 0;
				context.Response.Close();
			}
		}
	}
}
