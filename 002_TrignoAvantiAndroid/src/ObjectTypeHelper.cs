/*
 * Uses reflection to read a public property named Instance from a Java object and returns its
 * value as T, or null when the property is absent or of another type.
 */
using System;
using System.Reflection;

namespace TrignoAvantiAndroid.Util
{


    public static class ObjectTypeHelper
    {
        public static T Cast<T>(this Java.Lang.Object obj) where T : class
        {
            var propertyInfo = obj.GetType().GetProperty("Instance");
            return propertyInfo == null ? null : propertyInfo.GetValue(obj, null) as T;
        }


    }


}
