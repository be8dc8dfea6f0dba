/*
 * Provides a Newtonsoft contract resolver that drops chosen properties of T. Build turns
 * property-selector lambdas into a set of member names. CreateProperty then marks any property
 * with a listed name, declared on T or a subclass of T, as ignored.
 */
using System;
using System.Collections.Immutable;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;

namespace ActivitiesImpl
{
    public class IgnorePropertiesContractResolver<T> : DefaultContractResolver
    {
        protected readonly ImmutableHashSet<string> _ignoredPropertyNames;


        protected IgnorePropertiesContractResolver(ImmutableHashSet<string> ignoredPropertyNames)
        {
            _ignoredPropertyNames = ignoredPropertyNames;
        }


        public static IgnorePropertiesContractResolver<T> Build(NamingStrategy namingStrategy,
            params Expression<Func<T, object>>[] propertiesToExclude)
        {
            // Only a body that is a direct member access yields a name. For a value-type property,
            // x => x.Prop is wrapped in a Convert node, so the cast gives null and that selector
            // adds nothing to the set.
            return new IgnorePropertiesContractResolver<T>(propertiesToExclude.Select(p =>
                    (p.Body as MemberExpression)?.Member?.Name)
                .Where(propertyName => !string.IsNullOrWhiteSpace(propertyName)).ToImmutableHashSet<string>())
            {
                NamingStrategy = namingStrategy
            };
        }

        protected override JsonProperty CreateProperty(
            MemberInfo member,
            MemberSerialization memberSerialization)
        {
            JsonProperty property = base.CreateProperty(member, memberSerialization);

            // Properties inherited from a base of T have that base as DeclaringType. They are not
            // ignored even when their name is listed.
            if (member.DeclaringType == typeof(T) || member.DeclaringType.IsSubclassOf(typeof(T)))
            {
                if (_ignoredPropertyNames.Contains(member.Name))
                {
                    property.Ignored = true;
                    property.ShouldSerialize = _ => false;
                }
            }

            return property;
        }
    }
}
