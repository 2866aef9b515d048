/*
 * Pairs an HTTP status with file content held as bytes; omitted constructor arguments leave
 * HttpStatusCode.Unused and null, and only code inside the class can change the status.
 */
using System.Net;

namespace FendaRex.Elnovia.Models
{
    public class FileResponse
    {
        public HttpStatusCode StatusCode { get; private set; }
        public byte[] fileArray { get; set; }

        public FileResponse(HttpStatusCode statusCode = HttpStatusCode.Unused, byte[] _fileArray = null)
        {
            this.StatusCode = statusCode;
            this.fileArray = _fileArray;
        }
    }
}
