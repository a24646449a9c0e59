/*
 * Provides a geoprocessing value control whose value is an Arcade expression and whose list of
 * fields comes from a dependency element in the control's value XML. When the raw value is set,
 * setValueRaw takes the first source item as the dependency. FieldsSource.CreateAsync resolves it
 * to a map member or a data connection, and GetFields then loads that source's fields
 * asynchronously. ValueX shows the expression as a field's display name when one matches, and
 * OnExpression opens an expression builder dialog seeded with the current value. After each await,
 * the current dependency reference is compared again so that an older load cannot overwrite a
 * newer one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.ComponentModel;

using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.GeoProcessing.Controls;
using ArcGIS.Desktop.Internal.Mapping.CommonControls;
using ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder;
using TextExpressionBuilder = ArcGIS.Desktop.Internal.Mapping.Controls.TextExpressionBuilder;
using ArcGIS.Desktop.Internal.Mapping.Symbology;
using ArcGIS.Desktop.Internal.Core;

using System.Xml.Linq;
using Geoprocessing.Controls.Properties;


namespace Geoprocessing.Controls
{
    [gpControlAttribute("component/gpFieldExpression.xaml")]
    internal class gpFieldExpression : ValueControlBase
    {
        /// <summary>
        /// Holds exactly one of a map member or a data connection. Both constructors throw on null,
        /// and CreateAsync catches that and returns null.
        /// </summary>
        internal class FieldsSource
        {
            private MapMember _mapMember;
            private CIMDataConnection _dataConnection;

            private FieldsSource(MapMember mapMember)
            {
                _mapMember = mapMember ?? throw new ArgumentException();
            }

            private FieldsSource(CIMDataConnection dataConnection)
            {
                _dataConnection = dataConnection ?? throw new ArgumentException();
            }

            /// <summary>
            /// Tries three sources in order: a positive layer_id, then a "DELayer" datatype, then
            /// an item-info lookup on the element's text. An absent or zero layer_id gives a value
            /// of at most 0, so the layer lookup is skipped. Any exception, including a layer id
            /// that matches neither a layer nor a table, yields null.
            /// </summary>
            public static async Task<FieldsSource> CreateAsync(XElement dependency)
            {
                try
                {
                    var attr = dependency.Attribute("layer_id");
                    var lyrId = attr == null ? -1 : Convert.ToInt32(attr.Value);

                    if (lyrId > 0)
                    {
                        var mm = (MapMember)ControlUtilities.MappingInternal.GetLayer(lyrId);
                        // Falls back to a standalone table when no layer has this id.
                        if (mm == null)
                            mm = ControlUtilities.MappingInternal.GetStandaloneTable(lyrId);

                        return new FieldsSource(mm);
                    }

                    attr = dependency.Attribute("datatype");
                    var dataType = attr == null ? string.Empty : attr.Value;

                    if (dataType == "DELayer")
                    {
                        CIMDataConnection dataConnection = null;
                        // The layer document is read on the QueuedTask thread. The first layer
                        // definition is cast to CIMFeatureLayer, so a layer of any other kind
                        // throws and CreateAsync returns null.
                        await QueuedTask.Run(() =>
                        {
                            var layberDoc = new LayerDocument(dependency.Value);
                            var cimLayerDoc = layberDoc.GetCIMLayerDocument();
                            var layerDef = (CIMFeatureLayer)cimLayerDoc.LayerDefinitions[0];
                            dataConnection = layerDef.FeatureTable.DataConnection;
                        });

                        return new FieldsSource(dataConnection);
                    }

                    var ii = await ItemInfoHelper.GetItemInfoValueAsync(dependency.Value);

                    // An item with no value falls through to the null return.
                    if (ii.HasValue)
                    {
                        var dc = await ItemInfoHelper.GetDataConnectionFromItemInfoValueAsync(ii);
                        var dataConnectionXML = dc;
                        return new FieldsSource(await QueuedTask.Run(() => XmlUtil.DeserializeXMLEx<CIMDataConnection>(dataConnectionXML)));
                    }
                }
                catch (Exception)
                {
                }

                return null;
            }

            /// <summary>
            /// Both branches limit the builder to Arcade as the only and default engine. The map
            /// member is preferred whenever one was resolved.
            /// </summary>
            public TextExpressionBuilder.BasicExpressionViewModel MakeExpression()
            {
                if (_mapMember != null)
                    return new TextExpressionBuilder.BasicExpressionViewModel(_mapMember, string.Empty, null, new List<LabelExpressionEngine>() { LabelExpressionEngine.Arcade }, LabelExpressionEngine.Arcade, false, false, false);

                return new TextExpressionBuilder.BasicExpressionViewModel(_dataConnection, string.Empty, null, new List<LabelExpressionEngine>() { LabelExpressionEngine.Arcade }, LabelExpressionEngine.Arcade, false, false, false);
            }

            /// <summary>
            /// Builds a throwaway builder view model, disposed by the using declaration, only to
            /// enumerate fields. A null field collection becomes an empty list.
            /// </summary>
            public async Task<List<TextExpressionBuilder.TEFieldInfo>> GetFields()
            {
                using TextExpressionBuilder.TextExpressionBuilderViewModel vm = new((TextExpressionBuilder.TextExpressionViewModel)MakeExpression());
                await vm.InitializeExpressionAsync();
                return vm.FieldCollection == null ? new() : vm.FieldCollection;
            }

            public bool HasJoins()
            {
                // Only layers can report joins, so tables and data-connection sources always give
                // false.
                if (_mapMember is not Layer layer)
                    return false;

                return layer.HasJoins;
            }
        }


        /// <summary>
        /// _source is null whenever there is no usable dependency, and that disables OnExpression.
        /// _list is replaced rather than mutated, and every replacement is followed by change
        /// notifications.
        /// </summary>
        private FieldsSource _source;
        private XElement _dependency;
        private IReadOnlyCollection<TextExpressionBuilder.TEFieldInfo> _list = new List<TextExpressionBuilder.TEFieldInfo>();

        public IReadOnlyCollection<TextExpressionBuilder.TEFieldInfo> list { get { return _list; } }

        /// <summary>
        /// Each read of the property creates a new command, which can execute only while a field
        /// source exists.
        /// </summary>
        public ICommand OnExpression { get { return new RelayCommand(() => show_expression_dialog(), () => (_source != null), true, true); } }
        private void show_expression_dialog()
        {
            try
            {
                TextExpressionBuilder.TextExpressionViewModel exprVM = (TextExpressionBuilder.TextExpressionViewModel)_source.MakeExpression();
                exprVM.Expression = Value;
                var vm = new ExpressionBuilderPopupViewModel(exprVM);
                DialogManager.ShowDialog(vm);
                // A cancelled dialog leaves Value untouched, and any exception is swallowed.
                if (!vm.DialogResult.GetValueOrDefault())
                    return;
                Value = vm.Properties.Expression;
                // The displayed text depends on Value, so ValueX is raised after each change.
                notify(() => ValueX);
            }
            catch { }
        }

        /// <summary>
        /// Returns an empty value unchanged. Otherwise it shows a field's display name when Value
        /// equals that name or the Arcade expression built from the field's Name. If neither
        /// matches, it shows the invalid-field message when there is one, and otherwise the custom
        /// label.
        /// </summary>
        public string ValueX
        {
            get
            {
                var val = Value;
                if (string.IsNullOrEmpty(val)) return val;

                var it = list.FirstOrDefault((it) => it.DisplayName == val || SymbolizerUtils.MakeArcadeExpressionFromFieldName(it.Name) == val);
                if (it != null) return it.DisplayName;

                var invalid = SymbolizerUtils.CheckForInvalidFieldNameInArcadeExpression(val);
                if (!string.IsNullOrEmpty(invalid)) return invalid;

                return Resources.saTF_CUSTOM; // custom (or not recognized)
            }
            set
            {
                // Choosing the custom entry keeps the current expression.
                if (value == Resources.saTF_CUSTOM) return;
                var it = _list.FirstOrDefault((TextExpressionBuilder.TEFieldInfo it) => it.DisplayName == value);

                // A known display name is stored as its Arcade field expression, and any other
                // text is stored as typed.
                if (it != null)
                    base.Value = SymbolizerUtils.MakeArcadeExpressionFromFieldName(it.Name);
                else
                    Value = value;
                notify(() => ValueX);
            }
        }

        /// <summary>
        /// The method is async void, so callers do not wait for the field list. Only the first
        /// source item is used as the dependency. The reload runs only when that item differs by
        /// deep XML comparison.
        /// </summary>
        public async override void setValueRaw(string val)
        {
            var items = _valueXml.Element("source")?.Elements("item")?.Select((it) => it).ToArray();
            var dependency = items?.ElementAt(0);
            base.setValueRaw(val);

            if (!XNode.DeepEquals(_dependency, dependency))
            {
                _dependency = dependency;

                // A missing item, or one with an "empty" attribute, clears the source and the
                // field list immediately.
                if (_dependency == null || dependency.Attribute("empty") != null)
                {
                    _source = null;
                    _list = new List<TextExpressionBuilder.TEFieldInfo>();
                    notify(() => list);
                    notify(() => ValueX);
                    return;
                }

                var source = await FieldsSource.CreateAsync(dependency);
                // After each await, the result is dropped if a later call has already replaced
                // _dependency.
                if (!ReferenceEquals(_dependency, dependency)) return;
                _source = source;
                if (_source != null)
                {
                    var fields = await (_source).GetFields();
                    if (!ReferenceEquals(_dependency, dependency)) return;
                    _list = fields;
                    notify(() => list);
                    notify(() => ValueX);
                }
            }
        }
    }
}
