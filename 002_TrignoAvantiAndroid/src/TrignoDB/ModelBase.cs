/*
 * Adds a CloneObject extension that makes a shallow copy by invoking the object's protected
 * MemberwiseClone through reflection; a null input returns null, and reference fields in the copy
 * still point at the same objects.
 */
using System;
using SQLite;
using System.Reflection;

namespace TrignoAvantiAndroid.TrignoDB
{
    // 代表 Object 之三方改，同時併入 sqlite-net 使用。
    public static class ModelBase
    {
        // 實際產生新的 Object，而不是使用 reference
        public static T CloneObject<T>(this T obj)
            where T : class
        {        
            if (obj == null) {
                return default(T);
            }
            MethodInfo inst = obj.GetType().
                                  GetMethod("MemberwiseClone",
                                  BindingFlags.NonPublic | BindingFlags.Instance);
            if (inst != null) {
                return (T)inst.Invoke(obj, null);
            }
            return default(T);
        }
    }
}
