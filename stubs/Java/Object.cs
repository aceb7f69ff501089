// Stand-in for Java.Lang.Object as Xamarin binds it.
namespace Java.Lang
{
    public class Object
    {
    }
}
