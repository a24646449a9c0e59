/*
 * Parses strings into nullable numeric values and wraps them in bindable parameters whose value is
 * kept as a string. Number<T> converts with Convert.ChangeType, returns null on any conversion
 * failure, and can reject values outside inclusive bounds. paramBase routes every assignment
 * through the subclass's Validate unless setValue_NoValidate is used. simpleNumberT<T> throws on
 * unparsable strings and re-parses the stored string on each ValueT read.
 */
using ArcGIS.Desktop.Framework.Contracts;
using System;
using System.Security.Policy;

namespace ArcGIS.Desktop.SpaceTimeCube
{
    internal static class Number<T> where T : struct
    {
        public static T? TryFromString(string str)
        {
            try
            {
                // Convert.ChangeType uses the current culture. For example, "12" converts to 12
                // for int, while "abc" throws, which yields null.
                return (T)Convert.ChangeType(str, typeof(T));
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Bounds are inclusive, and either one may be null for no limit. With min 1 and max 5, "5"
        /// gives 5 and "6" gives null.
        /// </summary>
        public static T? TryFromString(string str, T? min, T? max)
        {
            T? val = TryFromString(str);

            return val != null && IsValid(val.Value, min, max) ? val : null;
        }

        private static bool IsValid(T val, T? min, T? max)
        {
            // Requires T to implement IComparable<T>, as the built-in numeric structs do.
            IComparable<T> cmp = val as IComparable<T>;

            if (min != null && cmp.CompareTo(min.Value) < 0)
                return false;

            if (max != null && cmp.CompareTo(max.Value) > 0)
                return false;

            return true;
        }
    }

  
    internal abstract class paramBase : ViewModelBase
    {
        internal string _value;

        public abstract string Validate(string str);

        public string Key { get; internal set; }

        public string Name { get; internal set; }

        public string Value
        {
            get { return _value; }
            set
            {
                // Validate runs only when the string changes, and its return value is what gets
                // stored. If it throws, _value keeps its old value and no notification is raised.
                if (_value != value)
                {
                    _value = Validate(value);
                    NotifyPropertyChanged(nameof(Value));
                }
            }
        }

        public void setValue_NoValidate(string val)
        {
            // Stores the string without validation but still raises change notification for Value.
            SetProperty(ref _value, val, () => Value);
        }

        public override string ToString()
        {
            return _value;
        }
    }

    #region Simple Number Param Base
    internal abstract class ParamNumber : paramBase
    {
        protected ParamNumber() { }
    }

    internal class simpleNumberT<T> : ParamNumber where T : struct
    {
        public override string Validate(string str)
        {
            // Any unparsable input, including format errors, is reported as OverflowException.
            if (Number<T>.TryFromString(str) == null)
                throw new OverflowException();

            return str;
        }

        /// <summary>
        /// Parsed on every read; returns null when the stored string, which may have been set
        /// without validation, does not convert.
        /// </summary>
        public T? ValueT
        {
            get
            {
                return Number<T>.TryFromString(_value);
            }
        }
    }

   
    #endregion
    

}
