using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using RenroRen;
using Xunit;

namespace IPSurveillance.Tests
{
	public class NetRequestTests
	{
		static string Serve(string contentType, string body, out string auth, out string cache)
		{
			TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
			probe.Start();
			int port = ((IPEndPoint)probe.LocalEndpoint).Port;
			probe.Stop();
			HttpListener http = new HttpListener();
			http.Prefixes.Add("http://127.0.0.1:" + port + "/");
			http.Start();
			try
			{
				Task<HttpListenerContext> next = http.GetContextAsync();
				Task<string> reply = Task.Run(() => new NetRequest("127.0.0.1", port, null, "admin", "1234").WaitRequest("/melralin-cgi/command.cgi", "?getmachinecode"));
				HttpListenerContext ctx = next.Result;
				auth = ctx.Request.Headers["Authorization"];
				cache = ctx.Request.Headers["Cache-Control"];
				byte[] data = Encoding.ASCII.GetBytes(body);
				ctx.Response.ContentType = contentType;
				ctx.Response.ContentLength64 = data.Length;
				ctx.Response.OutputStream.Write(data, 0, data.Length);
				ctx.Response.Close();
				return reply.Result;
			}
			finally
			{
				http.Close();
			}
		}

		[Fact]
		public void CommandCarriesBasicAuthAndNoCacheAndGetsTheReplyLine()
		{
			string auth, cache;
			Assert.Equal("OK machinecode=1000\n", Serve("text/html", "OK machinecode=1000\n", out auth, out cache));
			Assert.Equal("Basic YWRtaW46MTIzNA==", auth);
			Assert.Equal("no-cache", cache);
		}

		[Fact]
		public void ReplyThatIsNotTextHtmlGivesAnEmptyString()
		{
			string auth, cache;
			Assert.Equal("", Serve("text/plain", "OK machinecode=1000\n", out auth, out cache));
		}
	}
}
