// Stand-in for the game's rank server (an outside web service): a small HTTP server on this
// machine that answers every request under its prefix with the rank list kept in a file, entries
// separated by "/" and fields by "|" (for example "1001|Alice|12/1002|Bob|9/").
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

public static class RankServer
{
	static HttpListener listener;

	/// <summary>prefix such as "http://127.0.0.1:8765/"; the file is read again for each request.</summary>
	public static void Start(string prefix, string filePath)
	{
		listener = new HttpListener();
		listener.Prefixes.Add(prefix);
		listener.Start();
		HttpListener l = listener;
		Task.Run(() => Serve(l, filePath));
	}

	public static void Stop()
	{
		if (listener != null)
		{
			listener.Close();
			listener = null;
		}
	}

	static async Task Serve(HttpListener l, string filePath)
	{
		while (l.IsListening)
		{
			HttpListenerContext context;
			try
			{
				context = await l.GetContextAsync();
			}
			catch (HttpListenerException)
			{
				return; // stopped
			}
			catch (System.ObjectDisposedException)
			{
				return;
			}
			byte[] body = Encoding.UTF8.GetBytes(File.ReadAllText(filePath).Trim());
			context.Response.ContentType = "text/plain; charset=utf-8";
			context.Response.ContentLength64 = body.Length;
			context.Response.OutputStream.Write(body, 0, body.Length);
			context.Response.Close();
		}
	}
}
