/*
 * Builds a row-details template for a WPF data grid in code, from the detail sections of a view
 * definition. SelectTemplate accepts only IListItem rows and needs a ViewDefinition with at least
 * one detail section. GetTemplate then places the sections in an outer grid, grouped by their Row
 * value and sorted by Column. Inside each section it stacks a header above label/value pairs for
 * every view column whose DetailSection names that section. Values are bound by property name, so
 * they resolve against the row's data context when WPF instantiates the template.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using ArcGIS.Desktop.DataReviewer;
using ArcGIS.Desktop.Internal.DataReviewer.LocalResources;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerTable
{
    internal class RowDetailsExpanderColumn : DataGridTemplateColumn
    {
        public RowDetailsExpanderColumn()
        {
        }
    }

    internal class RowDetailsTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Set through the ViewDefinition property; while it is null, SelectTemplate returns null
        /// and rows get no details template.
        /// </summary>
        ViewDefinition _currentViewDefinition = null;

        public RowDetailsTemplateSelector()
        {
        }

        public ViewDefinition ViewDefinition
        {
            get { return _currentViewDefinition; }
            set { _currentViewDefinition = value; }
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item == null || !(item is IListItem))
            {
                return null;
            }

            // With no view definition or no detail sections there is nothing to lay out, so null
            // is returned before GetTemplate runs.
            if (this.ViewDefinition == null ||
                0 >= this.ViewDefinition.DetailSections.Count)
            {
                return null;
            }

            var listItem = item as IListItem;

            return GetTemplate(listItem);
        }

        #region Template

        /// <summary>
        /// A new template is built on each call, and its DataType is the runtime type of the given
        /// item.
        /// </summary>
        DataTemplate GetTemplate(IListItem item)
        {
            // the root of the template is a grid with the expected number of columns and rows
            FrameworkElementFactory rootGridFactory = new FrameworkElementFactory(typeof(Grid));
            rootGridFactory.SetResourceReference(Panel.BackgroundProperty, "Esri_White");

            // create the necessary number of columns and rows
            int lastSectionRow = -1;
            // currRow indexes outer grid rows and starts at -1 so that the first section moves it
            // to 0. lastSectionRow holds the Row value of the previous section, numColumns counts
            // the column definitions added so far, and currentColumnRow is the section's position
            // within its row.
            int currRow = -1;
            int numColumns = 0;
            int currentColumnRow = 0;
            // Sorting by Row and then Column makes sections with equal Row values arrive together,
            // which the row-change test below relies on. Row and Column only set the order; grid
            // positions come from the counters, so Row values 2, 5, 5 become outer rows 0, 1, 1.
            var sectionList = from section in ViewDefinition.DetailSections
                              orderby section.Row, section.Column
                              select section;

            var gridLengthConverter = new GridLengthConverter();

            foreach (var section in sectionList)
            {
                // A new Row value starts a new outer row and resets the position to 0; otherwise
                // the section moves to the next column of the current row.
                if (lastSectionRow != section.Row)
                {
                    // create a new row
                    var rowDefinition = new FrameworkElementFactory(typeof(RowDefinition));
                    rootGridFactory.AppendChild(rowDefinition);

                    currRow++;
                    lastSectionRow = section.Row;
                    currentColumnRow = 0;
                }
                else
                {
                    currentColumnRow++;
                }

                // A column is added only when a row holds more sections than any earlier row, so
                // the outer grid gets as many equal star-width columns as its widest row. For
                // example, rows of 1, 3 and 2 sections give 3 columns, and the shorter rows leave
                // their right-hand cells empty.
                if (currentColumnRow >= numColumns)
                {
                    // create the column
                    var colDef = new FrameworkElementFactory(typeof(ColumnDefinition));
                    colDef.SetValue(ColumnDefinition.WidthProperty, gridLengthConverter.ConvertFromString("*"));
                    rootGridFactory.AppendChild(colDef);
                    numColumns++;
                }

                // root grid
                var innerGridFactory = new FrameworkElementFactory(typeof(Grid));
                // Each section's inner grid is placed at the outer row and column computed above.
                innerGridFactory.SetValue(Grid.RowProperty, currRow);
                innerGridFactory.SetValue(Grid.ColumnProperty, currentColumnRow);
                rootGridFactory.AppendChild(innerGridFactory);

                // row for header
                var rowDefinitionHeader = new FrameworkElementFactory(typeof(RowDefinition));
                rowDefinitionHeader.SetValue(RowDefinition.HeightProperty, gridLengthConverter.ConvertFromString("Auto"));
                innerGridFactory.AppendChild(rowDefinitionHeader);

                // add header
                var headerText = new FrameworkElementFactory(typeof(TextBlock));
                headerText.SetValue(Grid.RowProperty, 0);
                // The header spans both the label column and the value column of the inner grid.
                headerText.SetValue(Grid.ColumnSpanProperty, 2);
                headerText.SetValue(TextBlock.TextProperty, section.Caption);
                headerText.SetValue(FrameworkElement.StyleProperty, DataReviewerModule.FindResource<Style>("SectionDetailHeaderStyle"));
                innerGridFactory.AppendChild(headerText);

                // columns for contents
                var labelColumnDefinition = new FrameworkElementFactory(typeof(ColumnDefinition));
                labelColumnDefinition.SetValue(ColumnDefinition.WidthProperty, gridLengthConverter.ConvertFromString("Auto"));
                var valueColumnDefinition = new FrameworkElementFactory(typeof(ColumnDefinition));
                valueColumnDefinition.SetValue(ColumnDefinition.WidthProperty, gridLengthConverter.ConvertFromString("*"));
                innerGridFactory.AppendChild(labelColumnDefinition);
                innerGridFactory.AppendChild(valueColumnDefinition);

                // use linq query to get columns for this section
                var columns = from column in _currentViewDefinition.Columns
                              where string.Equals(section.Name, column.DetailSection, System.StringComparison.OrdinalIgnoreCase)
                              select column;

                // Starts at 1 because inner row 0 holds the header.
                int sectionRow = 1;
                foreach (var column in columns)
                {
                    var rowDef = new FrameworkElementFactory(typeof(RowDefinition));
                    rowDef.SetValue(RowDefinition.HeightProperty, gridLengthConverter.ConvertFromString("Auto"));
                    innerGridFactory.AppendChild(rowDef);

                    // create a label for the field name
                    string labelString = (!string.IsNullOrEmpty(column.Header)) ? column.Header : column.Name;
                    labelString = labelString + ":";
                    var labelText = new FrameworkElementFactory(typeof(TextBlock));
                    labelText.SetValue(TextBlock.TextProperty, labelString);
                    labelText.SetValue(Grid.ColumnProperty, 0);
                    labelText.SetValue(Grid.RowProperty, sectionRow);
                    labelText.SetValue(FrameworkElement.StyleProperty, DataReviewerModule.FindResource<Style>("SectionDetailLabelStyle"));

                    // create a label for the field value
                    var valueText = new FrameworkElementFactory(typeof(TextBlock));
                    // The value is bound to the row's property by name and passed through the
                    // column's FieldConverter; a null result is displayed as the localized NULL
                    // text.
                    valueText.SetBinding(TextBlock.TextProperty, new System.Windows.Data.Binding(column.PropertyName)
                            {
                                TargetNullValue = LocalResources.DataReviewerRes.NULLValue,
                                Converter = column.FieldConverter
                            });
                    valueText.SetValue(Grid.ColumnProperty, 1);
                    valueText.SetValue(Grid.RowProperty, sectionRow);
                    valueText.SetValue(FrameworkElement.StyleProperty, DataReviewerModule.FindResource<Style>("SectionDetailValueStyle"));

                    innerGridFactory.AppendChild(labelText);
                    innerGridFactory.AppendChild(valueText);

                    sectionRow++;
                }
            }

            // build the final template
            var template = new DataTemplate(item.GetType())
            {
                VisualTree = rootGridFactory
            };

            return template;
        }

        /// <summary>
        /// Reports whether any column of the section has a non-empty value on the item; a null
        /// section or a null item gives false.
        /// </summary>
        bool DetailSectionHasValues(ViewDetailSection section, IListItem item)
        {
            if (section == null || item == null)
            {
                return false;
            }

            // use linq query to get columns for this detail section
            var columns = from column in _currentViewDefinition.Columns
                          where string.Equals(section.Name, column.DetailSection, System.StringComparison.OrdinalIgnoreCase)
                          select column;

            // check each column for a value (if just one field has a value then we are good)
            foreach (var column in columns)
            {
                // Values are read through the item's indexer by property name, and the first
                // non-empty one ends the search.
                if (!IsNullOrEmpty(item[column.PropertyName]))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Null, DBNull and the empty string count as empty; a whitespace-only string or any other
        /// object, including 0, counts as a value.
        /// </summary>
        bool IsNullOrEmpty(object value)
        {
            if (value == null)
            {
                return true;
            }

            if (value is System.DBNull)
            {
                return true;
            }

            if (value is string && string.IsNullOrEmpty(value.ToString()))
            {
                return true;
            }
            return false;
        }
        #endregion
    }
}
