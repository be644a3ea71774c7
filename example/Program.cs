/*
 * Builds a form with a title and a file named by the first argument, edits the title, and writes
 * the encoded body to standard output.
 */
using System;

namespace HttpRequest
{
    class Program
    {
        static void Main(string[] args)
        {
            var form = new MultipartFormData
            {
                new FormElement { name = "title", value = "report" },
                new FormElement { name = "upload", is_file = true, file_path = args[0] }
            };
            form.InsertAfterValue("title", " (draft)");
            var data = form.GetData("AaBbCc09");
            using (var output = Console.OpenStandardOutput())
            {
                output.Write(data, 0, data.Length);
            }
        }
    }
}
