// Stand-in for AutoMapper 4's static Mapper.DynamicMap, which the served AutoMapper versions no
// longer have. It copies each readable source property onto the writable destination property of
// the same name when the value fits the destination's type.
using System;

namespace AutoMapper
{
    public static class Mapper
    {
        public static TDestination DynamicMap<TSource, TDestination>(TSource source, TDestination destination)
        {
            foreach (var sourceProperty in source.GetType().GetProperties())
            {
                var destinationProperty = destination.GetType().GetProperty(sourceProperty.Name);
                if (destinationProperty == null || !destinationProperty.CanWrite || !sourceProperty.CanRead
                    || sourceProperty.GetIndexParameters().Length > 0)
                    continue;
                var targetType = Nullable.GetUnderlyingType(destinationProperty.PropertyType) ?? destinationProperty.PropertyType;
                if (destinationProperty.PropertyType.IsAssignableFrom(sourceProperty.PropertyType)
                    || targetType == sourceProperty.PropertyType)
                    destinationProperty.SetValue(destination, sourceProperty.GetValue(source));
            }
            return destination;
        }
    }
}
