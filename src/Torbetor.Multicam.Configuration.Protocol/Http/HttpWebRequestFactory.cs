/*
 * Wraps System.Net.HttpWebRequest and HttpWebResponse in thin adapters, so code written against
 * IHttpWebRequest and IHttpWebResponse reaches the real network classes. Create builds the real
 * request from a URI string and returns its adapter. Every property read or write passes straight
 * through to the wrapped request. GetResponse wraps the real response in a second adapter. Neither
 * adapter keeps any state beyond the object it wraps.
 */
using System;
using System.IO;
using System.Net;

namespace Torbetor.Multicam.Configuration.Protocol.Http
{
    /// <summary>
    /// The members of a web request that CfgWebClient uses.
    /// </summary>
    internal interface IHttpWebRequest
    {
        int Timeout { get; set; }
        int ReadWriteTimeout { get; set; }
        string Method { get; set; }
        long ContentLength { get; set; }
        string ContentType { get; set; }
        Uri RequestUri { get; }
        Stream GetRequestStream();
        IHttpWebResponse GetResponse();
    }

    /// <summary>
    /// Creates requests over System.Net.HttpWebRequest.
    /// </summary>
    internal class HttpWebRequestFactory : IHttpWebRequestFactory
    {
        public IHttpWebRequest Create(string requestUriString)
        {
            // WebRequest.Create picks the request type from the URI scheme. For a scheme other
            // than http or https, this cast throws InvalidCastException. A malformed string throws
            // UriFormatException before that.
            return new HttpWebRequestAdapter((HttpWebRequest)WebRequest.Create(requestUriString));
        }

        private class HttpWebRequestAdapter : IHttpWebRequest
        {
            private readonly HttpWebRequest _request;

            public HttpWebRequestAdapter(HttpWebRequest request)
            {
                _request = request;
            }

            public int Timeout { get { return _request.Timeout; } set { _request.Timeout = value; } }
            public int ReadWriteTimeout { get { return _request.ReadWriteTimeout; } set { _request.ReadWriteTimeout = value; } }
            public string Method { get { return _request.Method; } set { _request.Method = value; } }
            public long ContentLength { get { return _request.ContentLength; } set { _request.ContentLength = value; } }
            public string ContentType { get { return _request.ContentType; } set { _request.ContentType = value; } }
            public Uri RequestUri { get { return _request.RequestUri; } }

            public Stream GetRequestStream()
            {
                return _request.GetRequestStream();
            }

            public IHttpWebResponse GetResponse()
            {
                // Each call wraps the response in a new adapter. Errors from the server or the
                // network surface here as the WebException thrown by HttpWebRequest.GetResponse.
                return new HttpWebResponseAdapter((HttpWebResponse)_request.GetResponse());
            }
        }

        private class HttpWebResponseAdapter : IHttpWebResponse
        {
            private readonly HttpWebResponse _response;

            public HttpWebResponseAdapter(HttpWebResponse response)
            {
                _response = response;
            }

            public Stream GetResponseStream()
            {
                return _response.GetResponseStream();
            }

            /// <summary>
            /// Closing the HttpWebResponse also closes its response stream and frees the
            /// connection. Callers must therefore finish reading the stream first.
            /// </summary>
            public void Close()
            {
                _response.Close();
            }
        }
    }
}
