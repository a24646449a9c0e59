using System;
using System.Collections.Generic;

using System.Linq;

namespace dalraRa.ReportingCoreBase
{
    /// <summary>
    /// A property with a value in a report element.
    /// </summary>
    public class ReportProperty : IComparable<ReportProperty>
    {
        /// <summary>
        /// Returned from GetValue methods to indicate that the value has not
        /// been set.
        /// </summary>
        public static readonly Object UnsetValue = new Unset();

        private static int globalIndexCount;

        /// <summary>
        /// Keyed by a hash of name and owner type. On a hash collision the property is stored at the
        /// next free key, and FromName compares name and owner type to find the right property.
        /// </summary>
        private static Dictionary<int, ReportProperty> propertyByName = new Dictionary<int, ReportProperty>();

        /// <summary>
        /// The low 16 bits hold the registration index, and the bits above hold the PropertyOptions
        /// flags, which are ORed in after the index is set.
        /// </summary>
        private int packedData;

        private ReportProperty()
        {
        }

        internal PropertyChangedCallback LocalValueChangedCallback { get; private set; }

        internal CoerceCallback CoerceCallback { get; private set; }

        internal GetValueCallback GetValueCallback { get; private set; }

        private int GlobalIndex => packedData & 0xffff;

        public Object DefaultValue { get; private set; }

        /// <summary>
        /// Gets a value that indicates whether the property is inherited from ancestor elements.
        /// </summary>
        public bool Inherits => getOption(PropertyOptions.Inherits);

        /// <summary>
        /// Gets a value that indicates whether the property contains child elements.
        /// </summary>
        public bool IsChild => getOption(PropertyOptions.Child);

        /// <summary>
        /// Gets a value that indicates whether the property can be overriden
        /// by Theme.
        /// </summary>
        public bool IsOverridable => getOption(PropertyOptions.IsOverridable);

        /// <summary>
        /// Gets a value that indicates whether the property value always exists in the property
        /// collection.
        /// </summary>
        public bool IsPermanent => getOption(PropertyOptions.IsPermanent);

        /// <summary>
        /// Gets the name.
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// Gets a value that indicates whether the property is excluded from copies.
        /// </summary>
        internal bool NeverCopy => getOption(PropertyOptions.NeverCopy);

        private bool getOption(PropertyOptions option)
        {
            return (packedData & (int)option) != 0;
        }

        /// <summary>
        /// Gets the type of the element that registered the property.
        /// </summary>
        public Type OwnerType { get; private set; }

        /// <summary>
        /// Gets the type of the values that the property accepts
        /// </summary>
        public Type Type { get; private set; }

        internal void CheckValue(Object value)
        {
            if (!IsValidValue(value, Type))
            {
                throw new ArgumentException($"'{value}' is not valid value for property '{this}'");
            }
        }

        /// <summary>
        /// Gets a <see cref="ReportProperty"/> with a specified name.
        /// </summary>
        /// <param name="name"></param>
        /// <param name="ownerType"></param>
        /// <returns></returns>
        public static ReportProperty FromName(string name, Type ownerType)
        {
            // Searches the owner type and then its base types, so properties registered on a base
            // class are found from a derived type.
            for (; ownerType != null; ownerType = ownerType.BaseType)
            {
                ReportProperty result;
                int key = getHashCode(name, ownerType);
                while (propertyByName.TryGetValue(key, out result))
                {
                    if (result.Name == name && result.OwnerType == ownerType)
                    {
                        return result;
                    }
                    key = unchecked(key + 1);
                }
            }
            return null;
        }

        private static bool IsValidValue(Object value, Type type)
        {
            if (value == null)
            {
                // Null is accepted only for nullable types. A non-null value must be an instance
                // of the property type.
                if (!type.IsNullable())
                {
                    return false;
                }
            }
            else if (!type.IsInstanceOfType(value))
            {
                return false;
            }
            return true;
        }

        private static int getHashCode(string name, Type ownerType)
        {
            return name.GetHashCode() ^ ownerType.GetHashCode();
        }

        /// <summary>
        /// Registers a property.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="type">The property value type.</param>
        /// <param name="ownerType">The owner type.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns>The new property.</returns>
        /// <exception cref="ArgumentException">The default value is not valid for the property type.</exception>
        public static ReportProperty Register(string name, Type type, Type ownerType, Object defaultValue)
        {
            return Register(name, type, ownerType, defaultValue, PropertyOptions.None);
        }

        /// <summary>
        /// Registers a property.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="type">The property value type.</param>
        /// <param name="ownerType">The owner type.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <param name="changedCallback">The property changed callback.</param>
        /// <returns>The new property.</returns>
        /// <exception cref="ArgumentException">The default value is not valid for the property type.</exception>
        public static ReportProperty Register(string name, Type type, Type ownerType, Object defaultValue,
            PropertyChangedCallback changedCallback)
        {
            return Register(name, type, ownerType, defaultValue, changedCallback, null, null, PropertyOptions.None);
        }

        /// <summary>
        /// Registers a property with a changed callback and a coerce callback.
        /// </summary>
        public static ReportProperty Register(string name, Type type, Type ownerType, Object defaultValue,
            PropertyChangedCallback changedCallback, CoerceCallback coerceCallback)
        {
            return Register(name, type, ownerType, defaultValue, changedCallback, coerceCallback, null, PropertyOptions.None);
        }

        /// <summary>
        /// Registers a property.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="type">The property value type.</param>
        /// <param name="ownerType">The owner type.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <param name="options">Options</param>
        /// <returns>The new property.</returns>
        /// <exception cref="ArgumentException">The default value is not valid for the property type, or the options conflict.</exception>
        public static ReportProperty Register(string name, Type type, Type ownerType, Object defaultValue,
            PropertyOptions options)
        {
            return Register(name, type, ownerType, defaultValue, null, null, null, options);
        }

        internal static ReportProperty Register(string name, Type type, Type ownerType, Object defaultValue,
            PropertyChangedCallback changedCallback, CoerceCallback coerceCallback, GetValueCallback getValueCallback,
            PropertyOptions options)
        {
            if (!IsValidValue(defaultValue, type))
            {
                throw new ArgumentException(String.Format("'{0}' is not valid default value for property of type '{1}'",
                    defaultValue, type.FullName));
            }

            // Inheriting properties may be neither coerced nor child properties, because a child
            // element cannot belong to more than one parent.
            if ((options & PropertyOptions.Inherits) != 0)
            {
                if (coerceCallback != null)
                {
                    throw new ArgumentException("Inheritable property cannot have a coerce callback");
                }
                if ((options & PropertyOptions.Child) != 0)
                {
                    throw new ArgumentException("Cannot specify both Inherits and Child flags");
                }
            }

            ReportProperty property = new ReportProperty();
            property.LocalValueChangedCallback = changedCallback;
            property.CoerceCallback = coerceCallback;
            property.GetValueCallback = getValueCallback;
            property.DefaultValue = defaultValue;
            property.Type = type;
            property.Name = name;
            property.OwnerType = ownerType;
            lock (propertyByName)
            {
                // The index must fit in the 16 bits used by GlobalIndex.
                if (globalIndexCount >= 0xFFFF)
                {
                    throw new InvalidOperationException("Too many report properties");
                }
                // The index is stored before the option bits are added, and it determines the sort
                // order of properties in values.
                property.packedData = globalIndexCount++;
                int key = getHashCode(name, ownerType);
                ReportProperty existing;
                while (propertyByName.TryGetValue(key, out existing))
                {
                    if (existing.Name == name && existing.OwnerType == ownerType)
                    {
                        throw new ArgumentException($"Property '{name}' is already registered for '{ownerType}'");
                    }
                    key = unchecked(key + 1);
                }
                propertyByName.Add(key, property);
            }
            property.packedData |= (int)options;
            return property;
        }

        int IComparable<ReportProperty>.CompareTo(ReportProperty other)
        {
            // Null sorts before every property.
            if (other == null)
                return 1;
            return GlobalIndex.CompareTo(other.GlobalIndex);
        }

        /// <summary>
        /// Returns the <see cref="Name"/> of the property.
        /// </summary>
        public override string ToString()
        {
            return Name;
        }

        private class Unset
        {
            public override string ToString()
            {
                return "{UnsetValue}";
            }
        }
    }
}
