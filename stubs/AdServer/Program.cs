// Stand-in for the studio's ad server: a tiny HTTP/1.1 server on 127.0.0.1 for runs and tests on this machine.
//
//   dotnet run --project stubs/AdServer -- [port] [dataFolder]
//   port defaults to 8089; dataFolder defaults to the "data" folder beside the executable (the project's
//   stubs/AdServer/data, copied to the output on build).
//
// The game uses fixed absolute addresses (http://ads.example/..., http://ads.promo-server.example/...).
// It reaches this server through the standard proxy setting, e.g. http_proxy=http://127.0.0.1:8089, so
// requests arrive in proxy form ("GET http://ads.example/api/v1/1/android HTTP/1.1"); the plain form
// ("GET /api/v1/1/android") works too. Only the path is used: host and query are ignored.
//
//   GET  /<path>  -> the file data/<path> exactly as named (no extension added: /api/v1/1/android is the
//                    file data/api/v1/1/android); 404 when there is no such file.
//   POST /<path>  -> 200 "ok" whatever the path (update_showed, update_clicked); the body is logged.
//   other methods -> 405.
// Each request is logged on one line: "GET /api/v1/1/android 200".
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

static class Program
{
	static string dataDir;

	static int Main(string[] args)
	{
		int port = 8089;
		if (args.Length > 0 && !int.TryParse(args[0], out port))
		{
			Console.Error.WriteLine("usage: AdServer [port] [dataFolder]");
			return 2;
		}
		dataDir = Path.GetFullPath(args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "data"));
		if (!Directory.Exists(dataDir))
		{
			Console.Error.WriteLine("data folder not found: " + dataDir);
			return 2;
		}

		TcpListener listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Console.WriteLine("Ad server stand-in on http://127.0.0.1:" + port + "/ serving " + dataDir);
		while (true)
		{
			TcpClient client = listener.AcceptTcpClient();
			Task.Run(() => Serve(client));
		}
	}

	static void Serve(TcpClient client)
	{
		using (client)
		{
			try
			{
				NetworkStream stream = client.GetStream();
				stream.ReadTimeout = 10000;
				string requestLine = ReadLine(stream);
				if (string.IsNullOrEmpty(requestLine))
				{
					return;
				}
				Dictionary<string, string> headers = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
				string line;
				while (!string.IsNullOrEmpty(line = ReadLine(stream)))
				{
					int colon = line.IndexOf(':');
					if (colon > 0)
					{
						headers[line.Substring(0, colon).Trim()] = line.Substring(colon + 1).Trim();
					}
				}

				string[] parts = requestLine.Split(' ');
				string method = parts[0];
				string path = parts.Length > 1 ? PathOf(parts[1]) : "/";

				// Read the body so the connection closes cleanly.
				byte[] body = new byte[0];
				string lengthText;
				int length;
				if (headers.TryGetValue("Content-Length", out lengthText) && int.TryParse(lengthText, out length) && length > 0)
				{
					string expect;
					if (headers.TryGetValue("Expect", out expect) && expect.Equals("100-continue", StringComparison.OrdinalIgnoreCase))
					{
						byte[] cont = Encoding.ASCII.GetBytes("HTTP/1.1 100 Continue\r\n\r\n");
						stream.Write(cont, 0, cont.Length);
					}
					body = ReadExactly(stream, length);
				}

				int status;
				byte[] content;
				string type = "text/plain";
				if (method == "GET" || method == "HEAD")
				{
					string file = FileFor(path);
					if (file != null)
					{
						status = 200;
						content = File.ReadAllBytes(file);
						type = TypeOf(file);
					}
					else
					{
						status = 404;
						content = Encoding.ASCII.GetBytes("not found");
					}
				}
				else if (method == "POST")
				{
					status = 200;
					content = Encoding.ASCII.GetBytes("ok");
				}
				else
				{
					status = 405;
					content = Encoding.ASCII.GetBytes("method not allowed");
				}

				string log = method + " " + path + " " + status;
				if (body.Length > 0)
				{
					log += " " + Encoding.UTF8.GetString(body);
				}
				Console.WriteLine(log);

				string head = "HTTP/1.1 " + status + " " + Reason(status) + "\r\n"
					+ "Content-Type: " + type + "\r\n"
					+ "Content-Length: " + content.Length + "\r\n"
					+ "Connection: close\r\n\r\n";
				byte[] headBytes = Encoding.ASCII.GetBytes(head);
				stream.Write(headBytes, 0, headBytes.Length);
				if (method != "HEAD")
				{
					stream.Write(content, 0, content.Length);
				}
				stream.Flush();
			}
			catch (Exception e)
			{
				Console.WriteLine("error: " + e.Message);
			}
		}
	}

	// "http://ads.example/api/v1/1/android?x=1" or "/api/v1/1/android?x=1" -> "/api/v1/1/android"
	static string PathOf(string target)
	{
		int scheme = target.IndexOf("://", StringComparison.Ordinal);
		if (scheme >= 0)
		{
			int slash = target.IndexOf('/', scheme + 3);
			target = slash >= 0 ? target.Substring(slash) : "/";
		}
		int query = target.IndexOfAny(new[] { '?', '#' });
		if (query >= 0)
		{
			target = target.Substring(0, query);
		}
		return target.Length == 0 ? "/" : target;
	}

	// The file under the data folder for a request path, or null (missing, a folder, or outside the folder).
	static string FileFor(string path)
	{
		string relative = Uri.UnescapeDataString(path).TrimStart('/');
		if (relative.Length == 0)
		{
			return null;
		}
		string full = Path.GetFullPath(Path.Combine(dataDir, relative));
		if (!full.StartsWith(dataDir + Path.DirectorySeparatorChar, StringComparison.Ordinal) || !File.Exists(full))
		{
			return null;
		}
		return full;
	}

	static string TypeOf(string file)
	{
		switch (Path.GetExtension(file).ToLowerInvariant())
		{
		case ".png": return "image/png";
		case ".jpg": return "image/jpeg";
		case "": return "application/json";
		case ".json": return "application/json";
		default: return "application/octet-stream";
		}
	}

	static string Reason(int status)
	{
		switch (status)
		{
		case 200: return "OK";
		case 404: return "Not Found";
		case 405: return "Method Not Allowed";
		default: return "Error";
		}
	}

	static string ReadLine(Stream stream)
	{
		StringBuilder sb = new StringBuilder();
		int b;
		while ((b = stream.ReadByte()) >= 0)
		{
			if (b == '\n')
			{
				break;
			}
			if (b != '\r')
			{
				sb.Append((char)b);
			}
		}
		return sb.ToString();
	}

	static byte[] ReadExactly(Stream stream, int count)
	{
		byte[] buffer = new byte[count];
		int read = 0;
		while (read < count)
		{
			int n = stream.Read(buffer, read, count - read);
			if (n <= 0)
			{
				break;
			}
			read += n;
		}
		return buffer;
	}
}
