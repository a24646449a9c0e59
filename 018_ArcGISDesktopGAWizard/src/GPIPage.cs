/*
 * Provides the global polynomial interpolation page, which shows a general section label and a
 * single order choice from 1 to 9. Edits to the order go to the engine as XML through
 * send_new_param. OnParamsRefresh writes the engine's reply back into the control while _loading
 * is set, so that reply is not sent again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Xml.Linq;

namespace ArcGIS.Desktop.GAWizard
{
    internal sealed class GPIPage : WPageBaseInW
    {
        public const string sID = "method:GPI";
        
        /// <summary>
        /// Static, so every GPIPage instance shares this one separator.
        /// </summary>
        private static separator _genaral = new separator("METHOD_GPI") {
            Key = "-//-", _name = general_section_label };
        /// <summary>
        /// Each key and its display text are the same digit.
        /// </summary>
        private static readonly KeyValuePair<string, string>[] polynomial_list = new[]{
                new KeyValuePair<string, string>("1", "1"),
                new KeyValuePair<string, string>("2", "2"),
                new KeyValuePair<string, string>("3", "3"),
                new KeyValuePair<string, string>("4", "4"),
                new KeyValuePair<string, string>("5", "5"),
                new KeyValuePair<string, string>("6", "6"),
                new KeyValuePair<string, string>("7", "7"),
                new KeyValuePair<string, string>("8", "8"),
                new KeyValuePair<string, string>("9", "9")
        };

        static GPIPage()
        {
            wizard_vm.load_rd("ArcGIS.Desktop.GAWizard;component/Pages/GPI.xaml");
        }

        private paramRes _polynomial = new fixedList("GPI_POWER", polynomial_list) { Key = "Power", Value="1", AllowEdit=true };

        public GPIPage() : base("InW")
        {
            // A weak handler lets the page be collected even while _polynomial is still alive.
            WeakEventManager<paramBase, PropertyChangedEventArgs>.AddHandler(_polynomial, "PropertyChanged", Parameter_Changed);

            // The shown list is fixed here, and OnParamsRefresh never rebuilds it.
            _params = new List<object> { _genaral, _polynomial };
        }
        /// <summary>
        /// Changes made while _loading is set come from the engine's own reply, so they are not sent
        /// back, which would otherwise cause a loop.
        /// </summary>
        private void Parameter_Changed(object sender, PropertyChangedEventArgs e)
        {
            if (_loading) return;

            var p = sender as paramBase;
            switch (e.PropertyName)
            {
                case "Value":
                case "DisplayValue":
                    send_new_param(p.ToXML());
                    break;
            }
        }
        protected override void OnParamsRefresh(XElement root)
        {
            _loading = true;
            // Single throws unless the reply holds exactly one value element named Power.
            _polynomial.setFromXML(root.Elements("value").Single(it=>it.Attribute("name").Value == _polynomial.Key).Value);
            _loading = false;
        }
        public override string ID { get { return sID; } }
        public override string Title { get { return ga_res.items["METHOD_GPI"].name; } }
    }
}
