using System;
using YamlDotNet.Core;

namespace YamlDotNet.Serialization
{
    /// <summary>
    /// Allows control over how a property will be serialized.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public sealed class YamlMemberAttribute : Attribute
    {
        /// <summary>
        /// Gets or sets the type that the property should be serialized as. 
        /// </summary>
        public Type SerializeAs { get; set; }

        /// <summary>
        /// Gets or sets the order in which this property should be serialized.
        /// </summary>
        public int Order { get; set; }

        /// <summary>
        /// A custom name to serialize the member as. 
        /// </summary>
        public string Alias { get; set; }

        /// <summary>
        /// If false the member should be serialized as defined.
        /// If true naming conventions are applied when serializing this member.
        /// Defaults to True.
        /// </summary>
        public bool ApplyNamingConventions { get; set; }

        /// <summary>
        /// Gets or sets the style that should be used while emitting a scalar.
        /// </summary>
        public ScalarStyle ScalarStyle { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="YamlMemberAttribute"/> class.
        /// </summary>
        public YamlMemberAttribute()
        {
            // Any is the default because the inspector copies ScalarStyle whenever the attribute
            // is present, and any other value would force a style on members that only set Order
            // or Alias.
            ScalarStyle = ScalarStyle.Any;
            // A bool would otherwise start false, so the documented default of true must be set
            // here.
            ApplyNamingConventions = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="YamlMemberAttribute"/> class.
        /// </summary>
        /// <param name="serializeAs">The type that the member should be serialized as.</param>
        public YamlMemberAttribute(Type serializeAs)
            : this()
        {
            // Chains to the parameterless constructor so the same defaults also apply when a type
            // is given.
            SerializeAs = serializeAs;
        }
    }
}
