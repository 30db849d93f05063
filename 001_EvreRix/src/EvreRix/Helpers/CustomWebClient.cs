using System;
using System.Net;

namespace EvreRix.Helpers
{
    /// <summary>
    /// A WebClient whose Timeout bounds each request it makes.
    /// </summary>
    public class CustomWebClient : WebClient
    {
        public TimeSpan Timeout { get; set; } = TimeSpan.FromSeconds(100);

        protected override WebRequest GetWebRequest(Uri address)
        {
            WebRequest request = base.GetWebRequest(address);
            request.Timeout = (int)Timeout.TotalMilliseconds;
            return request;
        }
    }
}
