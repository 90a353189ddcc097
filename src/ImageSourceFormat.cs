/*
 * Converts JPEG image data between raw bytes and base64 text, optionally wrapped in a data URI
 * prefix; sources that start like a web address are not decoded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace CYRAFEN
{
    public class ImageSourceFormat
    {
        public static byte[] SourceFormat(string imageSource)
        {
            string substring = imageSource.Substring(0, 4);
            // If the first four characters contain "ht", the source counts as a URL and no bytes
            // are returned.
            if (substring.Contains("http") || substring.Contains("htt") || substring.Contains("ht"))
            {
                return null;
            }
            string trimmed = imageSource.Trim();
            int prefixIndex = trimmed.IndexOf("data:image/jpeg;base64,");
            // The prefix is 23 characters long, so only the payload after it is decoded; for
            // example "data:image/jpeg;base64,AAAA" decodes "AAAA".
            return Convert.FromBase64String(prefixIndex < 0 ? trimmed : trimmed.Substring(prefixIndex + 23));
        }

        public static byte[] StringToByte(string imageSource)
        {
            return Encoding.UTF8.GetBytes(imageSource);
        }
        public static string Base64Format(byte[] imageSource)
        {
            return "data:image/jpeg;base64," + Convert.ToBase64String(imageSource);
        }
    }
}
