using System;

namespace YamlDotNet.Serialization
{
    /// <summary>
    /// Indicates that a property/field should not be serialized.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field, AllowMultiple = false)]
    public sealed class YamlIgnoreAttribute : Attribute
    {
    }
}
