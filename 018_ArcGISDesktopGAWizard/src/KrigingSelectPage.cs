/*
 * Lets the user pick a kriging method together with one of its output types, and keeps that choice
 * in step with the wizard host through XML commands. Activate queues the "select-kriging-activate"
 * command. Each reply is routed through _promis_map by the reply name given as the second argument
 * to make_command, so the activation reply reaches initUI, which configures every method and then
 * applies the model through fromXML. A change to Selected or to an enabled parameter calls
 * update_output, which sends the full parameter set; the "select-kriging-update" reply comes back
 * into fromXML. The _loading flag stops values applied from replies from being sent straight back.
 */
using ArcGIS.Desktop.Framework.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Xml;
using System.Xml.Linq;
using WizardAPI;

namespace ArcGIS.Desktop.GAWizard
{
    internal class KrigingSelectPage : WPageBase
    {
        public const string sID = "method:Kriging";
        public override string ID => sID;
        /// <summary>
        /// _isCoKriging is set only in initUI, which raises a change notification for Title
        /// afterwards so the heading switches once the dataset count is known.
        /// </summary>
        public override string Title => ga_res.items[_isCoKriging ? "NAME_COKRIGING" : "NAME_KRIGING"].name;
        static KrigingSelectPage()
        {
            // Runs once for the type, before the first page is built, and passes the page's XAML
            // resource path to wizard_vm.load_rd.
            wizard_vm.load_rd("ArcGIS.Desktop.GAWizard;component/Pages/Kriging/KrigingSelect.xaml");
        }
        /// <summary>
        /// These three parameter objects are shared by reference with every kmethod built in the
        /// constructor, so a value set while one method is selected is still there after switching
        /// to another. The quantile starts at 0.5, and the threshold value starts as the string
        /// form of NaN.
        /// </summary>
        private paramResNumeric<double> _quantile_param = new paramResNumeric<double>("KRIGING_QUANTILE") { Key = "Quantile", Value = 0.5.ToString() };
        private fixedList _threshold_param = new threshold_param();
        private paramResNumeric<double> _threshold_value_param = new paramResNumeric<double>("KRIGING_THRESHOLD_VALUE") { Key = "PrimaryThreshold", Value = double.NaN.ToString() };
        private kmethod[] _all;
        private bool _loading;
        private bool _isCoKriging;
        public KrigingSelectPage()
        {
            // Each key must match the reply name passed to the make_command calls on this page.
            // Replies that arrive under any other name have no handler here.
            _promis_map["select-kriging-activated"] = initUI;
            _promis_map["select-kriging-update"] = fromXML;
            _promis_map["select-kriging-mean_value"] = update_meanValue;
            _promis_map["select-kriging-hreshold_value"] = update_thresholdValue;
            // Only the ordinary, simple and universal methods receive the quantile parameter; the
            // other three get only the threshold pair.
            _all = new kmethod[] {
                kmethod.make_ordinary(_quantile_param,_threshold_param,_threshold_value_param),
                kmethod.make_simple(_quantile_param,_threshold_param,_threshold_value_param),
                kmethod.make_universal(_quantile_param,_threshold_param,_threshold_value_param),
                kmethod.make_indicator(_threshold_param,_threshold_value_param),
                kmethod.make_probability(_threshold_param,_threshold_value_param),
                kmethod.make_disjnctive(_threshold_param,_threshold_value_param)
            };
            // Flattens the methods into one row per method and output pair. For example, a method
            // whose olist holds three outputs adds three rows, which ItemsC then groups under that
            // method's ktype.
            _items = _all.SelectMany(it => it.olist.Select(o => new kmethod_grp { _output= o,_method= it })).ToList();
        }

        /// <summary>
        /// Handles the reply to "select-kriging-calc-threshold". The value is applied under
        /// _loading so that param_PropertyChanged does not resend it. The field is also enabled, so
        /// that later user edits are sent.
        /// </summary>
        private void update_thresholdValue(System.Xml.Linq.XElement reply)
        {
            _loading = true;
            _threshold_value_param.setFromXML(reply.Attribute("threshold_value").Value);
            _threshold_value_param.IsEnabled = true;
            _loading = false;
        }

        /// <summary>
        /// Forwards the mean-value reply to the currently selected method. This requires _cur to be
        /// set, which fromXML does on activation.
        /// </summary>
        private void update_meanValue(XElement reply)
        {
            _loading = true;
            _cur.method.on_mean_value(reply);
            _loading = false;
        }

        /// <summary>
        /// Only Value or DisplayValue changes on an enabled parameter reach update_output. Any
        /// change that arrives while _loading is set, on a disabled parameter or to another
        /// property is dropped.
        /// </summary>
        private void param_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (_loading)
            {
                return;
            }
            switch (e.PropertyName)
            {
            case nameof(paramBase.Value):
            case nameof(paramBase.DisplayValue):
                if (!(sender as paramBase).IsEnabled)
                {
                    return;
                }
                break;
            default: return;
            }
            update_output();
        }
        private void initUI(XElement root)
        {
            _loading = true;
            List<XElement> ds_info = null;
            // A failure while reading the dataset elements is swallowed, and ds_info then stays
            // null for every method.
            try
            {
                ds_info = root.Elements("dataset").Select(it => dataset_helper.e2e(it)).ToList();
            }
            catch { }
            // Counts the model items named "Dataset". More than one of them switches the page to
            // co-kriging.
            int ds_count = root.Element("model").Element("items").Elements("item").Count(it => it.Attribute("name").Value == "Dataset");

            _isCoKriging = ds_count > 1;
            NotifyPropertyChanged(nameof(Title));

            Array.ForEach(_all, it =>
            {
                it._ds_info = ds_info;
                // Each method receives the dataset count and the beginClaculateMean callback. It
                // can use the callback to ask the host for a mean by index.
                it.set_ds(ds_count, beginClaculateMean);
                foreach (var p in it.allparams())
                {
                    // initUI runs on every activation reply. The handler is removed before it is
                    // added, so a parameter never ends up with two subscriptions and one edit
                    // never causes two sends.
                    WeakEventManager<paramBase, PropertyChangedEventArgs>.RemoveHandler(p, nameof(paramBase.PropertyChanged), param_PropertyChanged);
                    WeakEventManager<paramBase, PropertyChangedEventArgs>.AddHandler(p, nameof(paramBase.PropertyChanged), param_PropertyChanged);
                }
            });
            // _loading is cleared here because fromXML sets and clears it itself.
            _loading = false;
            fromXML(root);
        }

        private void beginClaculateMean(int idx)
        {
            // The index goes out as the command argument, and the reply is routed to
            // update_meanValue.
            _wizard.Command(wizard_vm.make_command("select-kriging-calc-mean", "select-kriging-mean_value", idx));
        }

        private void fromXML(System.Xml.Linq.XElement elm)
        {
            _loading = true;
            var model = elm.Element("model");
            var dt = model.Elements("enum").ToDictionary(it => it.Attribute("name").Value, it => it);
            // Enum.Parse accepts either a member name or a numeric string, which lets fromXML read
            // back the short values that update_output sends.
            var kt = (ktype)Enum.Parse(typeof(ktype), dt["KrigingMethodType"].Value);
            var ot = (otype)Enum.Parse(typeof(otype), dt["KrigingResultType"].Value);

            // ToDictionary throws if two bool or value elements share a name.
            var at = model.Elements("bool").Concat(model.Elements("value")).ToDictionary(it => it.Attribute("name").Value, it => it);
            // The threshold block runs only when the model carries PrimaryThresholdExceed. In that
            // case a PrimaryThreshold element must also be present, or the indexer throws.
            if (at.ContainsKey(_threshold_param.Key))
            {
                _threshold_param.setFromXML(at[_threshold_param.Key].Value);
                var thresholdValueElement = at[_threshold_value_param.Key];
                // When auto is "true", the page asks the host to compute the threshold instead of
                // reading it, and the value arrives later in update_thresholdValue.
                if (thresholdValueElement.Attribute("auto").Value == "true")
                {
                    _threshold_value_param.IsEnabled = true;
                    _wizard.Command(wizard_vm.make_command("select-kriging-calc-threshold", "select-kriging-hreshold_value"));
                }
                else
                {
                    _threshold_value_param.setFromXML(thresholdValueElement.Value);
                }
            }
            // The quantile is read only when the Quantile output type is chosen.
            if (ot == otype.Quantile && at.Keys.Contains(_quantile_param.Key))
            {
                _quantile_param.setFromXML(at[_quantile_param.Key].Value);
            }
            // Single throws unless exactly one row matches both the method type and the output
            // type.
            var method = _items.Where(it => it.ktype == kt).Single(it => it.output_type == ot);
            // Writing _cur directly instead of through Selected skips update_output, so applying a
            // reply does not send the parameters back to the host.
            if (SetProperty(ref _cur, method, () => Selected))
            {
                _cur.method.select_output(method._output);
            }
            method.method.fromXML(model);
            _loading = false;
        }
        /// <summary>
        /// When the wizard is null, only the base activation runs. Otherwise the command is sent
        /// from a thread-pool thread.
        /// </summary>
        public override void Activate(IGAWizard wizard)
        {
            base.Activate(wizard);
            if (wizard != null)
            {
                System.Threading.ThreadPool.QueueUserWorkItem(_ =>
                {
                    wizard?.Command(wizard_vm.make_command("select-kriging-activate", "select-kriging-activated"));
                });
            }
        }
        private System.ComponentModel.ICollectionView _cc;
        IReadOnlyList<kmethod_grp> _items;
        /// <summary>
        /// The view is built lazily over _items the first time it is read and is then reused, so
        /// the grouping by ktype is added only once.
        /// </summary>
        public System.ComponentModel.ICollectionView ItemsC
        {
            get
            {
                if (_cc == null)
                {
                    _cc = System.Windows.Data.CollectionViewSource.GetDefaultView(_items);
                    _cc.GroupDescriptions.Add(new System.Windows.Data.PropertyGroupDescription("ktype"));
                }
                return _cc;
            }
        }
        /// <summary>
        /// Sends every parameter of the current method, followed by the method type and the result
        /// type as short numbers. The send is queued on the thread pool, and the host's reply is
        /// applied by fromXML.
        /// </summary>
        private void update_output()
        {
            _cur.method.select_output(_cur._output);
            var para = _cur.method.toXML();
            para.Add(new XElement("param", new XAttribute("name", "KrigingMethodType"), (short)_cur.method.type));
            para.Add(new XElement("param", new XAttribute("name", "KrigingResultType"), (short)_cur.output_type));

            string send_xml = wizard_vm.make_command("select-kriging-set-param", "select-kriging-update", para.ToArray());
            System.Threading.ThreadPool.QueueUserWorkItem(_ => { _wizard?.Command(send_xml); });
        }

        /// <summary>
        /// One selectable row in the list. Its resource lookups index the resID arrays by the
        /// numeric value of the enum.
        /// </summary>
        public sealed class kmethod_grp
        {
            public ktype ktype => _method.type;
            public ga_res.res_item ktype_res => ga_res.items[kmethod.resID[(short)_method.type]];
            public otype output_type => _output.type;
            public ga_res.res_item otype_res => ga_res.items[output.resID[(short)_output.type]];
            public kmethod method => _method;
            internal output _output;
            internal kmethod _method;
        }
        public kmethod_grp Selected
        {
            get => _cur;
            set
            {
                // A user selection that changes the row sends the new parameters at once.
                if (SetProperty(ref _cur, value, () => Selected))
                {
                    update_output();
                }
            }
        }
        private kmethod_grp _cur;

        /// <summary>
        /// A two-choice list whose values are "true" and "false". It is stored under the
        /// PrimaryThresholdExceed key that fromXML reads.
        /// </summary>
        private sealed class threshold_param : fixedList
        {
            private static KeyValuePair<string, string>[] _values = new KeyValuePair<string, string>[] {
                    new KeyValuePair<string,string>("true",ga_res.items["KRIGING_THRESHOLD_VALUE_ITEM1"].name),
                    new KeyValuePair<string,string>("false",ga_res.items["KRIGING_THRESHOLD_VALUE_ITEM2"].name),
                };
            public threshold_param() : base("KRIGING_THRESHOLD", _values)
            {
                Key = "PrimaryThresholdExceed";
            }
        }
    }
}
