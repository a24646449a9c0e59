using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.GAWizard
{
    /// <summary>
    /// Reads numbers from text: the engine's XML in the invariant culture, what the user types in
    /// the current one. Text that does not read as T gives null.
    /// </summary>
    internal static class Number
    {
        public static T? TryFromString<T>(string str, bool invariant) where T : struct
        {
            if (string.IsNullOrEmpty(str))
                return null;
            try
            {
                return (T)Convert.ChangeType(str, typeof(T), invariant ? CultureInfo.InvariantCulture : CultureInfo.CurrentCulture);
            }
            catch (Exception e) when (e is FormatException || e is OverflowException || e is InvalidCastException)
            {
                return null;
            }
        }
    }

    /// <summary>
    /// One parameter of a wizard page: its key (the name the engine knows it by), its value as text,
    /// its label and info, and its XML form, &lt;param name="Key"&gt;value&lt;/param&gt;, both ways.
    /// </summary>
    internal abstract class paramBase : ViewModelBase
    {
        internal string _value;
        bool _isEnabled = true;

        public string Key { get; set; }

        public virtual string Name => string.Empty;

        /// <summary>The info text (the text of InfoNode).</summary>
        public virtual string Info => InfoNode?.Value;

        public virtual XElement InfoNode => null;

        public virtual string helpid => null;

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set { SetProperty(ref _isEnabled, value, () => IsEnabled); }
        }

        bool _isVisible = true;

        /// <summary>False while the page hides the parameter.</summary>
        public bool IsVisible
        {
            get { return _isVisible; }
            set { SetProperty(ref _isVisible, value, () => IsVisible); }
        }

        bool _auto_flag;

        /// <summary>True while the engine is to choose the value itself (sent as auto="true").</summary>
        public bool auto_flag
        {
            get { return _auto_flag; }
            set { SetProperty(ref _auto_flag, value, () => auto_flag); }
        }

        /// <summary>
        /// The value as text; a new value passes Validate first (which throws on a value it refuses,
        /// leaving the old one).
        /// </summary>
        public virtual string Value
        {
            get { return _value; }
            set
            {
                if (_value != value)
                {
                    _value = Validate(value);
                    NotifyPropertyChanged("Value");
                }
            }
        }

        /// <summary>The value as the view shows and edits it.</summary>
        public virtual string DisplayValue
        {
            get { return Value; }
            set { Value = value; }
        }

        public virtual string Validate(string str) => str;

        /// <summary>Takes the value the engine reports, as it stands.</summary>
        public virtual void setFromXML(string str)
        {
            if (_value != str)
            {
                _value = str;
                NotifyPropertyChanged("Value");
            }
        }

        public virtual void setFromXML(XElement elem) => setFromXML(elem.Value);

        public virtual XElement ToXML() => new XElement("param", new XAttribute("name", Key ?? string.Empty), _value ?? string.Empty);

        public override string ToString() => _value;
    }

    /// <summary>A parameter whose label, info and help topic come from the string table under its resource key.</summary>
    internal class paramRes : paramBase
    {
        protected readonly string _res_key;

        public paramRes(string res_key)
        {
            _res_key = res_key;
        }

        public override string Name => ga_res.items[_res_key]?.name;
        public override XElement InfoNode => ga_res.items[_res_key]?.node;
        public override string helpid => ga_res.items[_res_key]?.helpid;
    }

    /// <summary>
    /// A number parameter: text that does not read as T, or lies outside _min.._max (each bound
    /// included unless its flag says otherwise; a null bound is open), is refused.
    /// </summary>
    internal class paramResNumeric<T> : paramRes where T : struct, IComparable<T>
    {
        internal T? _min;
        internal T? _max;
        internal bool _min_include = true;
        internal bool _max_include = true;

        public paramResNumeric(string res_key) : base(res_key)
        {
        }

        public override string Validate(string str)
        {
            var v = Number.TryFromString<T>(str, false);
            if (v == null || !in_range(v.Value))
                throw new OverflowException();
            return str;
        }

        internal bool in_range(T v)
        {
            if (_min != null)
            {
                int c = v.CompareTo(_min.Value);
                if (c < 0 || (c == 0 && !_min_include))
                    return false;
            }
            if (_max != null)
            {
                int c = v.CompareTo(_max.Value);
                if (c > 0 || (c == 0 && !_max_include))
                    return false;
            }
            return true;
        }

        /// <summary>Takes the engine's number (invariant culture) in the current culture's text.</summary>
        public override void setFromXML(string str)
        {
            var v = Number.TryFromString<T>(str, true);
            base.setFromXML(v == null ? str : Convert.ToString(v.Value, CultureInfo.CurrentCulture));
        }

        /// <summary>The value; default(T) when its text does not read as T.</summary>
        public T ValueT => Number.TryFromString<T>(_value, false) ?? default(T);

        /// <summary>Sends the number in the invariant culture.</summary>
        public override XElement ToXML()
        {
            var v = Number.TryFromString<T>(_value, false);
            return new XElement("param", new XAttribute("name", Key ?? string.Empty),
                v == null ? (_value ?? string.Empty) : Convert.ToString(v.Value, CultureInfo.InvariantCulture));
        }
    }

    /// <summary>A labelled break between groups of parameters; it holds no value. _name, when set, replaces the label.</summary>
    internal class separator : paramRes
    {
        internal string _name;

        public separator(string res_key) : base(res_key)
        {
        }

        public override string Name => _name ?? base.Name;
    }

    /// <summary>A plain horizontal rule between groups of parameters; no label, no value.</summary>
    internal sealed class separator_hr : paramBase
    {
    }

    /// <summary>
    /// A choice among items (value, display text). Strict lists refuse a value that is none of
    /// their items; an editable one (AllowEdit) takes what the user types.
    /// </summary>
    internal abstract class fixedListBase : paramRes
    {
        protected bool _strict = true;
        protected bool _isPopup;
        bool _allowEdit;

        protected fixedListBase(string res_key) : base(res_key)
        {
        }

        public abstract IEnumerable<KeyValuePair<string, string>> Items { get; }

        public bool AllowEdit
        {
            get { return _allowEdit; }
            set { SetProperty(ref _allowEdit, value, () => AllowEdit); }
        }

        /// <summary>True while the list's drop-down is open.</summary>
        public virtual bool IsPopup
        {
            get { return _isPopup; }
            set { SetProperty(ref _isPopup, value, () => IsPopup); }
        }

        /// <summary>The selected item; setting it sets the value to the item's key.</summary>
        public KeyValuePair<string, string> SelectedItem
        {
            get { return Items?.FirstOrDefault(it => it.Key == _value) ?? default; }
            set { Value = value.Key; }
        }

        public override string Validate(string str)
        {
            if (_strict && !AllowEdit && Items != null && !Items.Any(it => it.Key == str))
                throw new ArgumentOutOfRangeException(nameof(str));
            return str;
        }

        public override void setFromXML(string str)
        {
            base.setFromXML(str);
            NotifyPropertyChanged("SelectedItem");
        }
    }

    /// <summary>A choice among a fixed set of items.</summary>
    internal class fixedList : fixedListBase
    {
        protected IEnumerable<KeyValuePair<string, string>> _items;

        public fixedList(string res_key, IEnumerable<KeyValuePair<string, string>> items) : base(res_key)
        {
            _items = items;
        }

        public override IEnumerable<KeyValuePair<string, string>> Items => _items;
    }

    /// <summary>A choice that heads a section of parameters: which of them follow depends on it.</summary>
    internal class section_list : fixedList
    {
        public section_list(string res_key, IEnumerable<KeyValuePair<string, string>> items) : base(res_key, items)
        {
        }
    }

    /// <summary>A progress indicator the engine reports to: its position and message, shown while enabled.</summary>
    internal sealed class progressor : PropertyChangedBase, WizardAPI.IGAProgressSync
    {
        bool _enabled;
        int _pos;
        string _message;

        public bool enabled
        {
            get { return _enabled; }
            set { SetProperty(ref _enabled, value, () => enabled); }
        }

        public int pos => _pos;

        public string message => _message;

        void WizardAPI.IGAProgressSync.OnProgressMessage(string txt)
        {
            _message = txt;
            NotifyPropertyChanged("message");
        }

        void WizardAPI.IGAProgressSync.OnProgressPos(int pos)
        {
            _pos = pos;
            NotifyPropertyChanged("pos");
        }

        int WizardAPI.IGAProgressSync.IsCanceled() => 0;
    }

    /// <summary>A yes/no parameter, held as "true"/"false".</summary>
    internal class true_false_param : paramRes
    {
        public true_false_param(string res_key, bool value) : base(res_key)
        {
            _value = value ? "true" : "false";
        }

        public bool IsChecked
        {
            get { return _value == "true"; }
            set { Value = value ? "true" : "false"; }
        }

        public override string Validate(string str)
        {
            var v = Number.TryFromString<bool>(str, true);
            if (v == null)
                throw new OverflowException();
            return v.Value ? "true" : "false";
        }

        public override void setFromXML(string str)
        {
            base.setFromXML(str == null ? null : str.ToLowerInvariant());
            NotifyPropertyChanged("IsChecked");
        }
    }

    /// <summary>
    /// A number the engine can optimize: while its optimize toggle (auto_flag) is on, it goes to the
    /// engine with auto="true" and the engine sends back the optimal value.
    /// </summary>
    internal class param_optimize : paramResNumeric<double>
    {
        public param_optimize(string res_key) : base(res_key)
        {
        }

        public override void setFromXML(XElement elem)
        {
            base.setFromXML(elem);
            var auto = (bool?)elem.Attribute("auto");
            if (auto != null)
                auto_flag = auto.Value;
        }

        public override XElement ToXML()
        {
            var el = base.ToXML();
            if (auto_flag)
                el.SetAttributeValue("auto", "true");
            return el;
        }
    }

    /// <summary>A labelled button among the parameters; it holds no value.</summary>
    internal class param_button : paramRes
    {
        public param_button(string res_key, ICommand command) : base(res_key)
        {
            Command = command;
        }

        public ICommand Command { get; }

        /// <summary>The button's tooltip text.</summary>
        public string BtnInfo { get; set; }
    }
}
