// Receipt server stand-in: the PHP receipt check (Server.php) on 127.0.0.1; answers "0" (not verified) to every request.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public sealed class ReceiptServer : IDisposable
{
	readonly HttpListener listener = new HttpListener();

	readonly int port;
	// answers "1" only when a test's own call sets this
	public bool Verified { get; set; }
	public string Url { get { return "http://127.0.0.1:" + port + "/ZStory/Php/Server.php"; } }

	// port 0: a free loopback port
	public ReceiptServer(int port)
	{
		this.port = port != 0 ? port : FreePort();
		listener.Prefixes.Add("http://127.0.0.1:" + this.port + "/");
		listener.Start();
		new Thread(Serve) { IsBackground = true }.Start();
	}

	static int FreePort()
	{
		var probe = new TcpListener(IPAddress.Loopback, 0);
		probe.Start();
		int port = ((IPEndPoint)probe.LocalEndpoint).Port;
		probe.Stop();
		return port;
	}

	void Serve()
	{
		while (listener.IsListening)
		{
			HttpListenerContext context;
			try { context = listener.GetContext(); }
			catch (HttpListenerException) { return; }
			catch (ObjectDisposedException) { return; }
			HttpListenerResponse response = context.Response;
			byte[] body = Encoding.UTF8.GetBytes(Verified ? "1" : "0");
			response.ContentLength64 = body.Length;
			response.OutputStream.Write(body, 0, body.Length);
			response.Close();
		}
	}

	public void Dispose()
	{
		listener.Close();
	}

	// ReceiptServer [port] (default 8089)
	static void Main(string[] args)
	{
		using (var server = new ReceiptServer(args.Length > 0 ? int.Parse(args[0]) : 8089))
		{
			Console.WriteLine("Receipt server stand-in: DEADRAIN_RECEIPT_URL=" + server.Url);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
