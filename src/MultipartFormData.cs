/*
 * Builds a multipart/form-data request body from the list of form elements and edits the text
 * values of elements found by name. GetData writes the elements in list order as
 * boundary-delimited parts: text parts carry a name and value, and file parts carry the file name,
 * a MIME type taken from that name, and the file's bytes. The four editing methods share one
 * pattern: collect every element with the given name in list order, then act on the one at index,
 * or on all of them when index is -1.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace HttpRequest
{
    public class MultipartFormData : List<FormElement>
    {
        /// <summary>
        /// The boundary is written as given; with an empty list the result is only the closing
        /// delimiter, "--AaBbCc09--" by default.
        /// </summary>
        public byte[] GetData(string boundary = "AaBbCc09")
        {
            
            // Parts are chained lazily with Concat and copied into one array only by ToArray at
            // the end.
            IEnumerable<byte> body = new byte[] { };

            for (int i = 0; i < Count; i++)
            {
                // Each part opens with a delimiter line such as "--AaBbCc09\r\n".
                body = body.Concat(Encoding.ASCII.GetBytes($"--{boundary}\r\n"));

                if (!this[i].is_file)
                {
                    // Quotes inside a name are not escaped.
                    body = body.Concat(Encoding.UTF8.GetBytes($"Content-Disposition: form-data; name=\"{this[i].name}\"\r\n\r\n"));
                    // The blank line ending the header above separates it from the value, and the
                    // trailing CRLF ends the part before the next delimiter.
                    body = body.Concat(Encoding.UTF8.GetBytes($"{this[i].value}\r\n"));
                }
                else
                {
                    var file = this[i].file_path;
                    var file_name = Path.GetFileName(file);
                    body = body.Concat(Encoding.UTF8.GetBytes($"Content-Disposition: form-data; name=\"{this[i].name}\"; filename=\"{file_name}\"\r\n"));
                    // The MIME type is looked up from the file name, so it depends on the
                    // extension.
                    body = body.Concat(Encoding.ASCII.GetBytes($"Content-Type: {System.Web.MimeMapping.GetMimeMapping(file_name)}\r\n\r\n"));
                    // The file is read in full; a read failure throws and no body is returned.
                    body = body.Concat(File.ReadAllBytes(file));
                    body = body.Concat(Encoding.ASCII.GetBytes("\r\n"));
                }
            }

            // The closing delimiter carries two trailing hyphens and no CRLF.
            body = body.Concat(Encoding.ASCII.GetBytes($"--{boundary}--"));

            return body.ToArray();
        }

        public void RemoveElements(String name,int index=0)
        {
            // Index counts only among same-named elements: with names [a, b, a],
            // RemoveElements("a", 1) removes the third element.
            var item = FindAll(x => x.name == name);
            if (item == null) return;
            if(item.Count < 1) return;
            if(index == -1)
            {
                for(int i = 0; i< item.Count; i++)
                {
                    this.Remove(item[i]);
                }
            }
            else
            {
                // An index below -1 or at least the match count leaves the list unchanged.
                if (item.Count > index && index > -1)
                {
                    this.Remove(item[index]);
                }
            }
        }
        public void SetValue(String name,String value,int index = 0)
        {
            var item = FindAll(x => x.name == name);
            if (item == null) return;
            if (item.Count < 1) return;
            if (index == -1)
            {
                for (int i = 0; i < item.Count; i++)
                {
                    item[i].value = value;
                }
            }
            else
            {
                if (item.Count > index && index > -1)
                {
                    item[index].value = value;
                }
            }
        }
        /// <summary>
        /// The text is prefixed, so value "x" with "pre" becomes "prex".
        /// </summary>
        public void InsertBeforeValue(String name, String value, int index = 0)
        {
            var item = FindAll(x => x.name == name);
            if (item == null) return;
            if (item.Count < 1) return;
            if (index == -1)
            {
                for (int i = 0; i < item.Count; i++)
                    item[i].value = value + item[i].value;   
            }
            else if(item.Count > index && index > -1)
                    item[index].value = value + item[index].value;

        }
        /// <summary>
        /// The text is appended, so "x" with "post" becomes "xpost".
        /// </summary>
        public void InsertAfterValue(String name, String value, int index = 0)
        {
            var item = FindAll(x => x.name == name);
            if (item == null) return;
            if (item.Count < 1) return;
            if (index == -1)
            {
                for (int i = 0; i < item.Count; i++)
                    item[i].value +=  value;
            }
            else if (item.Count > index && index > -1)
                item[index].value +=  value;
        }
    }
}
