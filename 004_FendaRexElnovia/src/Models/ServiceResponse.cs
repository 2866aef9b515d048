/*
 * Wraps an HTTP reply as a status code plus either text content or raw bytes, depending on which
 * constructor built it.
 */
using System.Net;

namespace FendaRex.Elnovia.Models
{
    public class ServiceResponse
    {
        /// <summary>
        /// Setters are private, so only the constructors set these values; whichever of Content and
        /// StreamData the chosen constructor does not take stays null.
        /// </summary>
        public HttpStatusCode StatusCode { get; private set; }
        public string Content { get; private set; }
        public byte[] StreamData { get; private set; }


        public ServiceResponse(HttpStatusCode statusCode = HttpStatusCode.Unused, string content = null)
        {
            this.StatusCode = statusCode;
            this.Content = content;
        }

        public ServiceResponse(HttpStatusCode statusCode = HttpStatusCode.Unused, byte[] content = null)
        {
            this.StatusCode = statusCode;
            this.StreamData = content;
        }

    }
}
