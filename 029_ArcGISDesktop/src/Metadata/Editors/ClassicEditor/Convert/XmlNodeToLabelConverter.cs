/*
 * Turns an XML node name into a sidebar label by resolving a type for it, creating an instance and
 * reading its SidebarLabel. Every failure, exceptions included, falls back to the node name
 * itself.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using ArcGIS.Desktop.Internal.Metadata.Properties;
using Settings = ArcGIS.Desktop.Internal.Metadata.Properties.Settings;

namespace ArcGIS.Desktop.Metadata.Editors.ClassicEditor.Convert
{
    public class XmlNodeToLabelConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string xmlNode = value as string;
            if (!string.IsNullOrEmpty(xmlNode))
            {
                try
                {
                    // For node "Foo" this looks for a type named "FooSidebarLabel". Without an
                    // assembly name, Type.GetType searches only the calling assembly and mscorlib.
                    // A null result moves on to a lookup keyed by the configured metadata style.
                    Type type = System.Type.GetType(xmlNode + "SidebarLabel");
                    if (null == type)
                    {
                        type = ArcGIS.Desktop.Internal.Metadata.Utils.GetType(Settings.Default.MetadataStyle, xmlNode);
                    }

                    if (type != null)
                    {
                        // A type that does not implement ISidebarLabel gives null here, so the
                        // node name is returned.
                        ISidebarLabel label = Activator.CreateInstance(type) as ISidebarLabel;

                        return label != null ? label.SidebarLabel : xmlNode;
                    }
                }
                catch (Exception) { }
            }

            return xmlNode;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value;
        }

        #endregion
    }
}
