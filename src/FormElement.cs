/*
 * One form field: a name with a text value, or a file path when is_file is set.
 */
namespace HttpRequest
{
    public class FormElement
    {
        public string name;
        public string value;
        public bool is_file;
        public string file_path;
    }
}
