/*
 * Request envelope made of a GUID and an arbitrary payload, serialized with embedded $type names
 * so that the payload's concrete type survives a round trip. ToJson writes indented JSON for the
 * server, and FromJson checks every embedded type name against a fixed set before it builds any
 * object.
 */
using System;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace ObtaTia.Helper
{
    public class TransportedData
    {
        public Guid GUID { get; set; }

        public Object Data { get; set; }


        public string ToJson()
        {
            // TypeNameHandling.All writes a $type entry for every object, such as the IdentiData
            // placed inside Data, so that FromJson can rebuild the concrete type.
            String json = JsonConvert.SerializeObject(this,
                new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.All, Formatting = Formatting.Indented });
            return json;
        }

        public static TransportedData FromJson(String json)
        {
            var settings = new JsonSerializerSettings { TypeNameHandling = TypeNameHandling.All };
            var token = JToken.Parse(json);
            var container = token as JContainer;
            // Before deserializing, every $type property anywhere in the tree is checked. A type
            // name that cannot be resolved or is outside the allowed set stops the call with a
            // JsonSerializationException.
            if (container != null)
            {
                foreach (var property in container.DescendantsAndSelf().OfType<JProperty>())
                {
                    if (property.Name == "$type" && !IsKnownType(Type.GetType(property.Value.ToString(), false)))
                        throw new JsonSerializationException("Type is not permitted: " + property.Value);
                }
            }
            TransportedData transportedData = token.ToObject<TransportedData>(JsonSerializer.Create(settings));
            return transportedData;
        }

        /// <summary>
        /// Allowed types are: arrays of allowed elements; generic types from this assembly or
        /// System.Collections.Generic whose arguments are all allowed; and otherwise this
        /// assembly's types, primitives, string, object, Guid, DateTime and decimal. For example,
        /// List&lt;string&gt; passes, while List&lt;Uri&gt; fails.
        /// </summary>
        private static bool IsKnownType(Type type)
        {
            if (type == null)
                return false;
            if (type.IsArray)
                return IsKnownType(type.GetElementType());
            var ownAssembly = typeof(TransportedData).Assembly;
            if (type.IsGenericType)
                return (type.Assembly == ownAssembly || type.Namespace == "System.Collections.Generic")
                    && type.GetGenericArguments().All(IsKnownType);
            return type.Assembly == ownAssembly || type.IsPrimitive || type == typeof(string) || type == typeof(object)
                || type == typeof(Guid) || type == typeof(DateTime) || type == typeof(decimal);
        }
    }
}
