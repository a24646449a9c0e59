/*
 * Provides the inverse distance weighted page, made up of a power parameter and a neighborhood.
 * Changes to either go to the engine as XML unless _loading is set. OnParamsRefresh copies the
 * engine's reply back into both while that flag suppresses the echo.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Xml.Linq;

namespace ArcGIS.Desktop.GAWizard
{
    internal sealed class IDWPage : WPageBaseInW
    {
        public const string sID = "method:IDW";
        
        private static separator _genaral = new separator("METHOD_IDW") {
            Key = "-//-", _name = general_section_label };
        
        static IDWPage()
        {
            wizard_vm.load_rd("ArcGIS.Desktop.GAWizard;component/Pages/IDW.xaml");
        }

        private Neighborhood _nb = new Neighborhood(null);
        /// <summary>
        /// Power starts at 2 and is limited to 1 through 100.
        /// </summary>
        private paramBase _power = new param_optimize("IDW_POWER") { Key = "Power", Value = "2", _min = 1, _max = 100 };

        public IDWPage() : base("InW")
        {
            WeakEventManager<paramBase, PropertyChangedEventArgs>.AddHandler(_power, "PropertyChanged", Parameter_Changed);
            WeakEventManager<Neighborhood, PropertyChangedEventArgs>.AddHandler(_nb, "PropertyChanged", Parameter_Changed);

            // The shown list is fixed at construction and is not rebuilt on refresh.
            _params = new List<object> { _genaral, _power, _nb };
        }
        private void Parameter_Changed(object sender, PropertyChangedEventArgs e)
        {
            if (_loading) return;

            var p = sender as paramBase;
            switch (e.PropertyName)
            {
                case "Value":
                case "auto_flag": // param_optimize
                case "DisplayValue":
                    // Both the power and the neighborhood pass through this one handler.
                    send_new_param(p.ToXML());
                    break;
            }
        }
        protected override void OnParamsRefresh(XElement root)
        {
            _loading = true;
            // Single throws unless the reply holds exactly one value element named Power and
            // exactly one model element named NeighbourSearch.
            _power.setFromXML(root.Elements("value").Single(it=>it.Attribute("name").Value == _power.Key).Value);
            _nb.update(root.Elements("model").Single(it => it.Attribute("name").Value == "NeighbourSearch"), null);
            _loading = false;
        }
        public override string ID { get { return sID; } }
        public override string Title { get { return ga_res.items["METHOD_IDW"].name; } }
    }
}
