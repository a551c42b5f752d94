// Stand-in for the Java types of Mono.Android (Java.Lang, Java.IO): the base of every Android
// object, a Java string and a file.
namespace Java.Lang
{
    public class Object
    {
    }

    public sealed class String : Object
    {
        private readonly string _value;

        public String(string value)
        {
            _value = value;
        }

        public override string ToString() => _value;
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path)
        {
            AbsolutePath = System.IO.Path.GetFullPath(path);
        }

        public string AbsolutePath { get; }
    }
}
