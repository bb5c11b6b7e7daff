// Stand-in for Sirenix Odin (Sirenix.Serialization): its attribute marks a field and does nothing.
using System;

namespace Sirenix.Serialization
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
    public class OdinSerializeAttribute : Attribute
    {
    }
}
