/*
 * Shows one trend-removal sub-page (an LPIPage) for each dataset that has a trend, and lets the
 * user switch between them. Activation sends "kriging-trend-activate", and the reply reaches
 * initUI. On the first reply, initUI builds four Trend entries; on every reply, it keeps those
 * named by the reply's trend indexes and activates each one. Each Trend talks to the host through
 * a wizard_wrap, which tags every command and view name with the entry's index. Completed commands
 * go first to the base page and then to the LPI of the active trend.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Xml.Linq;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.GAWizard
{
    using WizardAPI;

    internal class KrigingTrend : WPageBase
    {
        public const string sID = nameof(KrigingTrend);

        public override string ID => sID;
        public override string Title => ga_res.items["LPI_TREND"].name;

        static KrigingTrend()
        {
            wizard_vm.load_rd("ArcGIS.Desktop.GAWizard;component/Pages/Kriging/KrigingTrend.xaml");
        }

        IReadOnlyList<Trend> _items;

        public KrigingTrend()
        {
            // -1 means that no trend has been shown yet. HandleCommandComplete treats that state
            // as handled, and initUI moves it to 0.
            _cur = -1;
            _promis_map["kriging-trend-activated"] = initUI;
        }

        Trend[] all_items;
        private int _cur;
        private void initUI(System.Xml.Linq.XElement root)
        {
            // The four entries, and the IsCokriging flag, are set up only on the first activation
            // reply, using whichever wizard is current at that time.
            if (all_items == null)
            {
                IsCokriging = root.Attribute("isCokriging").Value == "true";
                NotifyPropertyChanged(nameof(IsCokriging));
                all_items = new Trend[] {
                    new Trend(0,_wizard),
                    new Trend(1,_wizard),
                    new Trend(2,_wizard),
                    new Trend(3,_wizard)
                };
            }

            try
            {
                var datasets = root.Elements("trend");
                // Builds a bit mask from the trend indexes. For example, idx 0 and 2 give 1 + 4 =
                // 5. Each idx must appear only once, because Sum on a repeated idx carries into
                // the next bit.
                int trendid = datasets.Sum(it => 1 << (int)it.Attribute("idx"));
                // Keeps the entries whose bit is set, in index order. A mask of 5 keeps entries 0
                // and 2.
                _items = all_items.Where(it => ((1 << Array.IndexOf(all_items, it) & trendid) == (1 << Array.IndexOf(all_items, it)))).ToList();
                var dsids = root.Elements("dataset").ToList();
                for (int i = 0; i < _items.Count; ++i)
                {
                    // Tooltips are paired by position, so the i-th kept entry gets the i-th
                    // dataset element. A parse error inside this block leaves _items as it was
                    // before the call.
                    _items[i].ToolTip = dataset_helper.e2e(dsids[i]);
                }
            }
            catch { }

            foreach (var t in _items)
            {
                t.activate();
            }

            // After the first activation, the chosen tab is kept across later activations.
            if (_cur < 0)
            {
                _cur = 0;
            }
            NotifyPropertyChanged(nameof(TrendItems));
        }

        public bool IsCokriging { get; private set; }
        public IReadOnlyList<Trend> TrendItems => _items;

        public int TrendActive
        {
            get => _cur;
            set
            {
                var _ = _cur;
                SetProperty(ref _cur, value, () => TrendActive);
            }
        }

        public object Preview => null;
        /// <summary>
        /// Routes a single trend's requests to the shared host. It holds only a weak reference, so
        /// it does not keep the host alive.
        /// </summary>
        class wizard_wrap : IGAWizard
        {
            private readonly System.WeakReference<WizardAPI.IGAWizard> _wizard;
            private readonly int _idx;

            public wizard_wrap(IGAWizard w, int idx)
            {
                _wizard = new WeakReference<IGAWizard>(w);
                _idx = idx;
            }

            string IGAWizard.name()
            {
                return string.Empty;
            }

            string IGAWizard.Next()
            {
                return string.Empty;
            }

            string IGAWizard.Back()
            {
                return string.Empty;
            }

            IGAWizardView IGAWizard.GetView(string name, IGAWizardSync pSync)
            {
                if (_wizard.TryGetTarget(out WizardAPI.IGAWizard wizard))
                {
                    // For index 1 and the name "x", the host receives "+trend#1:x". If the host
                    // has already been collected, the view is null.
                    return wizard.GetView($"+trend#{_idx}:{name}", pSync);
                }
                return null;
            }

            string IGAWizard.Command(string cmd)
            {
                if (_wizard.TryGetTarget(out WizardAPI.IGAWizard wizard))
                {
                    return wizard.Command($"+trend#{_idx}:{cmd}");
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Each existing LPI is first activated with null, then the page asks the host for the
        /// trend list on a background task.
        /// </summary>
        public override async void Activate(IGAWizard wizard)
        {
            base.Activate(wizard);
            if (_items != null)
            {
                foreach (var item in _items)
                {
                    item.lpi.Activate(null);
                }
            }
            if (wizard != null)
            {
                await Task.Run(() =>
                {
                    _wizard?.Command(wizard_vm.make_command("kriging-trend-activate", "kriging-trend-activated"));
                });
            }
        }

        public override bool HandleCommandComplete(string id, XElement root)
        {
            // Evaluated in order: first the base page, then the "nothing shown yet" state, and
            // only then the LPI of the active trend.
            return base.HandleCommandComplete(id, root) || _cur < 0 || _items[_cur].lpi.HandleCommandComplete(id, root);
        }

        public sealed class Trend : IDisposable
        {
            public string Name { get; private set; }
            public LPIPage lpi { get; private set; }
            private wizard_wrap _wrap;

            public Trend(int idx, IGAWizard whost)
            {
                // The section name is numbered from 1, so idx 0 is shown as 1.
                Name = string.Format(ga_res.items["KRIGING_DATASET_SECTION"].name, idx + 1);
                _wrap = new wizard_wrap(whost, idx);
                lpi = new LPIPage(true);
            }

            public XElement ToolTip { get; internal set; }

            internal void activate()
            {
                lpi.Activate(_wrap);
            }

            private bool _disposed;
            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            /// <summary>
            /// The _disposed flag makes repeated calls harmless, so the LPI is disposed only once.
            /// </summary>
            void Dispose(bool p)
            {
                if (!_disposed)
                {
                    _disposed = true;
                    lpi.Dispose();
                    _wrap = null;
                }
            }
        }
    }
}
