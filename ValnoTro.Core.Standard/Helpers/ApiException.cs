using System;
using System.Net;
using Newtonsoft.Json;
using ZendaVia.Web.Api.Models.Errors;

namespace ValnoTro.Core.Standard.Helpers
{
    /// <summary>An error answer of the web API; the message is the error's description, fit to show the member.</summary>
    public class ApiException : Exception
    {
        public ApiException(HttpStatusCode statusCode, ExtendedException error)
            : base(error?.ErrorDescription ?? $"The server answered {(int)statusCode} ({statusCode}). Please try again.")
        {
            StatusCode = statusCode;
            Error = error;
        }

        public HttpStatusCode StatusCode { get; }

        /// <summary>The API's own error, or null when the answer carried none.</summary>
        public ExtendedException Error { get; }

        internal static ApiException From(HttpStatusCode statusCode, string json)
        {
            ExtendedException error = null;
            try
            {
                error = JsonConvert.DeserializeObject<ExtendedException>(json);
            }
            catch (JsonException)
            {
            }

            return new ApiException(statusCode, error);
        }
    }
}
