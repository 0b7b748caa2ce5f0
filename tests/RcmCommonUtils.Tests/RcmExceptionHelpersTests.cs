namespace RcmCommonUtils.Tests
{
    using System;
    using System.Net;
    using System.Net.Sockets;
    using System.ServiceModel;
    using Xunit;

    /// <summary>
    /// Tests of RcmExceptionHelpers and RcmReflectionUtils.
    /// </summary>
    public class RcmExceptionHelpersTests
    {
        /// <summary>Job 6: a blank message falls through to the inner exception.</summary>
        [Fact]
        public void GetMessageFallsThroughBlankMessages()
        {
            var inner = new InvalidOperationException("inner failure");
            Assert.Equal("inner failure", new Exception(" ", new Exception(string.Empty, inner)).GetMessage());
            Assert.Equal("outer", new Exception("outer", inner).GetMessage());
        }

        /// <summary>Job 7: the first exception of a type, through inner exceptions and aggregates.</summary>
        [Fact]
        public void FindFirstExceptionOfTypeSearchesChainsAndAggregates()
        {
            var first = new ArgumentException("first");
            var second = new ArgumentException("second");
            var aggregate = new AggregateException(
                new InvalidOperationException("wrapper", first),
                new AggregateException(second));
            var chain = new Exception("outer", aggregate);

            Assert.Same(first, chain.FindFirstExceptionOfType<ArgumentException>());
            Assert.Same(second, chain.FindFirstExceptionOfType<ArgumentException>(e => e.Message == "second"));
            Assert.Null(chain.FindFirstExceptionOfType<ArgumentException>(e => e.Message == "third"));
            Assert.Null(chain.FindFirstExceptionOfType<TimeoutException>());
            Assert.Null(((Exception)null).FindFirstExceptionOfType<ArgumentException>());
        }

        /// <summary>Job 8: a real 503 response is retryable, whatever the transport status says.</summary>
        [Fact]
        public void IsRetryableCommunicationExceptionUsesHttpResponse()
        {
            Assert.True(CommunicationExceptionFromServer(HttpStatusCode.ServiceUnavailable).IsRetryableCommunicationException());
            Assert.False(CommunicationExceptionFromServer(HttpStatusCode.NotFound).IsRetryableCommunicationException());
        }

        /// <summary>Without a response the web exception status decides; other causes are not retryable.</summary>
        [Fact]
        public void IsRetryableCommunicationExceptionFallsBackToStatus()
        {
            Assert.True(new CommunicationException("x", new WebException("x", WebExceptionStatus.ConnectFailure)).IsRetryableCommunicationException());
            Assert.False(new CommunicationException("x", new WebException("x", WebExceptionStatus.ProtocolError)).IsRetryableCommunicationException());
            Assert.False(new CommunicationException("x", new TimeoutException()).IsRetryableCommunicationException());
            Assert.False(new CommunicationException("x").IsRetryableCommunicationException());
        }

        /// <summary>Only transient HTTP codes and transport failures are retryable.</summary>
        [Fact]
        public void RetryableCodesAndStatuses()
        {
            Assert.True(((HttpStatusCode)429).IsRetryableHttpStatusCode());
            Assert.False(HttpStatusCode.BadRequest.IsRetryableHttpStatusCode());
            Assert.True(WebExceptionStatus.Timeout.IsRetryableWebExceptionStatus());
            Assert.False(WebExceptionStatus.Success.IsRetryableWebExceptionStatus());
        }

        /// <summary>Job 9: every flattened inner exception is logged, in order.</summary>
        [Fact]
        public void ToLoggingStringJoinsFlattenedInnerExceptions()
        {
            var a = new InvalidOperationException("a");
            var b = new ArgumentException("b");
            var aggregate = new AggregateException(a, new AggregateException(b));

            Assert.Equal(a.ToString() + b.ToString(), aggregate.ToLoggingString());
        }

        /// <summary>Job 10: the property name of a member expression.</summary>
        [Fact]
        public void GetPropertyNameReadsMemberName()
        {
            var text = "abc";
            Assert.Equal("Length", RcmReflectionUtils.GetPropertyName(() => text.Length));
            Assert.Throws<InvalidCastException>(() => RcmReflectionUtils.GetPropertyName(() => text.Length + 1));
        }

        /// <summary>
        /// Makes a real request to a listener on 127.0.0.1 that answers with the given status, and wraps
        /// the resulting WebException as a communication layer would.
        /// </summary>
        /// <param name="statusCode">The status the listener answers with.</param>
        /// <returns>The communication exception.</returns>
        private static CommunicationException CommunicationExceptionFromServer(HttpStatusCode statusCode)
        {
            var portFinder = new TcpListener(IPAddress.Loopback, 0);
            portFinder.Start();
            int port = ((IPEndPoint)portFinder.LocalEndpoint).Port;
            portFinder.Stop();

            string prefix = $"http://127.0.0.1:{port}/";
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add(prefix);
                listener.Start();
                var answer = listener.GetContextAsync().ContinueWith(t =>
                {
                    t.Result.Response.StatusCode = (int)statusCode;
                    t.Result.Response.Close();
                });

#pragma warning disable SYSLIB0014 // WebRequest is what produces a WebException with an HttpWebResponse.
                var request = (HttpWebRequest)WebRequest.Create(prefix);
#pragma warning restore SYSLIB0014
                request.Timeout = 10000;
                var webException = Assert.Throws<WebException>(() => request.GetResponse().Dispose());
                answer.Wait(10000);
                return new CommunicationException("call failed", webException);
            }
        }
    }
}
