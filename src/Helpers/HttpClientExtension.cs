using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Cryptography;
using System.Text;

namespace Fenrito.TV.App.Helpers
{
    /// <summary>
    /// Adds a signed Authorization header to the client's default headers, so every later request
    /// on the same client carries it.
    /// </summary>
    public static class HttpClientExtension
    {
        private const string AuthType = "Fenrito";

        /// <summary>
        /// Method to add fenrito authentication headers for the supplied client
        /// </summary>
        /// <param name="client">reference to the client that will add the authentication headers</param>
        /// <param name="username">fenrito username (typically email address)</param>
        /// <param name="password">fenrito password</param>
        /// <param name="overrideDate">Optional override for the date header value</param>
        public static HttpClient AddFenritoAuthHeader(this HttpClient client, string username, string password, DateTime? overrideDate = null)
        {
            if (string.IsNullOrWhiteSpace(username))
            {
                throw new ArgumentNullException("username");
            }

            if (string.IsNullOrWhiteSpace(password))
            {
                throw new ArgumentNullException("password");
            }

            // Set the Date header value
            if (overrideDate.HasValue)
            {
                // An override replaces any existing Date, which lets a caller reproduce a known
                // signature.
                client.DefaultRequestHeaders.Date = new DateTimeOffset(overrideDate.Value);
            }
            else if (!client.DefaultRequestHeaders.Date.HasValue)
            {
                // An existing Date is kept, so the signature stays tied to whatever date the
                // header already holds.
                client.DefaultRequestHeaders.Date = new DateTimeOffset(DateTime.UtcNow);
            }

            // The signature covers the Date header in RFC 1123 form ("R"), so the server must see
            // exactly this Date value for the signature to match.
            client.DefaultRequestHeaders.Authorization = GetAuthorizationHeader(
                username,
                password,
                client.DefaultRequestHeaders.Date.Value.ToString("R"));

            return client;
        }

        private static AuthenticationHeaderValue GetAuthorizationHeader(
            string userName,
            string password,
            string dateHeaderValue)
        {
            // The password is the HMAC key and the date string is the message, giving a header of
            // the form "Fenrito username:base64signature".
            using (var hmac = new HMACSHA256(Encoding.UTF8.GetBytes(password)))
            {
                hmac.Initialize();

                var signature = Convert.ToBase64String(
                    hmac.ComputeHash(Encoding.UTF8.GetBytes(dateHeaderValue)));

                return new AuthenticationHeaderValue(AuthType, string.Format("{0}:{1}", userName, signature));
            }
        }
    }
}
