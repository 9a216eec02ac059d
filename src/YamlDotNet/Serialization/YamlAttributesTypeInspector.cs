/*
 * Wraps another type inspector and applies YAML attributes to the properties it returns. Members
 * marked YamlIgnore are dropped, and YamlMember can set a serialized type, order, scalar style and
 * alias name. OrderBy is a stable sort, so properties with equal Order keep the inner inspector's
 * order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using YamlDotNet.Core;
using YamlDotNet.Serialization.TypeInspectors;

namespace YamlDotNet.Serialization
{
    public sealed class YamlAttributesTypeInspector : TypeInspectorSkeleton
    {
        private readonly ITypeInspector innerTypeDescriptor;

        public YamlAttributesTypeInspector(ITypeInspector innerTypeDescriptor)
        {
            this.innerTypeDescriptor = innerTypeDescriptor;
        }

        public override IEnumerable<IPropertyDescriptor> GetProperties(Type type, object container)
        {
            return innerTypeDescriptor.GetProperties(type, container)
                .Where(p => p.GetCustomAttribute<YamlIgnoreAttribute>() == null)
                .Select(p =>
                {
                    var descriptor = new PropertyDescriptor(p);

                    var attribute = p.GetCustomAttribute<YamlMemberAttribute>();
                    if (attribute != null)
                    {
                        if (attribute.SerializeAs != null)
                        {
                            descriptor.TypeOverride = attribute.SerializeAs;
                        }
                        // Order and ScalarStyle are copied even when left at their defaults; an
                        // attribute with only Alias set gives Order 0 and ScalarStyle Any.
                        descriptor.Order = attribute.Order;
                        descriptor.ScalarStyle = attribute.ScalarStyle;

                        if (attribute.Alias != null)
                        {
                            descriptor.Name = attribute.Alias;
                        }
                    }

                    return descriptor;
                })
                .OrderBy(p => p.Order);
        }
    }
}
