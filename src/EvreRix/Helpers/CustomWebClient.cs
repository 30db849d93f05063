using System;
using System.Net;
using System.Text;
using Newtonsoft.Json;
using SharedSources;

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

        /// <summary>
        /// Posts the body as JSON to the vendor's server API and returns its answer.
        /// </summary>
        public static string PostToServerApi(object body)
        {
            using (CustomWebClient client = new CustomWebClient { Timeout = TimeSpan.FromSeconds(30), Encoding = Encoding.UTF8 })
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                return client.UploadString(PublicConstants.Dornezo_ServerApi_URL, JsonConvert.SerializeObject(body));
            }
        }
    }
}
