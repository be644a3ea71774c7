/*
 * Checks GetData against exact expected bytes for text, file and empty forms, and checks the
 * name-and-index edits through Edit, which renders a form with a repeated name as one string.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

namespace HttpRequest
{
    public class MultipartFormDataTests
    {
        /// <summary>
        /// A fresh form per call keeps edits from leaking between assertions, and joining
        /// name=value pairs in list order compares both order and values.
        /// </summary>
        static string Edit(Action<MultipartFormData> edit)
        {
            var form = new MultipartFormData
            {
                new FormElement { name = "a", value = "1" },
                new FormElement { name = "b", value = "2" },
                new FormElement { name = "a", value = "3" }
            };
            edit(form);
            return string.Join(",", form.Select(x => x.name + "=" + x.value));
        }

        [Fact]
        public void GetData_writes_text_and_file_parts()
        {
            // The GUID-named folder lets the file keep a fixed name without clashing with other
            // runs.
            var folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            // Non-ASCII text in the file name and the value checks that the output is UTF-8
            // encoded.
            var file = Path.Combine(folder, "café.txt");
            File.WriteAllText(file, "hello");
            var form = new MultipartFormData
            {
                new FormElement { name = "city", value = "Zürich" },
                new FormElement { name = "upload", is_file = true, file_path = file }
            };
            // Each part is the boundary line, headers, a blank line, content and CRLF; filename is
            // the path's last segment, and the closing boundary has no trailing CRLF.
            var expected = "--AaBbCc09\r\nContent-Disposition: form-data; name=\"city\"\r\n\r\nZürich\r\n"
                + "--AaBbCc09\r\nContent-Disposition: form-data; name=\"upload\"; filename=\"café.txt\"\r\n"
                + "Content-Type: text/plain\r\n\r\nhello\r\n--AaBbCc09--";
            Assert.Equal(Encoding.UTF8.GetBytes(expected), form.GetData());
            Directory.Delete(folder, true);
        }

        [Fact]
        public void GetData_of_empty_form_and_missing_file()
        {
            Assert.Equal("--AaBbCc09--", Encoding.ASCII.GetString(new MultipartFormData().GetData()));
            var form = new MultipartFormData { new FormElement { name = "f", is_file = true, file_path = "missing.txt" } };
            // The file is expected to be read only when GetData runs, so the missing path fails
            // there rather than when the element is added.
            Assert.Throws<FileNotFoundException>(() => form.GetData());
        }

        // Index 1 is the second "a", -1 is every "a", and 2 is out of range for "a".
        [Fact]
        public void RemoveElements_by_name_index()
        {
            Assert.Equal("a=1,b=2", Edit(f => f.RemoveElements("a", 1)));
            Assert.Equal("b=2", Edit(f => f.RemoveElements("a", -1)));
            Assert.Equal("a=1,b=2,a=3", Edit(f => f.RemoveElements("a", 2)));
        }

        [Fact]
        public void SetValue_by_name_index()
        {
            Assert.Equal("a=1,b=2,a=x", Edit(f => f.SetValue("a", "x", 1)));
            Assert.Equal("a=x,b=2,a=x", Edit(f => f.SetValue("a", "x", -1)));
            // An index past the last match is expected to change nothing and throw nothing.
            Assert.Equal("a=1,b=2,a=3", Edit(f => f.SetValue("a", "x", 2)));
        }

        [Fact]
        public void InsertBeforeValue_by_name_index()
        {
            // The inserted text is joined onto the existing value; no element is added.
            Assert.Equal("a=1,b=2,a=x3", Edit(f => f.InsertBeforeValue("a", "x", 1)));
            Assert.Equal("a=x1,b=2,a=x3", Edit(f => f.InsertBeforeValue("a", "x", -1)));
            Assert.Equal("a=1,b=2,a=3", Edit(f => f.InsertBeforeValue("a", "x", 2)));
        }

        [Fact]
        public void InsertAfterValue_by_name_index()
        {
            Assert.Equal("a=1,b=2,a=3x", Edit(f => f.InsertAfterValue("a", "x", 1)));
            Assert.Equal("a=1x,b=2,a=3x", Edit(f => f.InsertAfterValue("a", "x", -1)));
            Assert.Equal("a=1,b=2,a=3", Edit(f => f.InsertAfterValue("a", "x", 2)));
        }
    }
}
