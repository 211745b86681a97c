/*
 * Wraps any managed value in a Java.Lang.Object so that Android APIs which take Java objects can
 * carry it.
 */
using Java.Lang;

namespace TrignoAvantiAndroid.TrignoGlobal
{
    public class JavaObjectWrapper<T> : Object
    {
        public JavaObjectWrapper(T obj)
        {
            Value = obj;
        }
        public T Value { get; private set; }

    }
}
