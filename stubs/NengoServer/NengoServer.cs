// Stand-in for the server that holds the era text at NengoCaptureManager.ServerURL (not reachable here): a small HTTP
// server on 127.0.0.1 that answers every GET with the text it is given. http_proxy pointed at it sends that GET here.
// Part of Stubs.dll for tests, and runnable by itself: dotnet run --project stubs/NengoServer -- PORT TEXT
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Stubs
{
	public sealed class NengoServer : IDisposable
	{
		readonly TcpListener listener;
		readonly byte[] answer;

		public NengoServer(int port, string text)
		{
			var body = Encoding.UTF8.GetBytes(text);
			answer = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: " +
				body.Length + "\r\nConnection: close\r\n\r\n").Concat(body).ToArray();
			listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			new Thread(serve) { IsBackground = true }.Start();
		}

		void serve()
		{
			while (true)
			{
				TcpClient client;
				try { client = listener.AcceptTcpClient(); }
				catch (Exception) { return; }
				using (client)
					try
					{
						// The request head ends with a blank line; the answer is the same whatever was asked.
						var s = client.GetStream();
						var head = new StringBuilder();
						int b;
						while (!head.ToString().EndsWith("\r\n\r\n") && (b = s.ReadByte()) >= 0) head.Append((char)b);
						s.Write(answer);
					}
					catch (IOException) { }
			}
		}

		public void Dispose() => listener.Stop();

		public static void Main(string[] args)
		{
			using var server = new NengoServer(int.Parse(args[0]), string.Join(" ", args.Skip(1)));
			Console.WriteLine("Answering on 127.0.0.1:" + args[0] + "; start the game with http_proxy=http://127.0.0.1:" + args[0]);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
