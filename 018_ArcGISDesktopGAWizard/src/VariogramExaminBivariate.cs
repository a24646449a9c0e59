/*
 * Variography page for bivariate variograms between pairs of data layers. The constructor
 * subscribes Parameter_Changed to every parameter and model. initUI builds the menu of layer
 * pairs, checks the first pair, then fills the parameter list through handle_params. Later user
 * edits go out through send_new_param. The _loading flag silences the handler while values are
 * filled in from XML.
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
    internal class VariogramExaminBivariate : VariographyBase
    {
        public const string sID = nameof(VariogramExaminBivariate);
        public override string ID => sID;

        public override string Title => ga_res.items["BIVARIATE_PAGE_TITLE"].name;

        protected override string cookie_prefix => "examin_bivariate";

        static VariogramExaminBivariate()
        {
            wizard_vm.load_rd("ArcGIS.Desktop.GAWizard;component/Pages/Kriging/VariogramExaminBivariate.xaml");
        }
        /// <summary>
        /// The quantile starts at 0.5. Its bounds of 0.01 and 0.99 are both flagged as not
        /// included.
        /// </summary>
        private paramResNumeric<double> _quantiles = new paramResNumeric<double>("BIVARIATE_QUANTILE") { Key = "Quantile", Value = 0.5.ToString(), _min = 0.01, _max = 0.99, _min_include = false, _max_include = false };
        public VariogramExaminBivariate()
        {
            _betweenTT = ga_res.items["BIVARIATE_BETWEEN_TT"].node;
            _shifts._isBivariate = true;
            // Subscribing through WeakEventManager means the parameter objects do not hold strong
            // references to the page.
            var all = new List<PropertyChangedBase> { _quantiles, _variable, _lagSize, _nlag, _section_nugget, _ng, _measurement_error, _shifts };
            all.AddRange(_vmodels);
            all.ForEach(it =>
            {
                WeakEventManager<PropertyChangedBase, PropertyChangedEventArgs>.AddHandler(it, nameof(paramBase.PropertyChanged), Parameter_Changed);
            });
            // Until the first reply arrives, the list holds only the general section header.
            _params = new List<object> { _genaral };
        }

        /// <summary>
        /// Static, so every instance of the page shares the same section header object.
        /// </summary>
        private static separator _genaral = new separator("VARIOGRAM_GENERAL_SECTION") { Key = "-//-", _name = WPageBaseInW.general_section_label };

        protected override void initUI(XElement reply)
        {
            base.initUI(reply);
            var model = reply.Element("model");

            // Each pair from irow to jrow with irow ≤ jrow gets one entry, and each diagonal pair
            // also gets a second entry with the other variable label. With two layers this gives
            // (0,0) twice, (0,1) once and (1,1) twice, for five entries. Only j == 0 entries are
            // flagged as covariance.
            _betweenItems = new List<menuItem>();
            // between data<[i,j]> -> from [nrow dataset] to [nrow dataset]
            for (int irow = 0; irow < datalayer_count; ++irow)
            {
                for (int jrow = irow; jrow < datalayer_count; ++jrow)
                {
                    for (int j = 0; j < (irow == jrow ? 2 : 1); ++j)
                    {
                        string itemname = ga_res.items["VARIOGRAM_ITEM"].name
                            , varName = ga_res.items[j == 0 ? "VARIOGRAM_VARIABLE_C" : "VARIOGRAM_VARIABLE_S"].name;
                        var buildin = new menuItem(new[] { irow, jrow })
                        {
                            _name = $"{itemname}{irow} - {itemname}{jrow} ({varName})",
                            _onChecked = onMenuItemChecked
                        };
                        buildin._ebd_isCovar = (j == 0);
                        _betweenItems.Add(buildin);
                    }
                }
            }
            // Requires at least one data layer; with none, _betweenItems[0] throws.
            _betweenItems_sel = _betweenItems[0];
            _betweenItems_sel.set_check(true);

            NotifyPropertyChanged(nameof(BetweenItems));
            NotifyPropertyChanged(nameof(BetweenSelectedItem));

            handle_params(model);
        }

        private bool _loading;

        protected override void handle_params(XElement modelK)
        {
            _loading = true;
            has_auto.update_value = true;

            var model = modelK.Element("model");

            // Enum, value and bool elements share one lookup keyed by name, and duplicate names
            // throw.
            var dict = model.Elements("enum").Concat(model.Elements("value")).Concat(model.Elements("bool")).ToDictionary(e => e.Attribute("name").Value, e => e);

            var innerModel = model.Element("model");
            _quantiles.setFromXML(dict[_quantiles.Key]);

            // The list is rebuilt in display order: general header, quantile, lag size, lag count,
            // nugget items, then the models.
            _params = new List<object> { _genaral, _quantiles };

            _lagSize.setFromXML(dict[_lagSize.Key]);
            _nlag.setFromXML(dict[_nlag.Key]);

            // This runs after both lag values are read, so the search sector uses the new lag
            // count and size.
            _searchSector.set_lag(_nlag.ValueT, _lagSize.ValueT);

            _params.Add(_lagSize);
            _params.Add(_nlag);

            handle_model_nugget(dict);

            int cnt = 0;
            // Models are filled in XML order, and any slots left over are cleared. More model
            // elements than _vmodels holds would overrun the array.
            foreach (var item in model.Elements("model"))
            {
                _vmodels[cnt++].setFromXML(item);
            }
            for (; cnt < _vmodels.Length; ++cnt)
            {
                _vmodels[cnt].clear();
            }
            _params.AddRange(_vmodels);
            // Shifts are read only when the selected pair joins two different datasets.
            if (_betweenItems_sel._dl2ds_index[0] != _betweenItems_sel._dl2ds_index[1])
            {
                XElement shiftxML = null;
                if (dict.TryGetValue(_shifts.Key, out shiftxML))
                {
                    handle_shifts(false, shiftxML);
                }
            }

            has_auto.update_value = false;
            _loading = false;
            NotifyPropertyChanged(nameof(Params));
        }

        private void Parameter_Changed(object sender, PropertyChangedEventArgs e)
        {
            if (_loading) return;

            var p = sender as paramBase;
            // Only parameters currently listed, plus _ebd, send changes. Menu items send on
            // IsChecked as well as on value changes.
            if (_params.IndexOf(p) < 0 && !p.Equals(_ebd)) return;

            switch (e.PropertyName)
            {
            case nameof(paramBase.Value):
            case nameof(paramBase.DisplayValue):
            case nameof(menuItem.IsChecked):
                send_new_param(p);
                break;
            }
        }

    }
}
