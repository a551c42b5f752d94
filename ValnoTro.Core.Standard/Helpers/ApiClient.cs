using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using ValnoTro.Core.Standard.Statics;

namespace ValnoTro.Core.Standard.Helpers
{
    /// <summary>
    /// JSON over HTTP to the web API at <see cref="ApiSettings.BaseUrl"/>, carrying the stored session
    /// token. An error answer becomes an <see cref="ApiException"/>. Every data source goes through it;
    /// it never returns to the caller's context, so callers may block on it.
    /// </summary>
    public class ApiClient
    {
        private static readonly HttpClient _http = new HttpClient();

        public Task<T> GetAsync<T>(string path) => SendAsync<T>(HttpMethod.Get, path, null);

        public Task<T> PostAsync<T>(string path, object body) => SendAsync<T>(HttpMethod.Post, path, body);

        public Task PostAsync(string path, object body = null) => SendAsync<object>(HttpMethod.Post, path, body);

        public Task PutAsync(string path, object body) => SendAsync<object>(HttpMethod.Put, path, body);

        public async Task<T> SendAsync<T>(HttpMethod method, string path, object body)
        {
            using var request = new HttpRequestMessage(method, ApiSettings.BaseUrl.TrimEnd('/') + path);
            var token = SettingsStorage.Token;
            if (token != null)
            {
                request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", token);
            }

            if (body != null)
            {
                request.Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json");
            }

            using var response = await _http.SendAsync(request).ConfigureAwait(false);
            var json = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
            if (!response.IsSuccessStatusCode)
            {
                throw ApiException.From(response.StatusCode, json);
            }

            return string.IsNullOrEmpty(json) ? default : JsonConvert.DeserializeObject<T>(json);
        }
    }
}
