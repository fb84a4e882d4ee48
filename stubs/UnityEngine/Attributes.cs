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

    public enum RuntimeInitializeLoadType { BeforeSceneLoad = 1 }

    // A static method that the player calls as it starts (BeforeSceneLoad: before the first scene loads).
    [AttributeUsage(AttributeTargets.Method)]
    public class RuntimeInitializeOnLoadMethod : Attribute
    {
        public readonly RuntimeInitializeLoadType loadType;
        public RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType loadType) { this.loadType = loadType; }
    }
}
