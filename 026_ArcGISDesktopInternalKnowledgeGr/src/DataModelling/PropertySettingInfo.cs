/*
 * Describes one named setting as a name, a data type that starts as String, and an untyped value.
 * Every setter raises a property-changed notification, so bound views update on each change.
 * Equality compares all three members, and the hash code is built from the same three, so equal
 * instances hash alike.
 */
using System;
using System.Buffers.Text;
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling
{
    // utilities 
    public class PropertySettingInfo : PropertyChangedBase, IEquatable<PropertySettingInfo>
    {
        private string _name;
        private object _value;
        private PropertySettingDataType _type = PropertySettingDataType.String;

        public PropertySettingInfo() { }

        public string Name
        {
            get => _name;
            set { _name = value; this.NotifyPropertyChanged(); }
        }

        public PropertySettingDataType Type
        {
            get => _type;
            set { _type = value; this.NotifyPropertyChanged(); }
        }

        public object Value
        {
            get => _value;
            set { _value = value; this.NotifyPropertyChanged(); }
        }

        /// <summary>
        /// Returns false for null. The names are compared ordinally and case-sensitively through
        /// string ==. object.Equals counts two null values as equal and otherwise calls the value's
        /// own Equals, so a boxed 5 equals another boxed 5.
        /// </summary>
        public bool Equals(PropertySettingInfo other)
        {
            bool bRet = false;
            if (other != null)
            {
                bRet = (((_name == other.Name) &&
                            (_type == other.Type) &&
                            object.Equals(_value, other.Value)));
            }
            return bRet;
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as PropertySettingInfo);
        }

        /// <summary>
        /// The value tuple hashes the same three members that Equals compares, so two instances
        /// that are equal give the same hash.
        /// </summary>
        public override int GetHashCode()
        {
            return (Name, Type, Value).GetHashCode();
        }
    }
}
