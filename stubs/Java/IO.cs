// Stand-in for Java.IO.File as Xamarin binds it: a path on the file system.
namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public File(string path)
        {
            Path = path;
        }

        public string Path { get; }

        public string Name => System.IO.Path.GetFileName(Path);

        public long Length() => new System.IO.FileInfo(Path).Length;
    }
}
