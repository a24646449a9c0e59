using System;

namespace dalraRa.ReportingCoreBase
{
    /// <summary>
    /// Specifies how a single report property is bound to some value, which may be a fixed value, come from the environment, or from a dataset
    /// </summary>
    /// <remarks>I thought this name was a lot more descriptive than 'ParameterBinding'</remarks>
    public abstract class ReportPropertyBinding : ICloneable
    {
        /// <summary>
        /// Determines the effective value of the property for the current row
        /// </summary>
        public abstract object? GetValue(ReportDataSource data, DataRecord? row);

        /// <summary>
        /// Which property bound to this binding
        /// </summary>
        public ReportProperty? Property { get; set; }
        public ReportPropertyBinding Clone()
        {
            return (ReportPropertyBinding)MemberwiseClone();
        }

        /// <summary>
        /// The explicit interface member forwards to the public Clone, so ICloneable callers get
        /// the same shallow copy. That copy shares the Property reference with the original.
        /// </summary>
        object ICloneable.Clone()
        {
            return Clone();
        }
    }

    /// <summary>
    /// [DEPRECATED] This property bound to an environment variable
    /// </summary>
    /// <remarks>
    /// This is now done through the expressions system
    /// </remarks>
    public class VariableBinding : ReportPropertyBinding
    {
        public override object? GetValue(ReportDataSource data, DataRecord? row)
        {
            // A null Variable is swapped for a non-null key so the lookup is never given null.
            // When the name is not found, value stays at its default, so the method returns null.
            data.Variables.TryGetValue(Variable ?? "", out var value);
            return value;
        }

        public string? Variable { get; set; }
    }

    /// <summary>
    /// [DEPRECATED] This property bound to a dataset's column
    /// </summary>
    /// <remarks>
    /// This is now done through the expressions system
    /// </remarks>
    public class FieldBinding : ReportPropertyBinding
    {
        public override object? GetValue(ReportDataSource data, DataRecord? row)
        {
            return null;
        }
    }

    /// <summary>
    /// The various constants used to avoid boxing for the <see cref="ReportPropertyBinding.GetValue"/> method
    /// </summary>
    public static class Boxes
    {
        /// <summary>
        /// Both objects are boxed once and reused, so returning a bool as object does not allocate
        /// each time.
        /// </summary>
        public static readonly object False = false;
        public static readonly object True = true;

        /// <summary>
        /// This only ever returns one of the two shared instances, never a new box.
        /// </summary>
        public static object Box(bool value)
        {
            return value ? True : False;
        }
    }
}
