// Stand-ins for the Unity attributes the game's scripts use (Unity is not available here).
using System;

namespace UnityEngine
{
    /// <summary>Makes a private field serialized: Instantiate and JsonUtility copy it.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute { }

    /// <summary>
    /// Unlike Unity's, this derives from Attribute, not PropertyAttribute.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class HeaderAttribute : Attribute
    {
        public readonly string header;
        public HeaderAttribute(string header) { this.header = header; }
    }
}

namespace UnityEngine.Serialization
{
    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class FormerlySerializedAsAttribute : Attribute
    {
        public readonly string oldName;
        public FormerlySerializedAsAttribute(string oldName) { this.oldName = oldName; }
    }
}
