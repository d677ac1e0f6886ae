// Stands in for Unity's AOT attribute (AOT.MonoPInvokeCallbackAttribute), which marks methods native code calls back.
using System;

namespace AOT
{
    [AttributeUsage(AttributeTargets.Method)]
    public class MonoPInvokeCallbackAttribute : Attribute
    {
        public MonoPInvokeCallbackAttribute(Type type) { }
    }
}
