/*
 * Abstracts creating HTTP requests from a URI string, and reading or closing their responses.
 */
using System.IO;

namespace Torbetor.Multicam.Configuration.Protocol.Http
{
    internal interface IHttpWebRequestFactory
    {
        IHttpWebRequest Create(string requestUriString);
    }

    internal interface IHttpWebResponse
    {
        Stream GetResponseStream();
        void Close();
    }
}
