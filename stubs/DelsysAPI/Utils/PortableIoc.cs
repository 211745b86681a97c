// Stand-in for the sensor SDK's DelsysAPI.Utils.PortableIoc: a small registry of factories by type and name.
using System;
using System.Collections.Generic;

namespace DelsysAPI.Utils
{
    public partial class PortableIoc
    {
        private static readonly PortableIoc sInstance = new PortableIoc();
        private readonly object mLock = new object();
        private readonly Dictionary<Tuple<Type, string>, Func<PortableIoc, object>> mFactories = new Dictionary<Tuple<Type, string>, Func<PortableIoc, object>>();

        public static PortableIoc Instance
        {
            get { return sInstance; }
        }

        public void Register<T>(Func<PortableIoc, T> factory, string name)
        {
            if (factory == null)
            {
                throw new ArgumentNullException("factory");
            }
            lock (mLock)
            {
                mFactories[Key<T>(name)] = ioc => factory(ioc);
            }
        }

        public bool Unregister<T>(string name)
        {
            lock (mLock)
            {
                return mFactories.Remove(Key<T>(name));
            }
        }

        public bool CanResolve<T>(string name)
        {
            lock (mLock)
            {
                return mFactories.ContainsKey(Key<T>(name));
            }
        }

        private static Tuple<Type, string> Key<T>(string name)
        {
            return Tuple.Create(typeof(T), name ?? string.Empty);
        }
    }
}
