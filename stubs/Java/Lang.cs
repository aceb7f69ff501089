// Stand-in for Java.Lang as Xamarin binds it: Object with the boxing conversions the code uses, the Float
// and String boxes, and Throwable made from a .NET exception.
namespace Java.Lang
{
    public class Object
    {
        public static implicit operator Object(float value) => new Float(value);

        public static explicit operator int(Object value) => (int)((Float)value).Value;
    }

    public sealed class Float : Object
    {
        public Float(float value)
        {
            Value = value;
        }

        public float Value { get; }

        public override string ToString() => Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
    }

    public sealed class String : Object
    {
        private readonly string Text;

        public String(string text)
        {
            Text = text;
        }

        public override string ToString() => Text;
    }

    public class Throwable : Object
    {
        private Throwable(System.Exception exception)
        {
            Exception = exception;
        }

        public System.Exception Exception { get; }

        public static Throwable FromException(System.Exception exception) => new Throwable(exception);

        public override string ToString() => Exception.Message;
    }
}
