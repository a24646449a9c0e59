/*
 * Parameters with an automatic-value checkbox, whose state is written to XML as an auto attribute.
 * The has_auto attribute marks such classes, and its static update_value flag tells setFromXML
 * whether to also read the checkbox state from the XML; a caller turns it on for the duration of a
 * load. param_double_auto is a single number that starts on automatic. param_vector_auto holds a
 * list of sub-parameters sized to match the XML. In both, checking the box disables editing of the
 * values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.GAWizard
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false, Inherited = true)]
    sealed class has_auto : Attribute
    {
        /// <summary>
        /// Shared by all instances. While it is true, setFromXML reads the auto attribute;
        /// otherwise the checkbox state is left alone.
        /// </summary>
        static public bool update_value
        {
            get;
            set;
        }
    }

    [has_auto]
    class param_auto : paramRes
    {
        protected param_auto(string res_key) : base(res_key)
        {
        }

        public string CheckInfo { get; set; }
        public virtual bool IsChecked
        {
            get { return _isCheck; }
            set
            {
                SetProperty(ref _isCheck, value, () => IsChecked);
            }
        }

        /// <summary>
        /// Adds the checkbox state to the base element as auto.
        /// </summary>
        public override XElement ToXML()
        {
            XElement el = base.ToXML();
            //--
            el.SetAttributeValue("auto", _isCheck);

            return el;
        }

        protected bool _isCheck;
    }

    [has_auto]
    class param_double_auto : paramResNumeric<double>
    {
        /// <summary>
        /// Starts on automatic, so the value cannot be edited until the box is cleared.
        /// </summary>
        public param_double_auto(string res_key) : base(res_key)
        {
            _isCheck = true;
            IsEnabled = !_isCheck;
        }

        public string CheckInfo { get; set; }
        public bool IsChecked
        {
            get { return _isCheck; }
            set
            {
                // The enabled state follows only an actual change of the checkbox.
                if(SetProperty(ref _isCheck, value, () => IsChecked))
                  IsEnabled = !_isCheck;
            }
        }

        public override void setFromXML(XElement elem)
        {
            base.setFromXML(elem);

            // While the flag is on, the element must carry an auto attribute.
            if (has_auto.update_value)

              IsChecked = elem.Attribute("auto").Value == "true";
        }

        public override XElement ToXML()
        {
            XElement el = base.ToXML();
            //--
            el.SetAttributeValue("auto", _isCheck);

            return el;
        }

        private bool _isCheck;
    }

    abstract class param_vector_auto : param_auto
    {
        protected List<paramBase> _v;
        protected abstract paramBase newItem(string res_key, int idx);

        protected param_vector_auto(string res_key) : base( res_key)
        {
            _v = new List<paramBase>();            
        }

        public virtual IReadOnlyList<paramBase> Values
        {
            get { return _v;  }
        }        

        /// <summary>
        /// Checking or clearing the box enables or disables every item at once.
        /// </summary>
        public override bool IsChecked
        {
            get { return _isCheck; }
            set
            {
                if(SetProperty(ref _isCheck, value, () => IsChecked))
                    _v.ForEach(it => it.IsEnabled = !_isCheck);
            }
        }

        public bool ShowAuto
        {
            get { return _showAuto; }
        }

        /// <summary>
        /// String input is ignored; vectors load only from XML.
        /// </summary>
        public override void setFromXML(string str)
        {
        }

        public override void setFromXML(XElement elem)
        {
            // An element without children counts as a one-item vector, and the element itself
            // holds the value.
            IList<XElement> ve;
            if (!elem.HasElements)
            {
                var a = new List<XElement>();
                a.Add(elem);
                ve = a;
            }
            else
                ve = elem.Elements("v").ToList();
                    
            // Items are recreated only when the count changes. Each new item starts with an
            // enabled state matching the checkbox and forwards its property changes as this
            // object's own; indices run 0, 1, 2 in order.
            if (ve.Count != _v.Count)
            {
                int i=0;
                _v = ve.Select(it => newItem(_res_key,i++)).ToList();

                NotifyPropertyChanged("Values");
                _v.ForEach(it =>
                {
                    it.IsEnabled = !_isCheck;
                    WeakEventManager<paramBase, PropertyChangedEventArgs>.AddHandler(it, "PropertyChanged", (o,e) => NotifyPropertyChanged(e));
                });
            }

            // Count() forces the lazy Zip to run, so each item reads its XML in order.
            ve.Zip(_v, (b, a) =>
            {
                a.setFromXML(b); return true;
            }).Count();

            if (_showAuto && has_auto.update_value)

            IsChecked = elem.Attribute("auto").Value == "true";
        }

        public override XElement ToXML()
        {
            XElement el;
            // The first item decides the format for all of them: numeric items are written as
            // numbers and others as their text. An empty list writes no v children.
            if (_v.FirstOrDefault() is paramResNumeric<double>)
                el = new XElement("param", new XAttribute("name", Key)
                                , _v.Select(it => new XElement("v", ((paramResNumeric<double>)it).ValueT)));
            else
                el = new XElement("param", new XAttribute("name", Key)
                                , _v.Select(it => new XElement("v", it.Value)));

            if (_showAuto)
                el.SetAttributeValue("auto", _isCheck);
            //--
            return el;
        }

        /// <summary>
        /// When false, the auto attribute is neither read nor written.
        /// </summary>
        protected bool _showAuto=true;
        public static readonly string suffix = ga_res.items["VAR_SUFFIX"].name;        
    }
}
