using ArcGIS.Core.Data;
using ArcGIS.Core.Data.DDL;
using ArcGIS.Core.Data.Raster;
using ArcGIS.Core.Geometry;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;



namespace OBVOZO.ElraVo
{
    /// <summary>
    /// A RichTextBox which can use binding.
    /// </summary>
    public class BindableRichTextBox : RichTextBox
    {
        public static readonly DependencyProperty InlineListProperty =
            DependencyProperty.Register("InlineList", typeof(ObservableCollection<Inline>), typeof(BindableRichTextBox),
                new UIPropertyMetadata(null, OnPropertyChanged));

        public BindableRichTextBox()
        {
            IsReadOnly = true;
        }

        /// <summary>
        /// Return or set a property, which will provide the inline list in the document 
        /// of this richt textbox; as the document is the only read only property exist 
        /// in the text box, there is no trigger to respond to set a inline list to the 
        /// text box.
        /// </summary>
        public ObservableCollection<Inline> InlineList
        {
            get => (ObservableCollection<Inline>) GetValue(InlineListProperty);
            set => SetValue(InlineListProperty, value);
        }

        private static void OnPropertyChanged
            (DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var instance = sender as BindableRichTextBox;
            // The document is replaced each time a new list is bound, so the paragraph always
            // starts empty and the collection-change handler can cast the first block to a
            // Paragraph. The handler is detached from an earlier list and attached only to a
            // non-null new list.
            instance.Document = new FlowDocument(new Paragraph());
            if (e.OldValue is ObservableCollection<Inline> oldList)
                oldList.CollectionChanged -= instance.InlineCollectionChanged;
            if (e.NewValue is ObservableCollection<Inline> newList)
                newList.CollectionChanged += instance.InlineCollectionChanged;
        }

        private void InlineCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            var paragraph = (Paragraph) Document.Blocks.FirstBlock;

            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // Only the last item of an Add batch is appended. For ObservableCollection
                    // each Add raises one item, but a batch of three would put only the third into
                    // the paragraph.
                    var lastIndex = e.NewItems.Count - 1;
                    var item = e.NewItems[lastIndex] as Inline;
                    paragraph.Inlines.Add(item);
                    break;

                case NotifyCollectionChangedAction.Remove:
                    // Remove drops each removed inline from the paragraph. Replace and Move
                    // rebuild the paragraph from the list.
                    foreach (Inline removed in e.OldItems)
                        paragraph.Inlines.Remove(removed);
                    break;

                case NotifyCollectionChangedAction.Replace:
                case NotifyCollectionChangedAction.Move:
                    paragraph.Inlines.Clear();
                    paragraph.Inlines.AddRange((IEnumerable<Inline>)sender);
                    break;

                case NotifyCollectionChangedAction.Reset:
                    paragraph.Inlines.Clear();
                    break;
            }
        }
    }

    /// <summary>
    /// A class wraps methods for checking whether dataset with specific name exists or not
    /// </summary>
    public class DatasetChecker
    {
        private List<string> _fclist;
        private List<string> _tbllist;
        private List<string> _rdlist;
        private List<string> _fdslist;

        /// <summary>
        /// List of feature class names in current workspace
        /// </summary>
        public IList<string> FcList => _fclist;

        /// <summary>
        /// List of feature dataset names in current workspace
        /// </summary>
        public IList<string> FdsList => _fdslist;

        /// <summary>
        /// List of table names in current workspace
        /// </summary>
        public IList<string> TblList => _tbllist;

        public DatasetChecker(string workspace)
        {
            // A path ending in ".sde" (in any letter case) is read as an enterprise connection
            // file, and any other path as a file geodatabase folder. The dynamic cast picks the
            // matching Geodatabase constructor at run time.
            using (var gdb = new Geodatabase((dynamic)(Path.GetExtension(workspace).Equals(".sde", StringComparison.OrdinalIgnoreCase)
                ? (object)new DatabaseConnectionFile(new Uri(workspace))
                : (object)new FileGeodatabaseConnectionPath(new Uri(workspace)))))
            {
                //  sde.geodatabase.SDE.CA_Shapes_1

                _fclist = gdb.GetDefinitions<FeatureClassDefinition>()
                    .Select(v => v.GetName().Split(new char[] {'.'}).Last()).ToList();
                _tbllist = gdb.GetDefinitions<TableDefinition>()
                    .Select(v => v.GetName().Split(new char[] {'.'}).Last()).ToList();
                _fdslist = gdb.GetDefinitions<FeatureDatasetDefinition>()
                    .Select(v => v.GetName().Split(new char[] {'.'}).Last()).ToList();
                _rdlist = gdb.GetDefinitions<RasterDatasetDefinition>()
                    .Select(v => v.GetName().Split(new char[] {'.'}).Last()).ToList();
            }
        }

        /// <summary>
        /// Returns information about whether a dataset with a specific name exists
        /// </summary>
        public bool Exist<T>(string dsname) where T : Definition
        {
            // Lookups ignore letter case, as geodatabase names do, so "Parcels" and
            // "parcels" count as the same name.
            if (typeof(T) == typeof(RasterDatasetDefinition))
            {
                if (_rdlist.Contains(dsname, StringComparer.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            else if (typeof(T) == typeof(TableDefinition))
            {
                if (_tbllist.Contains(dsname, StringComparer.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            else if (typeof(T) == typeof(FeatureDatasetDefinition))
            {
                // A feature dataset name is also checked against feature class names, because the
                // two share one namespace in a geodatabase.
                if (_fdslist.Contains(dsname, StringComparer.OrdinalIgnoreCase) || _fclist.Contains(dsname, StringComparer.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            else
            {
                // Any other definition type, including FeatureClassDefinition, falls through to
                // the feature class list.
                if (_fclist.Contains(dsname, StringComparer.OrdinalIgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Check whether a specific dataset exists in the list and try to rename it to
        /// <pre>name_{seqenceid}</pre>
        /// The padding allows the rename functionality to avoid the case like: name_1 and name_1, it
        /// becomes: name01 and name_1
        /// </summary>
        /// <param name="dsname">The origin name which we want check with the <value>_fclist</value>;</param>
        /// <param name="padding">The pading used in sequence id. By default it had no padding.</param>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public string ExistAndRename<T>(string dsname, int padding = 0) where T : Definition
        {
            // Try the bare name first, then name_1, name_2 and so on up to name_999. With padding
            // 2 the candidates are name_01, name_02, and so on, and "D2" still prints 100 as
            // "100".
            for (var i = 0; i < 1000; i++)
            {
                // Candidates are only checked against lists read when the checker was built. Names
                // created later are not seen, so two calls can return the same name.
                var n = i == 0 ? dsname : dsname + "_" + i.ToString("D" + padding);
                if (!Exist<T>(n))
                {
                    return n;
                }
            }

            // If all 1000 candidates are taken, the original name comes back unchanged even though
            // it already exists.
            return dsname;
        }
    }

    public static class DDLWrap
    {
        /// <summary>
        /// Create a file geodatabase in a specific place
        /// </summary>
        /// <param name="gdbpath">The target geodatabase file to be created</param>
        /// <returns>The created geodatabase object</returns>
        public static Geodatabase CreateFGDB(string gdbpath)
        {
            var cpath = new FileGeodatabaseConnectionPath(new Uri(gdbpath));
            // An existing geodatabase at the path is deleted first, because creating over it
            // throws. Any data already there is lost.
            if (Directory.Exists(gdbpath)) // IMPORTANT!!! otherwise THROW Exception
            {
                SchemaBuilder.DeleteGeodatabase(cpath);
            }
            return SchemaBuilder.CreateGeodatabase(cpath);
        }

        /// <summary>
        /// Create the domains not exist in the <paramref name="con"/> but exist in the <paramref name="tmpcon"/>
        /// </summary>
        /// <param name="con"></param>
        /// <param name="tmpcon"></param>
        /// <exception cref="Exception"></exception>
        public static void CreateDomain(object con, object tmpcon)
        {
            using var tmpgdb = new Geodatabase((dynamic)tmpcon);
            using var gdb = new Geodatabase((dynamic)con);
            // existNames is a deferred query, so the target domains are enumerated again for every
            // template domain tested.
            var existNames = gdb.GetDomains().Select(x => x.GetName());
            var createList = tmpgdb.GetDomains().Where(x => !existNames.Contains(x.GetName()));
            if (!createList.Any()) return;
            var sb = new SchemaBuilder(gdb);
            foreach (var d in createList)
            {
                // Only coded value and range domains are copied, and any other domain type is
                // skipped silently.
                if(d is CodedValueDomain cdc) sb.Create(new CodedValueDomainDescription(cdc));
                else if (d is RangeDomain rdc) sb.Create(new RangeDomainDescription(rdc));
            }

            if (!sb.Build())
            {
                // Error messages are joined with no separator between them.
                throw new Exception(sb.ErrorMessages.Aggregate((x, y) => x + y));
            }
        }

        /// <summary>
        /// Create a feature dataset in SDE workspace using <see cref="FeatureDatasetDescription"/>
        /// </summary>
        /// <param name="con">The connection of current target SDE workspace or FGDB.</param>
        /// <param name="fdname">The feature dataset name in SDE workspace, or a feature
        /// dataset folder(base on xml file) in a FGDB.</param>
        /// <param name="sr">The spatial reference of the feature dataset</param>
        /// <exception cref="Exception"></exception>
        public static void CreateFD(object con, string fdname, SpatialReference sr)
        {
            using var gdb = new Geodatabase((dynamic)con);
            var sb = new SchemaBuilder(gdb);
            var fd = new FeatureDatasetDescription(fdname, sr);
            sb.Create(fd);
            if (!sb.Build()) throw new Exception(sb.ErrorMessages.Aggregate((x, y) => x + y));
        }

        /// <summary>
        /// Create feature class in geodatabase using <see cref="FeatureClassDescription"/>;
        /// and add the template fields to it
        /// </summary>
        /// <param name="con">The connection of current target SDE workspace or FGDB.</param>
        /// <param name="fcname">The feature class name in SDE workspace, or a feature
        /// class name(base on xml file) in a FGDB.</param>
        /// <param name="tmpfcdef">The definition of the template/source feature class</param>
        /// <param name="sr">The spatial reference of the feature dataset</param>
        /// <param name="fdname">The feature dataset name in SDE workspace.
        /// A tag for the feature class to be created within a feature dataset if not null</param>
        /// <param name="alias">feature class alias</param>
        /// <param name="hasZ">If true the target feature class will be created with Z component</param>
        /// <exception cref="Exception"></exception>
        public static void CreateFC(object con, string fcname, FeatureClassDefinition tmpfcdef, SpatialReference sr,
            string? fdname = null, string? alias = null, bool hasZ = false)
        {
            using (var gdb = new Geodatabase((dynamic)con))
            {
                // The geometry field is left out because the ShapeDescription supplies the shape
                // column, with the given spatial reference and Z flag instead of the template's.
                var fieldDesc = tmpfcdef.GetFields().Where(x => x.FieldType != FieldType.Geometry)
                    .Select(v => new FieldDescription(v)).ToList();
                var shapeDesc = new ShapeDescription(tmpfcdef.GetShapeType(), sr);
                shapeDesc.HasZ = hasZ;
                var fcDesc = new FeatureClassDescription(fcname, fieldDesc, shapeDesc);
                if (alias != null) fcDesc.AliasName = alias;

                var subtypeField = tmpfcdef.GetSubtypeField();
                if (!string.IsNullOrEmpty(subtypeField))
                {
                    var codedValues =
                        tmpfcdef.GetSubtypes().ToDictionary(x => x.GetCode(), x => x.GetName());
                    fcDesc.SubtypeFieldDescription = new SubtypeFieldDescription(subtypeField, codedValues);
                    // The default subtype code is set after the description is assigned, so it is
                    // written onto that same SubtypeFieldDescription.
                    fcDesc.SubtypeFieldDescription.DefaultSubtypeCode = tmpfcdef.GetDefaultSubtypeCode();
                }

                var sb = new SchemaBuilder(gdb);
                sb.Create(fcDesc);
                // The class is also registered with the named feature dataset before Build, so
                // both operations run in one build. A dataset that does not exist under fdname
                // fails at GetDefinition.
                if (fdname != null)
                {
                    var fds = new FeatureDatasetDescription(gdb.GetDefinition<FeatureDatasetDefinition>(fdname));
                    sb.AddFeatureClass(fds, fcDesc);
                }

                if (!sb.Build()) throw new Exception(sb.ErrorMessages.Aggregate((x, y) => x + y));
            }
        }

        /// <summary>
        /// Create annotation feature class in geodatabase using <see cref="AnnotationFeatureClassDescription"/>;
        /// and add the template fields to it
        /// </summary>
        /// <param name="con">The connection of current target SDE workspace or FGDB.</param>
        /// <param name="fcname">The feature class name in SDE workspace, or a feature
        /// class name(base on xml file) in a FGDB.</param>
        /// <param name="tmpfcdef">The definition of the template/source feature class</param>
        /// <param name="sr">The spatial reference of the feature dataset</param>
        /// <param name="fdname">The feature dataset name in SDE workspace.
        /// A tag for the feature class to be created within a feature dataset if not null</param>
        /// <param name="alias">feature class alias</param>
        /// <param name="hasZ">If true the target feature class will be created with Z component</param>
        /// <param name="ref_scale">The reference scale of the annotation feature class, applied if greater than 0</param>
        /// <exception cref="Exception"></exception>
        public static void CreateAnnotationFC(object con, string fcname, ArcGIS.Core.Data.Mapping.AnnotationFeatureClassDefinition tmpfcdef,
            SpatialReference sr, string? fdname = null, string? alias = null, bool hasZ = false,
            double ref_scale = 0)
        {
            using (var gdb = new Geodatabase((dynamic)con))
            {
                // The "Status" field is excluded along with geometry, and the comparison is
                // case-sensitive.
                var fieldDesc = tmpfcdef.GetFields().Where(x => x.FieldType != FieldType.Geometry && x.Name!="Status")
                    .Select(v => new FieldDescription(v)).ToList();
                var shapeDesc = new ShapeDescription(tmpfcdef.GetShapeType(), sr);
                shapeDesc.HasZ = hasZ;
                var gp = tmpfcdef.GetGeneralPlacementProperties();
                var gls = tmpfcdef.GetLabelClassCollection();
                // New annotation features are created automatically and follow changes to the
                // shape of features. A symbol ID is not required.
                var fcDesc = new AnnotationFeatureClassDescription(fcname, fieldDesc, shapeDesc, gp, gls)
                {
                    IsAutoCreate = true, IsSymbolIDRequired = false, IsUpdatedOnShapeChange = true
                };
                if (alias != null) fcDesc.AliasName = alias;
                // A scale of zero or less leaves the description's default reference scale in
                // place.
                if (ref_scale > 0) fcDesc.ReferenceScale = ref_scale;

                var sb = new SchemaBuilder(gdb);
                sb.Create(fcDesc);
                if (fdname != null)
                {
                    var fds = new FeatureDatasetDescription(gdb.GetDefinition<FeatureDatasetDefinition>(fdname));
                    sb.AddFeatureClass(fds, fcDesc);
                }

                if (!sb.Build()) throw new Exception(sb.ErrorMessages.Aggregate((x, y) => x + y));
            }
        }

        /// <summary>
        /// Create non-spatial table in geodatabase using <see cref="TableDescription"/>
        /// </summary>
        /// <param name="con">The connection of current target SDE workspace or FGDB.</param>
        /// <param name="tblname">The table name in SDE workspace, or a table
        /// name(base on xml file) in a FGDB.</param>
        /// <param name="tmptbldef">The definition of the template/source table</param>
        /// <exception cref="Exception"></exception>
        public static void CreateTable(object con, string tblname, TableDefinition tmptbldef)
        {
            // The new table copies its fields and properties from the template definition under
            // the new name.
            using var gdb = new Geodatabase((dynamic)con);
            var sb = new SchemaBuilder(gdb);
            var tb = new TableDescription(tblname, tmptbldef);
            sb.Create(tb);
            if (!sb.Build()) throw new Exception(sb.ErrorMessages.Aggregate((x, y) => x + y));
        }
    }
}
