/*
 * Offers the same value operations as IUIComponentData, but every call is keyed first by a
 * component ID, so one store holds values for many components. ContainsData and RemoveData act on
 * a component's whole entry, not on one value. Each GetValue takes an optional defaultValue that
 * is null when omitted.
 */
using System;
using System.Linq.Expressions;

namespace ArcGIS.Desktop.DataSourcesRaster.Controls
{
    internal interface IUIComponentDataCollection
    {
        void SetValue(string componentId, string propName, object value);
        void SetValue<T>(string componentId, Expression<Func<T>> property, object value);

        object GetValue(string componentId, string propName, object defaultValue = null);
        object GetValue<T>(string componentId, Expression<Func<T>> property, object defaultValue = null);

        bool ContainsValue(string componentId, string propName); // null check
        bool ContainsValue<T>(string componentId, Expression<Func<T>> property);  // null check
        void RemoveValue(string componentId, string propName);
        void RemoveValue<T>(string componentId, Expression<Func<T>> property);

        bool ContainsData(string componentId);
        void RemoveData(string componentId);
    }
}
