// A stand-in of the colours site www.colors.example, for running the plug-in here: it serves the
// files of a folder over HTTP on 127.0.0.1, answering a request in the proxy form that a client
// sends when http_proxy points at it (GET http://www.colors.example/files/colortable.xml) or in
// the plain form, with the file at that path, or 404 where there is none.
//   ColorsSite.exe <port> [folder]     (the folder defaults to the one holding ColorsSite.exe)
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

public class ColorsSite
{
	private readonly TcpListener listener;
	private readonly string root;

	public ColorsSite(string root, int port)
	{
		this.root = root;
		listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
	}

	public int Port { get { return ((IPEndPoint)listener.LocalEndpoint).Port; } }

	public static void Main(string[] args)
	{
		ColorsSite site = new ColorsSite(args.Length > 1 ? args[1] : AppDomain.CurrentDomain.BaseDirectory, int.Parse(args[0]));
		Console.WriteLine("Serving " + site.root + " on 127.0.0.1:" + site.Port);
		site.Serve();
	}

	/// <summary>
	/// Serves on a background thread until Stop.
	/// </summary>
	public void Start()
	{
		new Thread(Serve) { IsBackground = true }.Start();
	}

	public void Stop()
	{
		listener.Stop();
	}

	private void Serve()
	{
		while (true)
		{
			TcpClient client;
			try { client = listener.AcceptTcpClient(); }
			catch (Exception) { return; }
			using (client)
			{
				try { Answer(client.GetStream()); }
				catch (IOException) { }
			}
		}
	}

	private void Answer(NetworkStream stream)
	{
		StreamReader reader = new StreamReader(stream, Encoding.ASCII);
		string[] request = reader.ReadLine().Split(' ');
		while (!string.IsNullOrEmpty(reader.ReadLine())) { }
		string path = request[1].StartsWith("http://") ? new Uri(request[1]).AbsolutePath : request[1];
		string file = Path.Combine(root, Uri.UnescapeDataString(path).TrimStart('/'));
		bool found = request[0] == "GET" && File.Exists(file);
		byte[] body = found ? File.ReadAllBytes(file) : Encoding.ASCII.GetBytes("Not found");
		byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 " + (found ? "200 OK" : "404 Not Found")
			+ "\r\nContent-Type: " + (found ? "text/xml" : "text/plain")
			+ "\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
		stream.Write(head, 0, head.Length);
		stream.Write(body, 0, body.Length);
	}
}
