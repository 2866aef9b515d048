/*
 * Groups the types used to build an invoice claim: configured form fields with their data types
 * and entered values, file payloads and file descriptors for attachments, and the id returned for
 * a successful submission. All are nested inside InvoiceClaimModel, so outside code names them as
 * InvoiceClaimModel.FieldArray and so on, as the submission request does for its attributes.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace FendaRex.Elnovia.Models
{
    public class InvoiceClaimModel
    {
        public class DataType
        {
            public string displayName { get; set; }
            public string name { get; set; }
            public int index { get; set; }
        }

        public class FileHolder
        {
            /// <summary>
            /// FileHolder keeps the whole file in memory as a byte array next to its name.
            /// </summary>
            public byte[] fileData { get; set; }
            public string fileName { get; set; }

            public string ClassID { get; set; }
        }
        public class FileBox
        {
            public string fileName { get; set; }
            public string filePath { get; set; }
            public string fileLocation { get; set; }
            public string fileType { get; set; }

        }

        public class FileBoxHolder
        {
            public List<FileBox> FileList { get; set; }
        }

        public class InvoiceSuccessResponse
        {
            public string InvoiceID { get; set; }
        }



        public class FieldArray
        {
            public string id { get; set; }
            public string source { get; set; }
            public string destination { get; set; }
            public DataType dataType { get; set; }
            public bool required { get; set; }
            public int sortOrder { get; set; }
            public string valueAsString { get; set; }
            /// <summary>
            /// Reading name yields source, so a field's source doubles as its name.
            /// </summary>
            public string name
            {
                get => this.source;
                set => value = this.source;
            }
        }
        public class InvoiceFields
        {
            public List<FieldArray> FieldData { get; set; }
        }

        public class fileCollection
        {
            public string fileName { get; set; }
            public string fileExtension { get; set; }
            public int fileSize { get; set; }
        }
    }
      
}
