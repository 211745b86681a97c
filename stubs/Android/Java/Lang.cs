// Stand-in for the Android host's Java.Lang types the app uses: String and ICharSequence, Boolean, Class,
// Thread, Exception, and the reflection types of Java.Lang.Reflect (over .NET reflection).
using System;
using System.Reflection;

namespace Java.Lang
{
    public partial interface ICharSequence
    {
    }

    public sealed partial class String : Object, ICharSequence
    {
        private readonly string mText;

        public String(string text) : base(text)
        {
            mText = text ?? "";
        }

        public override string ToString()
        {
            return mText;
        }
    }

    public sealed partial class Boolean : Object
    {
        public static Class Type
        {
            get { return new Class(typeof(bool)); }
        }
    }

    // A class of the host's reflection: a .NET type.
    public sealed partial class Class : Object
    {
        private const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        internal Class(System.Type type)
        {
            ClassType = type;
        }

        internal System.Type ClassType { get; }

        public Reflect.Field GetDeclaredField(string name)
        {
            // Unlike Java's getDeclaredField, which looks only at the class itself, this walks up
            // through the base types and returns the first field it finds with that name.
            for (System.Type t = ClassType; t != null; t = t.BaseType)
            {
                FieldInfo field = t.GetField(name, Declared);
                if (field != null)
                {
                    return new Reflect.Field(field);
                }
            }
            throw new NoSuchFieldException(name);
        }

        public Reflect.Method GetDeclaredMethod(string name, params Class[] parameterTypes)
        {
            System.Type[] types = Array.ConvertAll(parameterTypes ?? new Class[0], c => c.ClassType);
            // Base types are searched here too, unlike Java's getDeclaredMethod. The parameter
            // types must match exactly, because .NET's GetMethod is given no binder.
            for (System.Type t = ClassType; t != null; t = t.BaseType)
            {
                MethodInfo method = t.GetMethod(name, Declared, null, types, null);
                if (method != null)
                {
                    return new Reflect.Method(method);
                }
            }
            throw new NoSuchMethodException(name);
        }
    }

    public partial class Throwable : System.Exception
    {
        public Throwable(string message) : base(message)
        {
        }
    }

    public partial class Exception : Throwable
    {
        public Exception(string message) : base(message)
        {
        }
    }

    public partial class RuntimeException : Exception
    {
        public RuntimeException(string message) : base(message)
        {
        }
    }

    public partial class IllegalStateException : RuntimeException
    {
        public IllegalStateException(string message) : base(message)
        {
        }
    }

    public partial class IllegalArgumentException : RuntimeException
    {
        public IllegalArgumentException(string message) : base(message)
        {
        }
    }

    public partial class NoSuchFieldException : Exception
    {
        public NoSuchFieldException(string message) : base(message)
        {
        }
    }

    public partial class NoSuchMethodException : Exception
    {
        public NoSuchMethodException(string message) : base(message)
        {
        }
    }

    // Declared by the app's start screen and never started.
    public partial class Thread : Object
    {
    }
}

namespace Java.Lang.Reflect
{
    public sealed partial class Field : Java.Lang.Object
    {
        private readonly FieldInfo mField;

        internal Field(FieldInfo field)
        {
            mField = field;
        }

        // The host's .NET reflection reaches any field; the flag is kept as given.
        public bool Accessible { get; set; }

        public Java.Lang.Object Get(Java.Lang.Object obj)
        {
            object value = mField.GetValue(mField.IsStatic ? null : obj);
            return value as Java.Lang.Object ?? (value == null ? null : new Java.Lang.Object(value));
        }
    }

    public sealed partial class Method : Java.Lang.Object
    {
        private readonly MethodInfo mMethod;

        internal Method(MethodInfo method)
        {
            mMethod = method;
        }

        public Java.Lang.Object Invoke(Java.Lang.Object obj, params Java.Lang.Object[] args)
        {
            ParameterInfo[] parameters = mMethod.GetParameters();
            object[] values = new object[parameters.Length];
            for (int i = 0; i < parameters.Length; i++)
            {
                // Missing arguments are passed as null. Java's invoke throws
                // IllegalArgumentException when the argument count is wrong.
                Java.Lang.Object arg = args != null && i < args.Length ? args[i] : null;
                System.Type type = parameters[i].ParameterType;
                values[i] = arg == null || type.IsInstanceOfType(arg) ? arg : Convert.ChangeType(arg.mValue, type);
            }
            // An exception thrown by the invoked method comes out wrapped in .NET's
            // TargetInvocationException, not Java's InvocationTargetException.
            object result = mMethod.Invoke(mMethod.IsStatic ? null : obj, values);
            return result as Java.Lang.Object ?? (result == null ? null : new Java.Lang.Object(result));
        }
    }
}
