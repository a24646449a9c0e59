using System;

namespace dalraRa.ReportingCoreBase
{
    /// <summary>
    /// Options of a <see cref="ReportProperty"/>. The flags sit above the low 16 bits, which hold
    /// the property's registration index.
    /// </summary>
    [Flags]
    public enum PropertyOptions
    {
        None = 0,
        /// <summary>The value is inherited from ancestor elements.</summary>
        Inherits = 0x10000,
        /// <summary>The value is a child element.</summary>
        Child = 0x20000,
        /// <summary>The value can be overridden by a style.</summary>
        IsOverridable = 0x40000,
        /// <summary>The value always exists in the property collection.</summary>
        IsPermanent = 0x80000,
        /// <summary>The value is not copied to clones.</summary>
        NeverCopy = 0x100000,
    }

    /// <summary>
    /// Called after the local value of a property changed on an element.
    /// </summary>
    public delegate void PropertyChangedCallback(ReportElement element);

    /// <summary>
    /// Returns the value that an element actually keeps for a value given to it.
    /// </summary>
    public delegate object CoerceCallback(ReportElement element, object baseValue);

    /// <summary>
    /// Computes a property value on demand; returns <see cref="ReportProperty.UnsetValue"/> to fall
    /// back to the stored value.
    /// </summary>
    public delegate object GetValueCallback(ReportElement element, ReportProperty property);

    /// <summary>
    /// Receives change notifications of report element properties.
    /// </summary>
    public interface IPropertyChangeListener
    {
        void OnPropertyChanged(ReportElement sender, ReportProperty property);
    }
}
