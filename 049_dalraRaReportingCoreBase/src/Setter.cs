using System;

namespace dalraRa.ReportingCoreBase
{
    /// <summary>
    /// Represents a value for a report property.
    /// </summary>
    public class Setter
    {
        public Setter(ReportProperty property, object value)
        {
            // Invalid values are rejected before the setter is built.
            property.CheckValue(value);
            Property = property;
            Value = value;
        }

        /// <summary>
        /// Gets the report property.
        /// </summary>
        public ReportProperty Property { get; private set; }

        /// <summary>
        /// Gets or sets the value of the report property.
        /// </summary>
        public object Value { get; set; }

        public Setter Clone()
        {
            // Values that are not cloneable are treated as shareable, so the same Setter instance
            // is returned.
            var c = Value as ICloneable;
            if (c == null)
                return this;

            return new Setter(Property, c.Clone());
        }
    }
}
