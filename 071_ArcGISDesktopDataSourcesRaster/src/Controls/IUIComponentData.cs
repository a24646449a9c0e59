/*
 * Property bag for the state of one UI component, tagged with a version, a data type and a
 * component type. Values are set, read, tested and removed either by name or by a property
 * expression. The bag can be written to and read from JSON, cloned and compared.
 */
using System;
using System.Linq.Expressions;

namespace ArcGIS.Desktop.DataSourcesRaster.Controls
{
    internal interface IUIComponentData
    {
        int Version { get; }
        string DataType { get; }

        string ComponentType { get; }

        void SetValue(string propName, object value);
        void SetValue<T>(Expression<Func<T>> property, object value);
        object GetValue(string propName, object defaultValue = null);
        object GetValue<T>(Expression<Func<T>> property, object defaultValue = null);

        bool ContainsValue(string propName); // null check
        bool ContainsValue<T>(Expression<Func<T>> property);  // null check
        void RemoveValue(string propName);
        void RemoveValue<T>(Expression<Func<T>> property);

        string ToJSON();

        bool FromJSON(string json);

        IUIComponentData Clone();

        bool IsEqual(IUIComponentData other);
    }
}
