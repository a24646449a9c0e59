/*
 * Builds a ListView grid column from a table column description and keeps it in step with later
 * versions of that description. The constructor copies the description and sets the cell template,
 * header template, header text and fallback binding. UpdateColumn compares a new description
 * against the stored copy, rebuilds only the parts that changed and then replaces the copy. Cells
 * read the row through an indexer path built from RowBinding, and template keys are looked up as
 * resources of the ListView.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ArcGIS.Desktop.TerritoryDesign.Controls
{
    public class GridViewColumnEx : GridViewColumn
    {
        #region Private Parameters
        private DataTableSourceColumn _dscolumn;
        /// <summary>
        /// Indexer binding path: a RowBinding of 3 becomes "[3]", which binds to the row's element
        /// at index 3, and the default RowBinding of -1 gives "[-1]".
        /// </summary>
        private string _cellBbindingFormat = "[{0}]";
        #endregion

        #region Constructor
        public GridViewColumnEx(DataTableSourceColumn dscolumn, ListView lv)
        {
            // Storing a private copy keeps the old settings for UpdateColumn to compare against,
            // even if the caller later changes the object it passed in.
            _dscolumn = new DataTableSourceColumn(dscolumn); //A copy of col
            SetupColumn(lv);
        }
        #endregion

        #region Properties
        public Guid ColumnGUID => _dscolumn.ColumnGUID;
        public int DataColumn => _dscolumn.RowBinding;
        public ListViewSortColumInfo SortInfo => _dscolumn.SortInfo;
        public System.ComponentModel.ListSortDirection? SortDirection
        {
            get { return _dscolumn.SortInfo.Direction; }
            set { _dscolumn.SortInfo.Direction = value; }
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Update the column if any property has been changed
        /// </summary>
        /// <param name="lv"></param>
        /// <param name="dscolumn"></param>
        public void UpdateColumn(ListView lv, DataTableSourceColumn dscolumn)
        {
            // Cell Template Change ?
            if (!string.Equals(dscolumn.CellTemplate, _dscolumn.CellTemplate) || 
                !dscolumn.RowBinding.Equals(_dscolumn.RowBinding)) // CellTemplate Change | RowBinding
            {
                _GenerateCellTemplate(lv, dscolumn);
            }
            // Header Template Change?
            if (!string.Equals(dscolumn.ColumnHeaderTemplate, _dscolumn.ColumnHeaderTemplate) ||
                !string.Equals(dscolumn.ColumnHeaderTemplateBinding, _dscolumn.ColumnHeaderTemplateBinding)) // New header template?
            {
                _GenerateHeaderTemplate(lv, dscolumn);
            }

            // Column has no header template, set header
            if (HeaderTemplate == null) Header = _dscolumn.ToString();

            // Column has no cell template, set binding
            if (CellTemplate == null)
            {
                if (DisplayMemberBinding == null || !dscolumn.RowBinding.Equals(_dscolumn.RowBinding))  // No binding yet, or binding changed
                {
                    DisplayMemberBinding = new Binding(string.Format(_cellBbindingFormat, dscolumn.RowBinding));
                }
            }

            // Check header
            if (HeaderTemplate == null && !_dscolumn.ToString().Equals(dscolumn.ToString()))
            {
                Header = dscolumn.ToString();
            }
            // The copy is replaced last because every comparison above needs the previous
            // settings.
            _dscolumn = new DataTableSourceColumn(dscolumn);
        }
        #endregion


        #region Private Methods
        /// <summary>
        /// Setup the Column. Creates Header Template and Binding
        /// </summary>
        /// <param name="lv"></param>
        private void SetupColumn(ListView lv)
        {
            // SetData CellTemplate for this column
            _GenerateCellTemplate(lv, _dscolumn);

            // Generate Header Templates
            _GenerateHeaderTemplate(lv, _dscolumn);

            // Column has no header template, set header
            if (HeaderTemplate == null) Header = _dscolumn.ToString();

            // Column has no cell template, set binding
            if (CellTemplate == null)
            {
                // Without a cell template, the column shows the indexed value as text through
                // DisplayMemberBinding.
                DisplayMemberBinding = new Binding(string.Format(_cellBbindingFormat, _dscolumn.RowBinding));
            }
        }

        public void _GenerateHeaderTemplate(ListView lv, DataTableSourceColumn dscolumn)
        {
            // Build Header CellTemplate
            if (dscolumn.ColumnHeaderTemplate != null)  // Build Header Template if exists
            {
                // FindResource throws when a non-empty key is not found, while an empty key yields
                // a null template inside the wrapper.
                DataTemplate template = _FindDataTemplate(lv, dscolumn.ColumnHeaderTemplate);
                FrameworkElementFactory factoryHeader = new FrameworkElementFactory(typeof(ContentPresenter));
                factoryHeader.SetValue(ContentPresenter.ContentTemplateProperty, template);
                // The header content comes from a property path on the nearest ancestor whose type
                // matches this ListView's runtime type, so the path is read from that ListView
                // rather than from the column header.
                Binding binding = new Binding(dscolumn.ColumnHeaderTemplateBinding)
                {
                    RelativeSource = new RelativeSource(RelativeSourceMode.FindAncestor)
                };
                binding.RelativeSource.AncestorType = lv.GetType();
                factoryHeader.SetBinding(ContentPresenter.ContentProperty, binding);

                DataTemplate hdrTemplate = new DataTemplate
                {
                    VisualTree = factoryHeader
                };

                HeaderTemplate = hdrTemplate;
            }
            else
            {
                HeaderTemplate = null;
            }
        }

        public void _GenerateCellTemplate(ListView lv, DataTableSourceColumn dscolumn)
        {
            // Build Column CellTemplate
            DataTemplate celltemplate = null;
            DataTemplate cellActual = _FindDataTemplate(lv, dscolumn.CellTemplate);
            // A null or empty key, or a resource that is not a DataTemplate, leaves CellTemplate
            // null, which makes the callers fall back to DisplayMemberBinding.
            if (cellActual != null)
            {
                FrameworkElementFactory factoryCell = new FrameworkElementFactory(typeof(ContentPresenter));
                factoryCell.SetValue(ContentPresenter.ContentTemplateProperty, cellActual);
                // The wrapper's ContentPresenter takes the row's indexed value as its content and
                // renders it with the template that was found.
                factoryCell.SetBinding(ContentPresenter.ContentProperty, new Binding(string.Format(_cellBbindingFormat, dscolumn.RowBinding)));

                DataTemplate cellTemplate = new DataTemplate
                {
                    VisualTree = factoryCell
                };
                celltemplate = cellTemplate;
            }
            CellTemplate = celltemplate;
        }
        private static DataTemplate _FindDataTemplate(ListView listView, string templateKey)
        {
            if (string.IsNullOrEmpty(templateKey))
                return null;
            return listView.FindResource(templateKey) as DataTemplate;
        }
        #endregion
    }
}
