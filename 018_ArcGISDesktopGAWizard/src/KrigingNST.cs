/*
 * Wizard page for one kriging step that edits three list parameters (approximation method, base
 * distribution and kernel count) and mirrors them to the wizard engine. Each user change is sent
 * as an "nst-set-param" command, and the engine's "nst-params-refresh" reply rebuilds the
 * parameter list and the diagnostics element in OnParamsRefresh. Activation sends "nst-activate";
 * its "nst-activated" reply runs initUI, which parses the datasets and asks for a refresh. A chart
 * view is set up on a pool thread and redrawn when the chart index or the page size changes. Two
 * multi-value converters render the diagnostics XML into a FlowDocument table and test whether an
 * item is in a list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using System.ComponentModel;
using System.Threading;
using System.Windows;
using System.Windows.Data;
using System.Windows.Documents;
using WizardAPI;
using System.Windows.Controls;
using System.Globalization;
using ArcGIS.Desktop.Core;


namespace ArcGIS.Desktop.GAWizard
{
    /// <summary>
    /// Queued pool work items read _active, _sz, _wizard and _chart_view without locking, while the
    /// UI thread writes them.
    /// </summary>
    class KrigingNST : WPageBase
    {
        public const string sID = "KrigingNST";
        /// <summary>
        /// Each pair maps the identifier held in a parameter's Value to a display name read from
        /// ga_res when the type is first used.
        /// </summary>
        static readonly KeyValuePair<string, string>[] approx_list = new KeyValuePair<string, string>[]
        {
            new KeyValuePair<string,string>("Direct", ga_res.items["NST_APPROXIMATION_TYPE_DIRECT"].name),
            new KeyValuePair<string,string>("Linear", ga_res.items["NST_APPROXIMATION_TYPE_LINEAR"].name),
            new KeyValuePair<string,string>("GaussianKernels", ga_res.items["NST_APPROXIMATION_TYPE_GAUSSIAN"].name),
            new KeyValuePair<string,string>("DensitySkew", ga_res.items["NST_APPROXIMATION_TYPE_DENSITYSKEW"].name),
        };
        /// <summary>
        /// Base distributions in the same identifier-to-display-name form; "BaseGamma" is the
        /// default taken by _base_type.
        /// </summary>
        static readonly KeyValuePair<string, string>[] base_dist_list = new KeyValuePair<string, string>[]
        {
            new KeyValuePair<string,string> ("BaseStudentTDistribution", ga_res.items["NST_APPROXIMATION_BASE_STUDENT_T_DISTRIBUTION"].name),
            new KeyValuePair<string,string> ("BaseLogNormal", ga_res.items["NST_APPROXIMATION_BASE_LOG_NORMAL"].name),
            new KeyValuePair<string,string> ("BaseGamma", ga_res.items["NST_APPROXIMATION_BASE_GAMMA"].name),            
            new KeyValuePair<string,string> ("BaseEmpirical", ga_res.items["NST_APPROXIMATION_BASE_EMPIRICAL"].name),
            new KeyValuePair<string,string> ("BaseLogEmpirical", ga_res.items["NST_APPROXIMATION_BASE_LOG_EMPIRICAL"].name),
        };
        /// <summary>
        /// Kernel counts one to eight, with identical identifier and display text.
        /// </summary>
        static readonly KeyValuePair<string, string>[] n8_list = new KeyValuePair<string, string>[]
        {
            new KeyValuePair<string,string> ("1", "1"),
            new KeyValuePair<string,string> ("2", "2"),
            new KeyValuePair<string,string> ("3", "3"),
            new KeyValuePair<string,string> ("4", "4"),
            new KeyValuePair<string,string> ("5", "5"),
            new KeyValuePair<string,string> ("6", "6"),
            new KeyValuePair<string,string> ("7", "7"),
            new KeyValuePair<string,string> ("8", "8"),
        };	

        /// <summary>
        /// Runs once, before the first instance is created or any static member is used.
        /// </summary>
        static KrigingNST()
        {
            wizard_vm.load_rd("ArcGIS.Desktop.GAWizard;component/Pages/Kriging/KrigingNST.xaml");
        }

        /// <summary>
        /// Key must equal the name attribute of an enum or value element in the engine's model, or
        /// OnParamsRefresh will neither update it nor keep it in _params.
        /// </summary>
        private paramRes _approx_type = new fixedList("NST_APPROXIMATION_TYPE", approx_list)
        {
            Key = "ApproximationMethodType",
            Value = "DensitySkew"
        };

        private paramRes _base_type = new fixedList("NST_KERNELS_BASE", base_dist_list)
        {
            Key = "BaseDistribution",
            Value = "BaseGamma"
        };

        /// <summary>
        /// Starts with an empty Value and AllowEdit set; its real value is filled in from the model
        /// by OnParamsRefresh.
        /// </summary>
        private paramRes _kernels = new fixedList("NST_KERNELS_N", n8_list)
        {
            Key = "Kernels",
            Value = "",
            AllowEdit = true
        };

        /// <summary>
        /// Every parameter that is watched for changes and matched against the model on refresh.
        /// </summary>
        private List<paramBase> _all;

        public KrigingNST()
        {
        	// The first callback raises the IsCokriging change and the second raises the Datasets
        	// change, so bindings to either follow dataset_helper.
        	_datasets = new dataset_helper(
	            ()=>{NotifyPropertyChanged(() => IsCokriging);},
                ()=>{NotifyPropertyChanged(() => Datasets);}
            );
            // Set on the field, not through the setter, so no "nst-set-active" command is sent
            // while no wizard is attached.
            _active = 0;

            _chartSync = new GAViewSync(1);
            // Chart replies are routed to chart_handle_complete, which keeps only those with id
            // "nst".
            _chartSync._handle_complete = chart_handle_complete;

            // The keys are the reply ids used in the commands: "nst-activated" answers
            // "nst-activate" from Activate, and "nst-params-refresh" answers both "nst-set-param"
            // and "nst-set-active".
            _promis_map["nst-activated"] = initUI;
            _promis_map.Add("nst-params-refresh", OnParamsRefresh);

            _all = new List<paramBase>() 
            {
                _approx_type,
                _kernels,
                _base_type
            };
            // A weak handler lets the parameters raise PropertyChanged without holding a strong
            // reference to this page.
            _all.ForEach(it=> WeakEventManager<paramBase, System.ComponentModel.PropertyChangedEventArgs>.AddHandler(it, "PropertyChanged", Parameter_Changed));
            // Until the first refresh arrives, only the approximation type is exposed.
            _params = new List<object>(){_approx_type};
        }

        void send_new_param(XElement param_xml)
        {          
            // Runs off the UI thread because the wizard command may block. The "active" attribute
            // is stamped just before sending, so it carries the value _active holds at that
            // moment, not at the time of the change.
            System.Threading.ThreadPool.QueueUserWorkItem((_) =>
            {
                param_xml.SetAttributeValue("active", _active);
                // The reply id routes the engine's answer to OnParamsRefresh, which reloads all
                // parameters from the returned model.
                _wizard?.Command(wizard_vm.make_command("nst-set-param", "nst-params-refresh", param_xml));                
            });
        }

        void Parameter_Changed(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // OnParamsRefresh sets _loading while it writes values from the model; if those writes
            // raise PropertyChanged, this guard stops them being sent back and triggering another
            // refresh.
            if (_loading)
                return;
            paramBase p = sender as paramBase;
            // Only value edits are sent; any other property change on a parameter is ignored.
            switch (e.PropertyName)
            {
                case "Value":
                case "DisplayValue":
                    send_new_param(p.ToXML());
                    break;
            }
        }


        private dataset_helper _datasets;
        public IReadOnlyList<dataset_helper.dataset> Datasets { get { return _datasets._items; } }
        private int _active_dm;
        private bool _loading = false;

        private int _active;
        /// <summary>
        /// Tells the engine about a new index only when SetProperty reports a real change, so
        /// assigning the current value sends nothing.
        /// </summary>
        public int active 
        { 
            get { return _active; } 
            set {
                if (SetProperty(ref _active, value, () => active))
                {
                    _wizard.Command(wizard_vm.make_command("nst-set-active", "nst-params-refresh", _active));
                }
            }
        }

        public bool IsCokriging
        {
            get {return _datasets._isCokriging;}
        }
        /// <summary>
        /// Handler for the "nst-activated" reply. The index is written to the field and notified by
        /// hand, so the setter's command is not sent as well; a single "nst-set-active" then
        /// requests the first refresh. The explicit int cast throws if the reply has no active
        /// attribute.
        /// </summary>
        void initUI(XElement root)
        {
            _datasets.parse(root);
            _active = (int)root.Attribute("active");
            NotifyPropertyChanged("active");
            _wizard.Command(wizard_vm.make_command("nst-set-active", "nst-params-refresh", _active));
        }

        private XElement _diag = null;

        /// <summary>
        /// Example: a model with enum name="ApproximationMethodType" holding "GaussianKernels" and
        /// value name="Kernels" holding "3" sets both parameters and leaves _params with those two
        /// in _all order, dropping _base_type. Two model elements with the same name add the same
        /// parameter twice.
        /// </summary>
        void OnParamsRefresh(XElement root)
        {
            // On an engine error the diagnostics table is cleared, but the parameters keep their
            // last values and _loading is never set.
            XElement err = root.Element("err");
            if (err != null)
            {
                _diag = null;
                NotifyPropertyChanged("Diagnostics");    
                return;
            }
            
            _loading = true;
            XElement m = root.Element("model");
            // Join keeps the order of _all and matches each Key to the name attribute of any enum
            // or value child of the model element.
            var enum_value = from p in _all
                             join e in m.Elements("enum").Concat(m.Elements("value")) on p.Key equals e.Attribute("name").Value
                             select new ParamValue<paramBase,string>(p, e.Value);
            // A new list is assigned rather than cleared, so bindings receive a fresh collection
            // when "Params" is raised.
            _params = new List<object>();
            _params.AddRange(enum_value.Select(it =>
                             {
                                 it.Param.setFromXML(it.Value);
                                 return (object)it.Param;
                             }) );
            
            // Null when the reply has no diag element, in which case nst_converter just empties
            // the document.
            _diag = root.Element("diag");
            NotifyPropertyChanged("Params");                                                            
            NotifyPropertyChanged("Diagnostics");
            _loading = false;                            
        }

        public override string ID
        {
            get { return sID; }
        }

        public override string Title
        {
            get { return ga_res.items["NST_TRANSFORMATION_TITLE"].name; }
        }

        public XElement Diagnostics { get{return _diag;}}

        #region Chart
        /// <summary>
        /// The numbers 0 to 2 are sent with each type's resource ids, and the same number, as a
        /// string, selects the chart in update_chart.
        /// </summary>
        private static readonly chart_type[] _chart_types = new chart_type[]
        {
            new chart_type(0, "NST_CHART_DENSITY", "NST_CHART_DENSITY_AXISX", "NST_CHART_DENSITY_AXISY"),
            new chart_type(1, "NST_CHART_CUMULATIVE", "NST_CHART_CUMULATIVE_AXISX", "NST_CHART_CUMULATIVE_AXISY"),
            new chart_type(2, "NST_CHART_QQPLOT", "NST_CHART_QQPLOT_AXISX", "NST_CHART_QQPLOT_AXISY"),
        };
        private int _active_chart_index = 0;
        private GAViewSync _chartSync = null;
        private IGAWizardView _chart_view = null;
        /// <summary>
        /// Title is read from ga_res on each get; res_cmd packs the type number and the three
        /// resource ids into one command for the chart view.
        /// </summary>
        public struct chart_type
        {
            public chart_type(int t, string title_res, string x_res, string y_res)
            {
                _type = t;
                _title_res = title_res;
                _x_res = x_res;
                _y_res = y_res;
            }
            string _title_res;
            string _x_res;
            string _y_res;
            public string Title { get { return ga_res.items[_title_res].name; } }
            int _type;

            internal string res_cmd()
            {
                return make_resource_cmd(new XAttribute("type", _type), _title_res, _x_res, _y_res);
            }
        }

        
        public GAViewSync Chart
        {
            get { return _chartSync; }
        } 

        private bool _isChartValid = true;
        public bool IsChartValid { get { return _isChartValid; } }

        /// <summary>
        /// The index comes from the view, so it is written to the field instead of through
        /// active_chart_index, which would queue another redraw. Any valid text other than exactly
        /// "true" marks the chart invalid.
        /// </summary>
        private void chart_handle_complete(string id, XElement root)
        {
            if (id != "nst")
                return;
            _active_chart_index = (int)root.Attribute("active");
            NotifyPropertyChanged("active_chart_index");
            _isChartValid = root.Attribute("valid").Value == "true" ? true : false;
            NotifyPropertyChanged("IsChartValid");
        }

        public override void Activate(IGAWizard wizard)
        {
            base.Activate(wizard);
            if (wizard != null)
            {
                // The view setup runs on a pool thread. Any failure is traced, which leaves
                // _chart_view null, and update_chart then does nothing.
                ThreadPool.QueueUserWorkItem((_) =>
                {
                    if (_wizard == null)
                        return;
                    try
                    {
                        // The order matters: the engine is activated first, then the view is
                        // created, coloured and given every chart type's resources before
                        // update_chart can draw on it.
                        _wizard.Command(wizard_vm.make_command("nst-activate", "nst-activated"));
                        _chart_view = _wizard.GetView("NST-Chart", _chartSync);
                        _chart_view.Command(wizard_vm.make_command("set-colors", null, ServiceMethods.fg_color, ServiceMethods.bg_color));
                        foreach (var it in _chart_types)
                            _chart_view.Command(it.res_cmd());
                    }
                    catch (Exception ex)
                    {
                        System.Diagnostics.Trace.TraceError("KrigingNST activation: " + ex);
                    }
                });
            }
        }

        public static chart_type[] ChartTypes { get { return _chart_types; } }

        public int active_chart_index
        {
            get { return _active_chart_index; }
            set
            {
                if (SetProperty(ref _active_chart_index, value, () => active_chart_index))
                    update_chart(_active_chart_index);
            }
        }

        /// <summary>
        /// Negative indexes are ignored. The redraw runs on a pool thread with the last size from
        /// resize, which stays 0 by 0 until the first resize; both out values are discarded.
        /// </summary>
        void update_chart(int idx)
        {
            if (idx < 0)
                return;
            ThreadPool.QueueUserWorkItem((o) =>
            {
                double dummy;
                _chart_view?.ReSize((int)_sz.Width, (int)_sz.Height, idx.ToString(), out dummy, out dummy);
            });
        }

        Size _sz = new Size(0, 0);
        public Action<System.Windows.Size> OnResize { get { return resize; } }

        void resize(Size sz)
        {
            // Rounds up to whole pixels, for example 100.2 by 50.7 becomes 101 by 51, then redraws
            // the current chart.
            _sz.Width = (int)Math.Ceiling(sz.Width);
            _sz.Height = (int)Math.Ceiling(sz.Height);
            update_chart(_active_chart_index);
        }
        #endregion
    }

    /// <summary>
    /// value[0] is the diagnostics element and value[1] the target FlowDocument. The document is
    /// rebuilt in place as a side effect, and true is returned in every case.
    /// </summary>
    class nst_converter : IMultiValueConverter
    {

        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            FlowDocument doc = value[1] as FlowDocument;
            XElement root = value[0] as XElement;
            // Cleared before the checks, so a null or childless diagnostics element leaves an
            // empty document.
            doc.Blocks.Clear();
            if (root == null)
                return true;
            if (!root.HasElements)
                return true;
            Table table = new Table();
            doc.Blocks.Add(table);
            // A "NORMALIZER_MULTI_SKEW" result gets a two-column beta table with summary rows; any
            // other type gets a four-column table with one row per kernel.
            if (root.Attribute("type").Value == "NORMALIZER_MULTI_SKEW")
            {
                // морда для мультиплотной трансформации
                table.Columns.Add(new TableColumn());
                table.Columns.Add(new TableColumn());

                TableRowGroup group = new TableRowGroup();
                table.RowGroups.Add(group);
                TableRow row = new TableRow() { Tag = "header" };
                var item = ga_res.items["NST_DENSITYSKEW_BETA"];
                row.Cells.Add(new TableCell(new Paragraph(new Run(item.name))) { ToolTip = new ToolTip() { DataContext = item.node } });
                item = ga_res.items["NST_DENSITYSKEW_W"];
                row.Cells.Add(new TableCell(new Paragraph(new Run(item.name))) { ToolTip = new ToolTip() { DataContext = item.node } });
                group.Rows.Add(row);
                try
                {
                    var beta = root.Elements("beta");
                    // Rows pair a rising and a falling counter: with three beta elements the
                    // labels are (1, 3), (2, 2) and (3, 1).
                    int j = 1, c = beta.Count();
                    foreach (XElement e in beta)
                    {
                        row = new TableRow();

                        Paragraph p1 = new Paragraph(new Run(string.Format("({0}, {1})", j++, c--)));
                        string val = string.Empty;
                        try
                        {
                            // The explicit conversion parses invariant XML number text and
                            // ToString shows it in the current culture; text that does not parse
                            // is shown unchanged.
                            val = ((double)e).ToString();
                        }
                        catch
                        {
                            val = e.Value;
                        }
                        Paragraph p2 = new Paragraph(new Run(val));
                        row.Cells.Add(new TableCell(p1));
                        row.Cells.Add(new TableCell(p2));
                        group.Rows.Add(row);
                    }
                }
                catch { }
                row = new TableRow() { Tag = "header" };
                row.Cells.Add(new TableCell(new Paragraph(new Run(ga_res.items["NST_INF_LABEL"].name))));
                group.Rows.Add(row);

                row = new TableRow();
                row.Cells.Add(new TableCell() { LineHeight = 12, ColumnSpan = 2 });
                try
                {
                    // A missing attribute gives a row with an empty value, because localiz_double
                    // returns an empty string for null.
                    group.Rows.Add(make_row("NST_INF_AIC", root.Attribute("aic")));
                    group.Rows.Add(make_row("NST_INF_MEAN", root.Attribute("mean")));
                    group.Rows.Add(make_row("NST_INF_STDDEV", root.Attribute("stddev")));                    
                }
                catch { }
            }
            else
            {                
                // The narrow fixed first column holds the kernel number; the other three share the
                // rest of the width.
                table.Columns.Add(new TableColumn() { Width = new GridLength(24) });
                table.Columns.Add(new TableColumn());
                table.Columns.Add(new TableColumn());
                table.Columns.Add(new TableColumn());

                TableRowGroup group = new TableRowGroup();
                table.RowGroups.Add(group);
                TableRow row = new TableRow() { Tag = "header" };
                foreach(var res_id in new string[]{ "NST_KERNEL_N", "NST_MU", "NST_SIGMA", "NST_P" })
                {
                    var item = ga_res.items[res_id];
                    row.Cells.Add(new TableCell(new Paragraph(new Run(item.name))) {ToolTip = new ToolTip(){ DataContext = item.node} });
                }
                group.Rows.Add(row);

                var kernel = root.Elements("kernel");
                int i = 1;
                // Kernels are numbered from 1 in document order, and a row that fails to build is
                // left out of the table.
                foreach (XElement r in kernel)
                {
                    try
                    {                        
                        string txt;
                        row = new TableRow();                                                
                        row.Cells.Add(new TableCell(new Paragraph(new Run(string.Format("{0}", i++)))));
                        txt = localiz_double(r.Attribute("mu"));
                        row.Cells.Add(new TableCell(new Paragraph(new Run(txt))));
                        txt = localiz_double(r.Attribute("sigma"));
                        row.Cells.Add(new TableCell(new Paragraph(new Run(txt))));
                        txt = localiz_double(r.Attribute("p"));
                        row.Cells.Add(new TableCell(new Paragraph(new Run(txt))));
                        group.Rows.Add(row);
                    }
                    catch { }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns an empty string for a missing attribute. Example: the text "0.5" parses
        /// invariantly and shows as "0,5" under a culture with a comma decimal separator;
        /// unparsable text is returned as is.
        /// </summary>
        static string localiz_double(XAttribute attr)
        {
            if (attr == null)
                return string.Empty;
            try
            {
                double val = (double)attr;
                return val.ToString();
            }
            catch { }
            return attr.Value;
        }

        /// <summary>
        /// The label cell is tagged "bold_cell" and its tooltip is bound to the resource node; the
        /// value cell uses localiz_double.
        /// </summary>
        static TableRow make_row(string res_id, XAttribute val)
        {
            TableRow row = new TableRow();
            var item = ga_res.items[res_id];
            TableCell cell = new TableCell(new Paragraph(new Run(item.name)));
            cell.Tag = "bold_cell";
            cell.ToolTip = new ToolTip() { DataContext = item.node };
            row.Cells.Add(cell);

            string txt = localiz_double(val);
            row.Cells.Add(new TableCell(new Paragraph(new Run(txt))));
            return row;
        }
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }

    /// <summary>
    /// Returns the text "True" or "False" rather than a bool. The test uses == on object, which is
    /// reference equality, so an equal but separate instance, such as another boxed number, does
    /// not count as present.
    /// </summary>
    class ItemInListConverter : IMultiValueConverter
    {
        public object Convert(object[] value, Type targetType, object parameter, CultureInfo culture)
        {
            return value[0] != null && value[1] != null ? (value[1] as IEnumerable<object>).Any(it => it == value[0]).ToString() : bool.FalseString;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
