namespace RcmCommonUtils
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net;
    using System.ServiceModel;

    /// <summary>
    /// Provide helper methods for RCM Exception. 
    /// </summary>
    public static class RcmExceptionHelpers
    {
        /// <summary>
        /// HTTP Error code for TooManyRequests.
        /// </summary>
        public const HttpStatusCode TooManyRequestsStatusCode = HttpStatusCode.TooManyRequests;

        /// <summary>
        /// Get the message from the exception recursively.
        /// </summary>
        /// <param name="ex">Exception from which message need to be extracted.</param>
        /// <returns>Formatted message.</returns>
        public static string GetMessage(this Exception ex)
        {
            string message = ex.Message;

            // Falls through to the inner exception only when this message is blank; a non-blank
            // outer message always wins.
            if (string.IsNullOrWhiteSpace(message) && ex.InnerException != null)
            {
                message = ex.InnerException.GetMessage();
            }

            return message;
        }

        /// <summary>
        /// Find the first exception of the given type that is relevant.
        /// </summary>
        /// <param name="e">First exception.</param>
        /// <param name="isRelevant">Optional. If not null, the function will return the first retrieved exception of type T that satisfies the given predicate (isRelevant).
        /// If there is no exception of type T satisfying the predicate, null is returned.
        /// If null, the function will return the first exception of type T, or null if no such exception is found.</param>
        /// <typeparam name="T">Type of exception to find.</typeparam>
        /// <returns>The exception if it is present; otherwise, default.</returns>
        public static T FindFirstExceptionOfType<T>(this Exception e, Predicate<T> isRelevant = null) where T : Exception
        {
            if (e == null)
            {
                return default(T);
            }

            // An explicit stack gives a depth-first walk without recursion, visiting an exception
            // before its inner ones.
            var stack = new Stack<Exception>();
            stack.Push(e);

            while (stack.Count != 0)
            {
                Exception exception = stack.Pop();
                var exceptionAsT = exception as T;

                if (exceptionAsT != null)
                {
                    if (isRelevant != null)
                    {
                        if (isRelevant(exceptionAsT))
                        {
                            return exceptionAsT;
                        }
                    }
                    else
                    {
                        return exceptionAsT;
                    }
                }

                if (exception.InnerException != null)
                {
                    stack.Push(exception.InnerException);
                }

                // For an AggregateException the InnerException is the first inner item, so that
                // item can be pushed and visited twice; a matching one is still found first.
                if (exception is AggregateException)
                {
                    // Reversed before pushing so the flattened inner exceptions are popped in
                    // their original order.
                    foreach (Exception innerException in ((AggregateException)exception).Flatten().InnerExceptions.Reverse())
                    {
                        stack.Push(innerException);
                    }
                }
            }

            return default(T);
        }

        /// <summary>
        /// Determine whether the CommunicationException is retryable, if so, please call the specific API again.
        /// </summary>
        /// <param name="ex">CommunicationException</param>
        /// <returns>If this exception is retryable then true else false.</returns>
        public static bool IsRetryableCommunicationException(this CommunicationException ex)
        {
            // Only a WebException directly inside the CommunicationException is examined; any
            // other cause counts as not retryable.
            var webException = ex.InnerException as WebException;
            if (webException != null)
            {
                var webResponse = webException.Response as HttpWebResponse;
                if (webResponse != null)
                {
                    // When a response exists its HTTP status decides, and the transport status is
                    // not consulted.
                    return webResponse.StatusCode.IsRetryableHttpStatusCode();
                }
                else
                {
                    return webException.Status.IsRetryableWebExceptionStatus();
                }
            }

            return false;
        }

        /// <summary>
        /// Is a given HTTP status code a retryable code.
        /// </summary>
        /// <param name="httpStatusCode">Input HTTP status code.</param>
        /// <returns>True if retryable, false otherwise.</returns>
        public static bool IsRetryableHttpStatusCode(this HttpStatusCode httpStatusCode)
        {
            switch (httpStatusCode)
            {
                // Timeouts, conflicts, throttling (429) and server-side 500, 503 and 504 are
                // treated as transient. Other 4xx and 5xx codes are final.
                case HttpStatusCode.RequestTimeout:
                case HttpStatusCode.Conflict:
                case TooManyRequestsStatusCode:
                case HttpStatusCode.InternalServerError:
                case HttpStatusCode.ServiceUnavailable:
                case HttpStatusCode.GatewayTimeout:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Is a given web exception status code a retryable code.
        /// </summary>
        /// <param name="webExceptionStatus">Input web exception status code.</param>
        /// <returns>True if retryable, false otherwise.</returns>
        public static bool IsRetryableWebExceptionStatus(this WebExceptionStatus webExceptionStatus)
        {
            switch (webExceptionStatus)
            {
                // Connection, DNS, TLS and timeout failures are treated as transient; protocol
                // errors and other statuses are not.
                case WebExceptionStatus.NameResolutionFailure:
                case WebExceptionStatus.ConnectFailure:
                case WebExceptionStatus.ReceiveFailure:
                case WebExceptionStatus.RequestCanceled:
                case WebExceptionStatus.ConnectionClosed:
                case WebExceptionStatus.TrustFailure:
                case WebExceptionStatus.SecureChannelFailure:
                case WebExceptionStatus.KeepAliveFailure:
                case WebExceptionStatus.Timeout:
                case WebExceptionStatus.ProxyNameResolutionFailure:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Converts an aggregate exception to a string of all the contained exceptions.
        /// </summary>
        /// <param name="aggregateException">The aggregate exception.</param>
        /// <returns>A string containing the contained exceptions.</returns>
        public static string ToLoggingString(this AggregateException aggregateException)
        {
            var stringBuilder = new System.Text.StringBuilder();
            foreach (var innerException in aggregateException.Flatten().InnerExceptions)
            {
                // Entries are appended with no separator, so each ToString output runs straight
                // into the next.
                stringBuilder.Append(innerException.ToString());
            }

            return stringBuilder.ToString();
        }
    }
}
