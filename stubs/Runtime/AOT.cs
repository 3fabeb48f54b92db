// Stand-in for the ahead-of-time compiler's attribute marking a method called back from native code.
using System;

namespace AOT;

[AttributeUsage(AttributeTargets.Method)]
public class MonoPInvokeCallbackAttribute : Attribute
{
    public MonoPInvokeCallbackAttribute(Type type) { }
}
