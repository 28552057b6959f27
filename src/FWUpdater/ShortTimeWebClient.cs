using System;
using System.Net;

namespace FWupdater
{
    /// <summary>
    /// WebClient with a configurable request timeout.
    /// </summary>
    public class ShortTimeWebClient : WebClient
    {
        /// <summary>
        ///  Timeout specification.
        /// </summary>
        public int Timeout { get; set; } = 30000;

        /// <summary>
        ///  Creates the request with the timeout applied.
        /// </summary>
        protected override WebRequest GetWebRequest(Uri address)
        {
            // The timeout is applied to every request, including file downloads, since WebClient
            // creates each request through this override.
            WebRequest wr = base.GetWebRequest(address);
            // Timeout is in milliseconds; the default 30000 means 30 seconds.
            wr.Timeout = Timeout;
            return wr;
        }
    }
}
