/*
 * Checks that ShortTimeWebClient with a 300 ms Timeout gives up on a local server that holds the
 * request open, failing with WebExceptionStatus.Timeout.
 */
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace FWupdater.Tests
{
    public class ShortTimeWebClientTests
    {
        [Fact]
        public void RequestThatOutlastsTheTimeoutEndsWithTimeout()
        {
            // Binding to port 0 lets the system pick a free port, which is released at once for
            // the HttpListener prefix.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();

            var prefix = "http://127.0.0.1:" + port + "/";
            using(var listener = new HttpListener())
            using(var answer = new ManualResetEventSlim())
            {
                listener.Prefixes.Add(prefix);
                listener.Start();
                // Answers once the client has given up, or after ten seconds at most.
                Task.Run(async () =>
                {
                    var context = await listener.GetContextAsync();
                    answer.Wait(10000);
                    context.Response.Close();
                });

                using(var client = new ShortTimeWebClient { Timeout = 300 })
                {
                    var ex = Assert.Throws<WebException>(() => client.DownloadString(prefix + "info.json"));
                    Assert.Equal(WebExceptionStatus.Timeout, ex.Status);
                }

                // Releases the server task so it closes the response now instead of waiting out
                // the ten seconds.
                answer.Set();
            }
        }
    }
}
