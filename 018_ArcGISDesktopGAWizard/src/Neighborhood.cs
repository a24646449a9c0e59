using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Xml.Linq;

namespace ArcGIS.Desktop.GAWizard
{
    /// <summary>A pair: a parameter and the value found for it.</summary>
    internal sealed class ParamValue<P, V>
    {
        public ParamValue(P param, V value)
        {
            Param = param;
            Value = value;
        }
        public P Param { get; }
        public V Value { get; }
    }

    /// <summary>A parameter and the element found for it.</summary>
    internal sealed class ParamElement<P, E>
    {
        public ParamElement(P param, E element)
        {
            Param = param;
            Element = element;
        }
        public P Param { get; }
        public E Element { get; }
    }

    /// <summary>
    /// The search neighbourhood, the engine's "NeighbourSearch" model: its type (NSType, among the
    /// types the method supports; "Smooth-NOEllipse" names the type and what it leaves out) and its
    /// values, one number a value element of the model (Key its name, label NS_&lt;name&gt; in the string
    /// table). A change of any of them is raised as a change of this parameter's value, and the page
    /// then sends ToXML, the whole model.
    /// </summary>
    internal sealed class Neighborhood : paramBase
    {
        static readonly string[] all_types = { "Standard", "Smooth" };

        readonly string[] _support;
        readonly fixedList _type;
        List<paramBase> _values = new List<paramBase>();
        bool _updating;
        bool _copy_from_variogram;

        public Neighborhood(params string[] nb_support)
        {
            Key = "NeighbourSearch";
            _support = nb_support == null || nb_support.Length == 0 ? all_types : nb_support;
            _type = new fixedList("NS_TYPE", _support.Select(it => type_name(it)).Distinct()
                .Select(it => new KeyValuePair<string, string>(it, ga_res.items["NS_TYPE_" + it.ToUpperInvariant()].name)).ToArray())
            { Key = "Type" };
            _type._value = type_name(_support[0]);
            hook(_type);
        }

        static string type_name(string support) => support.Split('-')[0];

        void hook(paramBase p)
        {
            WeakEventManager<paramBase, PropertyChangedEventArgs>.AddHandler(p, "PropertyChanged", Item_Changed);
        }

        void Item_Changed(object sender, PropertyChangedEventArgs e)
        {
            if (_updating)
                return;
            switch (e.PropertyName)
            {
                case "Value":
                case "DisplayValue":
                case "auto_flag":
                    NotifyPropertyChanged("Value");
                    if (sender == _type)
                    {
                        NotifyPropertyChanged("ShowEllipse");
                        NotifyPropertyChanged("ShowSectors");
                    }
                    break;
            }
        }

        public override string Name => ga_res.items["NS_SECTION"].name;

        public paramBase NSType => _type;

        public IReadOnlyList<paramBase> Values => _values;

        /// <summary>The support entry of the current type ("Smooth-NOEllipse"); the type itself when none names it.</summary>
        string current_support => _support.FirstOrDefault(it => type_name(it) == _type.Value) ?? _type.Value ?? string.Empty;

        /// <summary>False when the current type is supported without its search ellipse.</summary>
        public bool ShowEllipse => !current_support.Contains("-NOEllipse");

        /// <summary>False when the current type is supported without its sectors.</summary>
        public bool ShowSectors => !current_support.Contains("-NOSectors");

        /// <summary>True when the engine takes the ellipse from the variogram.</summary>
        public bool CopyFromVariogram => _copy_from_variogram;

        /// <summary>
        /// Takes the engine's model: the type from its "Type" element, the values from the others
        /// (rebuilt when their names change), and whether the ellipse follows the variogram.
        /// </summary>
        public void update(XElement model, XAttribute copy_from_variogram = null)
        {
            if (model == null)
                return;
            _updating = true;
            try
            {
                var elements = model.Elements("value").Concat(model.Elements("enum")).ToList();
                var type = elements.FirstOrDefault(it => (string)it.Attribute("name") == _type.Key);
                if (type != null)
                    _type.setFromXML(type.Value);
                var values = elements.Where(it => it != type).ToList();
                var names = values.Select(it => (string)it.Attribute("name")).ToList();
                if (!names.SequenceEqual(_values.Select(it => it.Key)))
                {
                    _values = names.Select(n =>
                    {
                        var p = new paramResNumeric<double>("NS_" + n) { Key = n, IsEnabled = IsEnabled };
                        hook(p);
                        return (paramBase)p;
                    }).ToList();
                    NotifyPropertyChanged("Values");
                }
                foreach (var pair in values.Zip(_values, (e, p) => new ParamValue<paramBase, XElement>(p, e)))
                {
                    pair.Param.setFromXML(pair.Value);
                    pair.Param.auto_flag = (bool?)pair.Value.Attribute("auto") == true;
                }
                _copy_from_variogram = (bool?)copy_from_variogram == true;
                NotifyPropertyChanged("CopyFromVariogram");
                NotifyPropertyChanged("ShowEllipse");
                NotifyPropertyChanged("ShowSectors");
            }
            finally
            {
                _updating = false;
            }
        }

        public void setEnabled(bool enabled)
        {
            IsEnabled = enabled;
            _type.IsEnabled = enabled;
            _values.ForEach(it => it.IsEnabled = enabled);
        }

        /// <summary>The model as the engine reads it: the type and each value (auto="true" where the engine is to choose it).</summary>
        public override XElement ToXML()
        {
            var el = new XElement("param", new XAttribute("name", Key),
                new XElement("value", new XAttribute("name", _type.Key), _type.Value ?? string.Empty));
            foreach (var p in _values)
            {
                var v = new XElement("value", new XAttribute("name", p.Key), p.ToXML().Value);
                if (p.auto_flag)
                    v.SetAttributeValue("auto", "true");
                el.Add(v);
            }
            return el;
        }
    }
}
