/*
 * Same shape as FileResponse but holds the content as a Stream; omitted arguments leave
 * HttpStatusCode.Unused and null, and the status can only be set inside the class.
 */
using System.IO;
using System.Net;

namespace FendaRex.Elnovia.Models
{
    public class FileWebResponse
    {
        public HttpStatusCode StatusCode { get; private set; }
        public Stream fileArray { get; set; }

        public FileWebResponse(HttpStatusCode statusCode = HttpStatusCode.Unused, Stream _fileArray = null)
        {
            this.StatusCode = statusCode;
            this.fileArray = _fileArray;
        }
    }
}
