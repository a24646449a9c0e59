/*
 * Holds the typed parameter values used inside parameter groups. Number<T> converts text to a
 * nullable number with optional inclusive bounds, and paramBase stores the text and validates it
 * on assignment. The subclasses decide whether bad text throws, becomes the "#" placeholder or is
 * normalized to "true" or "false".
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using ArcGIS.Desktop.Framework.Contracts;

/// <summary>
/// This is the basic param class. Typically this class will match multiple GP web parameters
/// If the param is simple enough, we may have it derive from fixed_param_group, and not nested in it
/// </summary>
namespace Geoprocessing.Controls
{
    internal static class Number<T> where T : struct
    {
        public static T? TryFromString(string str)
        {
            try
            {
                // Convert.ChangeType parses with the current culture. Null, empty, malformed or
                // out-of-range text all throw and end up as null, for example "300" for byte.
                return (T)Convert.ChangeType(str, typeof(T));
            }
            catch
            {
                return null;
            }
        }

        public static T? TryFromString(string str, T? min, T? max)
        {
            var val = TryFromString(str);
            return val != null && IsValid(val.Value, min, max) ? val : null;
        }

        /// <summary>
        /// Both bounds are inclusive, and a null bound is not checked. With min 1 and max 10, "10"
        /// passes and "11" yields null.
        /// </summary>
        private static bool IsValid(T val, T? min, T? max)
        {
            var c = val as IComparable<T>;
            if (min != null && c.CompareTo(min.Value) < 0)
                return false;
            if (max != null && c.CompareTo(max.Value) > 0)
                return false;
            return true;
        }
    }

    internal abstract class paramBase : ViewModelBase
    {
        internal string _value;

        #region public api

        public string Key { get; internal set; }
        public string Name { get; internal set; }

        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "2")]
        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
                if (_value != value)
                {
                    // If Validate throws, _value keeps its old text and no notification is raised.
                    // Otherwise the stored text is what Validate returns, which is not necessarily
                    // what was assigned.
                    _value = Validate(value);
                    NotifyPropertyChanged("Value");
                }
            }
        }

        #endregion

        /// <summary>
        /// Setter that does not perform validation
        /// </summary>
        /// <param name="val"></param>
        public void setValue_NoValidate(string val)
        {
            // fixed_group_control.setValueRaw loads values through this method, so text that
            // Validate would reject can still land in _value; ValueT then reads it as null.
            SetProperty(ref _value, val, () => Value);
        }

        public abstract string Validate(string str);
        public override string ToString() { return _value; }
    }

    internal abstract class ParamNumber : paramBase
    {

    }

    internal class simpleNumberT<T> : ParamNumber where T : struct
    {
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
        public override string Validate(string str)
        {
            // Every failed parse, format errors included, is reported as OverflowException.
            // Accepted text is stored exactly as typed.
            var val = Number<T>.TryFromString(str);
            if (!val.HasValue)
                throw new OverflowException();
            return str;
        }
        public T? ValueT
        {
            get
            {
                return Number<T>.TryFromString(_value);
            }
        }
    }

    /// <summary>
    /// Number which we track if user has typed data into it.  Good if form different if user has put data in or us defaults
    /// </summary>
    internal abstract class ParamNumberDirty : ParamNumber
    {
        protected bool _dirty = false;

        /// <summary>
        /// Has the user entered valid data
        /// </summary>
        public bool Dirty { get { return _dirty; } }
    }

    internal class simpleNumberEmptyT<T> : ParamNumberDirty where T : struct
    {
        [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "1")]
        public override string Validate(string str)
        {
            // Example: "abc" is stored as "#" and clears Dirty, while "7" stays "7" and sets it.
            // setValue_NoValidate does not touch Dirty.
            if (!Number<T>.TryFromString(str).HasValue)
            {
                str = "#";
                _dirty = false;
            }
            else
            {
                _dirty = true;
            }
            return str;
        }

        public override string ToString()
        {
            // Empty text goes out as the "#" placeholder, which fixed_group_control.setValueRaw
            // strips back to empty when it reads the value in.
            if (string.IsNullOrEmpty(_value))
                return "#";
            return string.Format("{0}", _value);
        }
        public T? ValueT
        {
            get
            {
                return Number<T>.TryFromString(_value);
            }
        }
    }

    /// <summary>
    /// Basic boolean. bool enum
    /// </summary>
    internal class ParamBoolean : ParamNumber
    {
        public override string Validate(string str)
        {
            var val = Number<bool>.TryFromString(str);
            if (!val.HasValue)
                throw new OverflowException();
            // Boolean parsing ignores case, so "True" is stored as "true"; "1" and "yes" throw.
            return val.Value ? "true" : "false";
        }

        public bool ValueT
        {
            get { return _value == "true"; }
            set { Value = value ? "true" : "false"; }
        }
    }
}
