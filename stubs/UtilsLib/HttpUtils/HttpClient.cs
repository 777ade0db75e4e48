// Replacement of the maker's UtilsLib (not served by any registry): only the members MachineLib calls.
using System;
using System.Net.Http;
using System.Text;

namespace UtilsLib.HttpUtils
{
    public static class HttpClient
    {
        private static readonly System.Net.Http.HttpClient client = new System.Net.Http.HttpClient { Timeout = TimeSpan.FromSeconds(10) };

        /// <summary>
        /// Posts body as UTF-8 JSON and returns the response body, or "" on a transport or HTTP error.
        /// </summary>
        public static string Post(string url, string body)
        {
            try
            {
                using (StringContent content = new StringContent(body, Encoding.UTF8, "application/json"))
                using (HttpResponseMessage response = client.PostAsync(url, content).GetAwaiter().GetResult())
                {
                    if (!response.IsSuccessStatusCode)
                    {
                        return "";
                    }
                    return response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
                }
            }
            catch (Exception)
            {
                return "";
            }
        }
    }
}
