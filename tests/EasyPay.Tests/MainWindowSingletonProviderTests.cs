/*
 * Tests SendHttpRequest on the singleton against a one-shot local HttpListener: it must POST the
 * body with the given content type and return the answer text, and on an error status it must
 * throw with the answer body as its message.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using EasyPay.Model;
using Xunit;

namespace EasyPay.Tests
{
    public class MainWindowSingletonProviderTests
    {
        /// <summary>
        /// Answers one request on 127.0.0.1 with the status and body given, and returns what the
        /// request carried and what the call gave back or threw.
        /// </summary>
        private static async Task<(string request, string result)> Exchange(int status, string answer)
        {
            // Binding a TcpListener to port 0 lets the system pick a free port; it is stopped so
            // the HttpListener can claim that same port.
            var port = new TcpListener(IPAddress.Loopback, 0);
            port.Start();
            var url = $"http://127.0.0.1:{((IPEndPoint)port.LocalEndpoint).Port}/";
            port.Stop();
            using var listener = new HttpListener();
            listener.Prefixes.Add(url);
            listener.Start();
            // The call blocks until it is answered, so it runs on the thread pool while this
            // method serves the request.
            var call = Task.Run(() =>
            {
                try
                {
                    return MainWindowSingletonProvider.GetInstance.SendHttpRequest(url, "{\"subject\":\"永久会员\"}", "application/json");
                }
                catch (Exception ex)
                {
                    // Turning the exception into text lets a test compare its message like a
                    // normal result.
                    return "thrown: " + ex.Message;
                }
            });
            var context = await listener.GetContextAsync();
            string request;
            using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
            {
                // The request is flattened to method, content type, byte length and body so that
                // one string comparison covers all of them.
                request = $"{context.Request.HttpMethod} {context.Request.ContentType} {context.Request.ContentLength64} {reader.ReadToEnd()}";
            }
            context.Response.StatusCode = status;
            var bytes = Encoding.UTF8.GetBytes(answer);
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
            return (request, await call);
        }

        [Fact]
        public async Task PostsTheBodyAndReturnsTheAnswer()
        {
            var (request, result) = await Exchange(200, "{\"succ\":true}");

            // 26 is the UTF-8 length: 14 ASCII bytes plus four CJK characters of three bytes each.
            Assert.Equal("POST application/json 26 {\"subject\":\"永久会员\"}", request);
            Assert.Equal("{\"succ\":true}", result);
        }

        [Fact]
        public async Task AnErrorStatusThrowsWithTheErrorBody()
        {
            var (_, result) = await Exchange(500, "{\"succ\":false,\"message\":\"token expired\"}");

            Assert.Equal("thrown: {\"succ\":false,\"message\":\"token expired\"}", result);
        }
    }
}
