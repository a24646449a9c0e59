/*
 * Field property kinds and display template kinds, both numbered implicitly from 0, plus
 * IClipboardField, which exposes one CIM Field through a lowercase settable field property.
 */
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.Catalog.Wizards
{
    public enum fieldPropertyType
    {
        fpAlias,
        fpAllowNull,
        fpGeometry,
        fpDefault,
        fpLength,
        fpDescription,
        fpManagedByGDB,
        fpDomain,
        fpPrecision,
        fpScale
    }

    public enum propertyDisplayType
    { 
        EditablePropertyNameTemplate,
        BooleanYesNoComboTemplate,
        ReadOnlyPropertyNameTemplate,
        EditableDatePickerTemplate,
        ComboBoxTemplate,
        ComboBoxDictionaryTemplate,
        EditableInt32EditBoxTemplate
    }

    public interface IClipboardField
    {
        ArcGIS.Core.Internal.CIM.Field field { get; set; }
    }
}
