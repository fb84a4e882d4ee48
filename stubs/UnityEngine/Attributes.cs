// Stand-in for UnityEngine's script attributes (Unity is not available here): markers that scripts carry; there is no editor here, and RequireComponent has nothing to do (GetComponent adds a missing component anyway).
using System;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type requiredComponent) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ExecuteInEditMode : Attribute { }
}
