/*
 * Drives the wizard page for kriging search-neighborhood settings around a single Neighborhood
 * parameter object. Activate sends "kriging-nb-activate", and the reply runs initUI, which reads
 * the datasets and selects the active one. The active setter requests "kriging-nb-set-active".
 * Each "kriging-nb-params-refresh" reply updates the Neighborhood with _loading set, so its change
 * events are not sent back. dataset_helper turns reply elements into up to four dataset entries
 * with tooltips, and the decluster page uses it as well.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Linq.Expressions;
using System.Threading;
using System.Windows;
using System.Xml.Linq;

using static ArcGIS.Desktop.GAWizard.wizard_vm;

namespace ArcGIS.Desktop.GAWizard
{
    class KrigingNeighborhood : WPageBaseInW
    {
        public const string sID = "KrigingNeighborhood";
        public override string ID => sID;
        public override string Title => ga_res.items["KRIGING_NS_TITLE"].name;
        protected Neighborhood _nb;
        dataset_helper _datasets;

        static KrigingNeighborhood()
        {
            load_rd(@"ArcGIS.Desktop.GAWizard;component/Pages/Kriging/KrigingNeighborhood.xaml");
        }
        /// <summary>
        /// nb_support goes to Neighborhood unchanged; the public constructor passes null.
        /// </summary>
        protected KrigingNeighborhood(string[] nb_support)
            :base("InW")
        {
            _nb = new Neighborhood(nb_support);

            _promis_map["kriging-nb-activated"] = initUI;
            _promis_map["kriging-nb-params-refresh"] = OnParamsRefresh;
           
            WeakEventManager<Neighborhood, PropertyChangedEventArgs>.AddHandler(_nb, nameof(paramBase.PropertyChanged), Parameter_Changed);
            _active = 0;
            _params = new List<object>()
            {
                _nb
            };
            _datasets = new dataset_helper(() => NotifyPropertyChanged(() => IsCokriging), () => NotifyPropertyChanged(() => Datasets));
        }

        public KrigingNeighborhood()
            :this(null)
        {
        }

        public IReadOnlyList<dataset_helper.dataset> Datasets => _datasets._items;

        int _active;
        public int active
        {
            get { return _active; }
            set
            {
                if (SetProperty(ref _active, value, () => active))
                {
                    ThreadPool.QueueUserWorkItem(_ =>
                    {
                        try { _wizard?.Command(wizard_vm.make_command("kriging-nb-set-active", "kriging-nb-params-refresh", _active)); } catch { }
                    });
                }
            }
        }
        public bool IsCokriging => _datasets._isCokriging;

        private void initUI(XElement root)
        {
            _datasets.parse(root);

            // Resetting to -1 first makes the property assignment always a change, so the
            // set-active request is sent even when the reply reports index 0.
            _active = -1;
            active = (int)root.Attribute("active");
        }


        /// <summary>
        /// All elements go in one command on a pool thread; a missing wizard or a failing command
        /// is ignored.
        /// </summary>
        void send_new_param(params XElement[] param_xml)
        {
            ThreadPool.QueueUserWorkItem(_ =>
            {
                try { _wizard?.Command(wizard_vm.make_command("kriging-nb-set-param", "kriging-nb-params-refresh", param_xml)); } catch { }
            });
        }


        private void Parameter_Changed(object sender, PropertyChangedEventArgs e)
        {
            if (_loading) { return; }
            var it = (sender as paramBase);
            switch (e.PropertyName)
            {
                case nameof(paramBase.Value):
                // auto_flag changes are sent as well as value changes.
                case nameof(paramBase.auto_flag):
                case nameof(paramBase.DisplayValue):
                    send_new_param(it.ToXML());
                    break;
            }
        }
       

        /// <summary>
        /// Stores the wizard and activates the in-window preview directly instead of calling
        /// base.Activate.
        /// </summary>
        public override void Activate(WizardAPI.IGAWizard wizard)
        {
            _wizard = wizard;
            _preview_iw.Activate(wizard);

            if (wizard != null)
            {
                ThreadPool.QueueUserWorkItem(_ =>
                {
                    try { _wizard?.Command(wizard_vm.make_command("kriging-nb-activate", "kriging-nb-activated")); } catch { }
                });
            }
        }

        /// <summary>
        /// Only the first child element of the reply is read as the model; update errors are
        /// swallowed so _loading is still reset.
        /// </summary>
        protected override void OnParamsRefresh(XElement root)
        {
            _loading = true;
            try
            {
                XElement model = root.Elements().FirstOrDefault();
                // When the reply has no CopyFromVariogram attribute, null is passed.
                _nb.update(model, root.Attribute("CopyFromVariogram"));
            }
            catch { }
            _loading = false;
        }

    }
    class ArealKrigingNeighborhood : KrigingNeighborhood
    {
        public ArealKrigingNeighborhood() : base(new string[] { "Standard-NOSectors", "Smooth" })
        {

        }
    }

    /// <summary>
    /// 根据是否需要协同插值=n个数据集，1-4 处理不同的数据集。
    /// </summary>
    class dataset_helper
    {
        /// <summary>
        /// The display name fills the resource format with the 1-based index; ToolTip is set later
        /// by parse.
        /// </summary>
        public sealed class dataset
        {
            public dataset(int idx)
            {
                Name = string.Format(ga_res.items["KRIGING_DATASET_SECTION"].name, idx);
            }
            public string Name { get; private set; }
            public XElement ToolTip { get; internal set; }
        }

        /// <summary>
        /// all_items is created once on the first parse; _items is the filtered list the pages bind
        /// to.
        /// </summary>
        dataset[] all_items;
        public IReadOnlyList<dataset> _items;
        int _filter;
        public bool _isCokriging;
        Action _update_Cokriging, _update_Dataset;
        internal dataset_helper(Action update_Cokriging,Action update_Dataset )
        {
            this._update_Cokriging = update_Cokriging;
            this._update_Dataset = update_Dataset;
        }
        /// <summary>
        /// The cokriging flag is read only on the first call, and _update_Cokriging fires at most
        /// once before being cleared. Without cokriging, _items is never assigned.
        /// </summary>
        internal bool parse(XElement root)
        {
            bool updated = false;

            if (all_items == null)
            {
                all_items = new dataset[]
                {
                    new dataset(1),
                    new dataset(2),
                    new dataset(3),
                    new dataset(4),
                };
                _isCokriging = root.Attribute("isCokriging")?.Value == "true";
                if (_isCokriging )
                {
                    _update_Cokriging();
                }
                _update_Cokriging = null;
            }
            if (_isCokriging)
            {
                var ds = root.Elements("dataset").ToList();
                // Each dataset element's text is read as an index and becomes a bit, so elements 0
                // and 2 give 1 + 4 = 5 and keep datasets 1 and 3. The list and tooltips are
                // rebuilt only when this mask changes.
                var filter = ds.Sum(it => 1 << (int)it);
                if (filter != _filter)
                {
                    _filter = filter;
                    _items = all_items.Where(it => ((1 << Array.IndexOf(all_items, it)) & _filter) == (1 << Array.IndexOf(all_items, it))).ToList();

                    for (int i = 0; i < _items.Count; i++)
                    {
                        // The i-th kept entry takes its tooltip from the i-th dataset element in
                        // reply order.
                        _items[i].ToolTip = e2e(ds[i]);
                    }
                    _update_Dataset();
                }
            }

            return updated;
        }

        /// <summary>
        /// Builds tooltip markup from the name and desc attributes. Any failure, such as a missing
        /// attribute or text that breaks the XML parse, yields an empty "val" element.
        /// </summary>
        public static XElement e2e(XElement e)
        {
            try
            {
                string template = "<xdoc><b>{0}</b> {1}<p><b>{2}</b> {3}</p></xdoc>";
                var str = string.Format(template,
                    ga_res.items["SOURCE_DATASET"].name,
                    e.Attribute("name").Value,
                    ga_res.items["CREATE_METHOD_FIELD_DATA"].name,
                    e.Attribute("desc").Value
                    );
                var xdoc = XElement.Parse(str);
                return new XElement("val", xdoc);
            }
            catch { }
            return new XElement("val");
        }

    }
}
