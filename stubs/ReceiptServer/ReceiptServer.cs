// Receipt server stand-in: the PHP receipt check (Server.php) on 127.0.0.1; answers "0" (not verified) to every POST.
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public sealed class ReceiptServer : IDisposable
{
	readonly HttpListener listener = new HttpListener();

	public int Port { get; private set; }
	// answers "1" only when a test's own call sets this
	public bool Verified { get; set; }
	public string Url { get { return "http://127.0.0.1:" + Port + "/ZStory/Php/Server.php"; } }

	// port 0: a free loopback port
	public ReceiptServer(int port)
	{
		Port = port != 0 ? port : FreePort();
		listener.Prefixes.Add("http://127.0.0.1:" + Port + "/");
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
			if (context.Request.HttpMethod != "POST")
			{
				response.StatusCode = 405;
				body = new byte[0];
			}
			response.ContentLength64 = body.Length;
			response.OutputStream.Write(body, 0, body.Length);
			response.Close();
		}
	}

	public void Dispose()
	{
		listener.Close();
	}

	// ReceiptServer [port]; the port may also come from DEADRAIN_RECEIPT_PORT (default 8089)
	static void Main(string[] args)
	{
		string arg = args.Length > 0 ? args[0] : Environment.GetEnvironmentVariable("DEADRAIN_RECEIPT_PORT");
		using (var server = new ReceiptServer(string.IsNullOrEmpty(arg) ? 8089 : int.Parse(arg)))
		{
			Console.WriteLine("Receipt server stand-in: DEADRAIN_RECEIPT_URL=" + server.Url);
			Thread.Sleep(Timeout.Infinite);
		}
	}
}
