// Stand-in for the Android host's Java.Lang.Object (no Android here): a plain managed object that can also
// carry a boxed value, as the host's implicit conversions from and to primitive values and strings do.
using System;

namespace Java.Lang
{
    public partial class Object : IDisposable
    {
        internal object mValue;

        public Object()
        {
        }

        internal Object(object value)
        {
            mValue = value;
        }

        // The object's class, for the host's reflection (Java.Lang.Reflect); the runtime's, not the object's data.
        [System.Runtime.Serialization.IgnoreDataMember]
        public Class Class
        {
            get { return new Class(GetType()); }
        }

        public virtual void Dispose()
        {
        }

        public override string ToString()
        {
            return mValue != null ? Convert.ToString(mValue, System.Globalization.CultureInfo.InvariantCulture) : base.ToString();
        }

        public override bool Equals(object obj)
        {
            if (mValue != null && obj is Object other && other.mValue != null)
            {
                return mValue.Equals(other.mValue);
            }
            return base.Equals(obj);
        }

        public override int GetHashCode()
        {
            return mValue != null ? mValue.GetHashCode() : base.GetHashCode();
        }

        internal static T Unbox<T>(Object value)
        {
            if (value == null)
            {
                throw new NullReferenceException();
            }
            if (value.mValue is T t)
            {
                return t;
            }
            return (T)Convert.ChangeType(value.mValue ?? value.ToString(), typeof(T), System.Globalization.CultureInfo.InvariantCulture);
        }

        public static implicit operator Object(bool value)
        {
            return new Object(value);
        }

        public static implicit operator Object(int value)
        {
            return new Integer(value);
        }

        public static implicit operator Object(string value)
        {
            return value == null ? null : new Object(value);
        }

        public static explicit operator int(Object value)
        {
            return Unbox<int>(value);
        }

        public static explicit operator string(Object value)
        {
            return value?.ToString();
        }
    }
}
