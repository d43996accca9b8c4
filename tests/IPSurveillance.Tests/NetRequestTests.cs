/*
 * Checks NetRequest's HTTP exchange against a listener on the loopback address. Serve takes a free
 * port from a throwaway TcpListener, answers one request with HttpListener, and returns the reply
 * WaitRequest produced along with the Authorization and Cache-Control headers it sent. The last
 * test writes a raw response by hand to control its timing.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using RenroRen;
using Xunit;

namespace IPSurveillance.Tests
{
	public class NetRequestTests
	{
		static string Serve(string contentType, string body, out string auth, out string cache)
		{
			// Binding to port 0 lets the system pick a free port, which is read and released for
			// HttpListener.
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
				// WaitRequest runs on a pool task because it blocks until the reply arrives, and
				// this thread has to send that reply.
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
			// This is the Basic encoding of the user and password that Serve passes to NetRequest.
			Assert.Equal("Basic YWRtaW46MTIzNA==", auth);
			Assert.Equal("no-cache", cache);
		}

		[Fact]
		public void ReplyThatIsNotTextHtmlGivesAnEmptyString()
		{
			string auth, cache;
			Assert.Equal("", Serve("text/plain", "OK machinecode=1000\n", out auth, out cache));
		}

		[Fact]
		public void BodyInPiecesSlowerThanTheTimeoutComesWholeAndOneThatStopsMidwayEndsAtTheTimeout()
		{
			foreach (bool stops in new bool[] { false, true })
			{
				TcpListener server = new TcpListener(IPAddress.Loopback, 0);
				server.Start();
				try
				{
					NetRequest nr = new NetRequest("127.0.0.1", ((IPEndPoint)server.LocalEndpoint).Port, null);
					nr.Timeout = 1500;
					Task<string> reply = Task.Run(() => nr.WaitRequest("/melralin-cgi/command.cgi", "?getmachinecode"));
					using (TcpClient client = server.AcceptTcpClient())
					{
						NetworkStream ns = client.GetStream();
						string request = "";
						// Reads the request byte by byte up to the blank line that ends its
						// headers, so the reply starts only after the whole request has arrived.
						while (!request.EndsWith("\r\n\r\n"))
							request += (char)ns.ReadByte();
						string piece = new string('x', 1000);
						// Four 1000-byte pieces make 4000 bytes. The first round declares exactly
						// that; the second declares 8000, so the body stops halfway.
						byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/html\r\nContent-Length: " + (stops ? 8000 : 4000) + "\r\n\r\n");
						ns.Write(head, 0, head.Length);
						// Four pieces 600 ms apart: the whole body takes longer than the timeout.
						for (int i = 0; i < 4; i++)
						{
							ns.Write(Encoding.ASCII.GetBytes(piece), 0, piece.Length);
							Thread.Sleep(600);
						}
						Assert.True(reply.Wait(6000), stops ? "a body that stops midway hangs the request" : "the body never came");
						if (!stops)
							Assert.Equal(piece + piece + piece + piece, reply.Result);
					}
				}
				finally
				{
					server.Stop();
				}
			}
		}
	}
}
