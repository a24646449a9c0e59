/*
 * Variography wizard page. On each reply from the wizard it rebuilds a menu of variable pairs to
 * plot. Unless the reply's model element has an optimize attribute, it also reloads its parameter
 * list from the model XML. The parameter objects are subscribed once in the constructor through
 * weak event handlers; after loading, an edit to one in the current list (or to _ebd) is sent back
 * to the wizard. Export and optimise send their commands to the wizard on thread-pool threads.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using System.Xml.Linq;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core;
using static ArcGIS.Desktop.GAWizard.ServiceMethods;

namespace ArcGIS.Desktop.GAWizard
{
    sealed class Variography : VariographyBase
    {
        public const string sID = "Variography";

        public override string ID
        {
            get { return sID; }
        }

        public override string Title
        {
            get { return ga_res.items["VARIOGRAM_PAGE_TITLE"].name; }
        }

        protected override string cookie_prefix
        {
            get { return "variography"; }
        }

        /// <summary>
        /// Shared header item placed first in every parameter list.
        /// </summary>
        static separator _genaral = new separator("VARIOGRAM_GENERAL_SECTION") { Key = "-//-", _name = WPageBaseInW.general_section_label };
        //--
        param_button _optimize_param;

        /// <summary>
        /// Loads the page's XAML resource dictionary once, before the class is first used.
        /// </summary>
        static Variography()
        {
            wizard_vm.load_rd("ArcGIS.Desktop.GAWizard;component/Pages/Kriging/Variography.xaml");
        }

        public Variography()
        {
            _betweenTT = ga_res.items["VARIOGRAM_BETWEEN_TT"].node;

            // The export command is created on the first read of OnExport, and the same instance
            // is returned afterwards.
            _onExport = new Lazy<ICommand>(() =>
            {
                return new RelayCommand(doExport, () => { return true; });
            });
            //--
            _optimize_param = new param_button("VARIOGRAM_OPTIMIZE", 
                                               new RelayCommand(onOptimize, false))
            { Key = "optimize_variogram" };
            _optimize_param.BtnInfo = ga_res.items["LPI_OPTIMIZE_TT"].name;

            // Every parameter that can send edits is subscribed here, once. With weak handlers,
            // the parameters hold no strong reference to the page.
            var fs = new List<PropertyChangedBase>
            {
                _ebd, _variable,
                _lagSize, _nlag,
                _section_nugget,_ng,
                _measurement_error,
                _shifts
            };
            fs.AddRange(_vmodels);
            //--
            fs.ForEach(it=> WeakEventManager<PropertyChangedBase, System.ComponentModel.PropertyChangedEventArgs>.AddHandler(it, "PropertyChanged", Parameter_Changed));

            // Until the first reply is handled, only the section header is shown.
            _params = new List<object>() { _genaral };
        }

        /// <summary>
        /// The command parameter is the export id. Only VARIOGRAM2_EXPORT_S_VALUES sets a raster
        /// filter and a default name; other ids open the dialog unfiltered with an empty name. The
        /// dialog starts at the project's default geodatabase, and the folder browsed to is
        /// remembered even when the dialog is cancelled.
        /// </summary>
        private void doExport(object o)
        {
            string cmd = o as string;
            string str = string.Empty;
            BrowseProjectFilter bf = new BrowseProjectFilter();
            if(cmd ==
                            "VARIOGRAM2_EXPORT_S_VALUES")
            {
                bf.Filters.Add(BrowseProjectFilter.GetFilter("esri_browseDialogFilters_rasters"));
                //--
                str = "variogram_model";
            }

            if (string.IsNullOrEmpty(_export_location))
            { _export_location = Project.Current.DefaultGeodatabasePath; }

            BrowseEnvironment browseEnv = new BrowseEnvironment(bf)
            {
                Title = "Save",
                IsSaveMode = true,
                InitialLocation = _export_location,
                SelectedText = str
            };

            bool? result = BrowseDialog.ShowDialog(browseEnv);
            if (!string.IsNullOrEmpty(browseEnv.CurrentRootPath))
            { _export_location = browseEnv.CurrentRootPath; }
            if (result != true) return;

            string path;
            // With no root path, SelectedText is treated as a bare name and combined with the
            // remembered folder. Otherwise it is combined with the chosen root path.
            if (string.IsNullOrEmpty(browseEnv.CurrentRootPath))
                path = System.IO.Path.Combine(_export_location, browseEnv.SelectedText);
            else
                path = System.IO.Path.Combine(browseEnv.CurrentRootPath, browseEnv.SelectedText);

            // The map path is read on the calling thread and captured, so the worker gets the
            // value as it was at the click.
            string map_path = ServiceMethods.mapPath;

            // A null _wizard makes the queued work do nothing.
            ThreadPool.QueueUserWorkItem(_ =>
            {
                _wizard?.Command(wizard_vm.make_command("variogram-export", null,
                    new XAttribute("active_map", map_path),
                    new XAttribute("export_id",cmd), path));
            });
        }

        /// <summary>
        /// Sends the optimize parameter's XML with the refresh cookie, off the calling thread.
        /// </summary>
        private void onOptimize()
        {
            ThreadPool.QueueUserWorkItem(_ =>
            {
                _wizard?.Command(wizard_vm.make_command("variography-set-param", refresh_cookie, _optimize_param.ToXML()));
            });
        }

        protected override void initUI(XElement reply)
        {
            base.initUI(reply);
            //--
            var modelK = reply.Element("model");
            var modelP = modelK.Elements("enum").ToDictionary(it => it.Attribute("name").Value, it => it);
            //--
            var r = new List<int[]>();
            for (int i=0;i<datalayer_count;i++)
            {
                for (int j=i;j<datalayer_count;j++)
                {
                    r.Add(new int[] { i, j });
                }
            }
            _betweenItems = r.Select(it =>
            {
                string str_x = make_variable_name(_dl2ds_info[it[0]]);
                string str_y = make_variable_name(_dl2ds_info[it[1]]);
                //--
                return new menuItem(it) { _name = str_x + " - " + str_y, _onChecked = onMenuItemChecked };
            })
                .ToList();
            if (_betweenItems.Count < 2)
            {
                _betweenItems = null;
                _betweenItems_sel = null;
            }
            else
            {
                // Keeps the pair currently shown if it is still listed, otherwise falls back to
                // the first pair; the chosen item is then checked.
                _betweenItems_sel = _betweenItems.SingleOrDefault(it => it._dl2ds_index[0] == _dl2ds_info_cur[0] && it._dl2ds_index[1] == _dl2ds_info_cur[1]);
                if (_betweenItems_sel == null)
                {
                    _betweenItems_sel = _betweenItems[0];
                }
                _betweenItems_sel.set_check(true);
            }
            NotifyPropertyChanged("BetweenItems"); NotifyPropertyChanged("BetweenSelectedItem");
            //--
            var vm = modelP["KrigingMethodType"].Value;
            // _ebd is enabled only for Simple and Disjunctive kriging; handle_params applies this.
            _yes_ebd = vm == "Simple" || vm == "Disjunctive";

            // A model carrying an optimize attribute leaves the parameter list as it is.
            if (modelK.Attribute("optimize")==null)
            {
                handle_params(modelK);
            }
        }

        /// <summary>
        /// Returns the element's v children, or the element itself when it has none, so single
        /// values and vectors can be read the same way.
        /// </summary>
        private static IEnumerable<XElement> one_or_many(XElement e)
        {
            if (e.HasElements)
            {
                return e.Elements("v");
            }
            else
            {
                return new XElement[] { e };
            }
        }

        /// <summary>
        /// Pairs elements with items in order and calls fn for each pair; the walk stops at the end
        /// of the shorter sequence.
        /// </summary>
        static void for_each<T>(IEnumerable<XElement> a, IEnumerable<T> b, Action<XElement, T> fn)
        {
            foreach (var it in a.Zip(b, (a1, b1) => new { a1, b1 }))
            {
                fn(it.a1, it.b1);
            }
        }

        protected override void handle_params(XElement modelK)
        {
            // _loading suppresses Parameter_Changed while the XML loads, so filling in values does not
            // send them back as edits.
            _loading = true;
            //--
            _ebd.IsEnabled = _yes_ebd;
            //--
            has_auto.update_value = true;
            // While has_auto.update_value is on, parameters that have an automatic checkbox also
            // take its state from the XML. The enum, value and bool children are looked up by
            // name, and a duplicate name makes ToDictionary throw.
            var model = modelK.Element("model");
            var modelP = model.Elements("enum")
                .Concat(model.Elements("value"))
                .Concat(model.Elements("bool"))
                .ToDictionary(e => e.Attribute("name").Value, e => e);
            //--
            _params = new List<object>() { _genaral, _optimize_param };

            handle_variable(modelP[_variable.Key]);

            // Lag size and count are read before set_lag, so the search sector gets the new values
            // and its new bandwidth limit.
            _lagSize.setFromXML(modelP[_lagSize.Key]);
            _nlag.setFromXML(modelP[_nlag.Key]);
            _searchSector.set_lag(_nlag.ValueT, _lagSize.ValueT);
            _params.Add(_lagSize);
            _params.Add(_nlag);

            handle_model_nugget(modelP);
            //--
            int i = 0;
            foreach (var m in model.Elements("model"))
            {
                _vmodels[i++].setFromXML(m);
            }
            for (; i < _vmodels.Length; i++)
            {
                _vmodels[i].clear();
            }
            _params.AddRange(_vmodels);
            //--
            if (modelP.ContainsKey("ShiftON") && dataset_count > 1)
            {
                // Shifts are read only when the reply has ShiftON and there is more than one
                // dataset.
                handle_shifts(modelP["ShiftON"].Value == "true", modelP[_shifts.Key]);
            }

            // Both flags go off before the list change is announced, so later edits are sent
            // normally.
            has_auto.update_value = false;
            _loading = false;
            NotifyPropertyChanged("Params");
        }

        /// <summary>
        /// Ignores parameters outside the current list, apart from _ebd, and any change other than
        /// Value, DisplayValue and IsChecked.
        /// </summary>
        private void Parameter_Changed(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (_loading) return;
            //--
            paramBase pb = sender as paramBase;
            if (_params.IndexOf(pb) < 0 && !pb.Equals(_ebd)) return;

            switch (e.PropertyName)
            {
                case "Value":
                case "DisplayValue":
                case "IsChecked":
                    send_new_param(pb);
                    break;
            }
        }

        public ICommand OnExport
        {
            get
            {
                return _onExport.Value;
            }
        }

        /// <summary>
        /// Last folder used by the export dialog, kept for the page's lifetime.
        /// </summary>
        string _export_location;
        Lazy<ICommand> _onExport;
        /// <summary>
        /// _yes_ebd is set by initUI; _loading is true only inside handle_params.
        /// </summary>
        bool _yes_ebd, _loading;
    }
}
