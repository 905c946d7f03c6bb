using System;
using System.Net;
using System.Net.Http;

namespace LansaBex
{
    /// <summary>
    /// HTTP client for the application server's OData services at the given URL, carrying the
    /// browser context's cookies and user agent.
    /// </summary>
    internal class WELTADOROdataProvider : HttpClient
    {
        private readonly string url;

        public WELTADOROdataProvider(string url, AgentLogger logger)
            : base(new HttpClientHandler { UseCookies = false })
        {
            this.url = url;
            BaseAddress = new Uri(url.TrimEnd('/') + "/");
        }

        public void initializeConnection(AgentContext context, bool binary)
        {
            if (!string.IsNullOrEmpty(context.cookies))
                DefaultRequestHeaders.TryAddWithoutValidation("Cookie", context.cookies);
            if (!string.IsNullOrEmpty(context.useragent))
                DefaultRequestHeaders.TryAddWithoutValidation("User-Agent", context.useragent);
            DefaultRequestHeaders.TryAddWithoutValidation("Accept", binary ? "application/octet-stream" : "application/json");
        }

        public HttpResponseMessage PatchAsync(string path, HttpContent content, string filename, long length)
        {
            using (content)
            {
                content.Headers.ContentLength = length;
                var request = new HttpRequestMessage(new HttpMethod("PATCH"), path) { Content = content };
                return SendAsync(request).Result;
            }
        }

        public string getRemoteCertificateHash()
        {
            ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls12;
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(url);
            using (HttpWebResponse response = (HttpWebResponse)request.GetResponse())
            {
                response.Close();
                return request.ServicePoint.Certificate.GetCertHashString();
            }
        }
    }
}
