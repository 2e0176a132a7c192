using System.Linq;
using System.Reflection;
using BraviDor.Data.Mapping;

namespace BraviDor.Data.BusinessObjects.Mapper
{
    /// <summary>
    /// Copies the readable properties of one object to the writable ones of another that have
    /// the same name, or the name a [MappedTo] gives; [DoNotMap] properties are left alone. A
    /// target that is an ICustomMapping finishes the job in DoCustomMapping.
    /// </summary>
    public class ObjectMapper
    {
        private readonly object _source;

        private ObjectMapper(object source)
        {
            _source = source;
        }

        public static ObjectMapper From(object source)
        {
            return new ObjectMapper(source);
        }

        public void To(object target)
        {
            var sourceProperties = _source.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && !p.IsDefined(typeof(DoNotMapAttribute), true))
                .ToList();

            foreach (var targetProperty in target.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                         .Where(p => p.CanWrite && p.GetIndexParameters().Length == 0 && !p.IsDefined(typeof(DoNotMapAttribute), true)))
            {
                var sourceProperty = sourceProperties.FirstOrDefault(p => p.Name == targetProperty.Name)
                                     ?? sourceProperties.FirstOrDefault(p => MappedName(p) == targetProperty.Name || p.Name == MappedName(targetProperty));
                if (sourceProperty == null)
                {
                    continue;
                }

                var value = sourceProperty.GetValue(_source);
                if (value == null || targetProperty.PropertyType.IsInstanceOfType(value))
                {
                    targetProperty.SetValue(target, value);
                }
            }

            (target as ICustomMapping)?.DoCustomMapping();
        }

        private static string MappedName(PropertyInfo property)
        {
            return property.GetCustomAttribute<MappedToAttribute>(true)?.Name;
        }
    }
}
