/*
 * Carries a user's id with a picture stream and its file name.
 */
using System;
using System.IO;

namespace FendaRex.Elnovia.Models
{
    public class ProfilePictureModel
    {
        public Guid UserId { get; set; }
        public Stream file { get; set; }
        public string fileName { get; set; }

    }
}
