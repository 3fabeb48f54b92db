// Stand-in for the engine's RequireComponent: adding the script first adds the components it needs (the engine cannot be had here).
using System;

namespace UnityEngine;

[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
public sealed class RequireComponent : Attribute
{
    internal readonly Type[] types;

    public RequireComponent(params Type[] types) { this.types = types; }
}
