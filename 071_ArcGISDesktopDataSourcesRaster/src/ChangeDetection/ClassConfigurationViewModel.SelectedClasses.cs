/*
 * Reads the checked entries of the dynamic Settings object's FromClasses and ToClasses collections
 * and returns either their integer values or their class names wrapped in single quotes. Each of
 * the four methods does the same filter-then-project pass over one collection. Each returns null
 * when that collection is not a ReadOnlyCollection<dynamic>. ToList runs the deferred query once
 * per call and hands back a new list.
 */
using System.Linq;
using System.Xml.Serialization;
using System.Collections.Generic;
using System.Windows;
using ArcGIS.Core.Data;
using ArcGIS.Core.Internal;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Mapping;
using System.ComponentModel.Design;
using System.Collections.ObjectModel;

namespace ArcGIS.Desktop.DataSourcesRaster.ChangeDetection
{
    partial class ClassConfigurationViewModel : ChangeDetectionContentsProviderBase
    {
        private IList<int> GetSelectedFromClasses()
        {
            // Settings is read through dynamic, so FromClasses is resolved at run time; a null
            // value or any other runtime type fails the pattern, and the method returns null
            // rather than an empty list.
            if (((dynamic)Settings).FromClasses is ReadOnlyCollection<dynamic> selectedFromClass)
            {
                var filteredEntries = selectedFromClass.Where(entry => entry.IsChecked);
                if (filteredEntries == null)
                    return null;

                // The cast to int is bound at run time, so a Value that cannot convert throws when
                // ToList enumerates the query, not on this line.
                var idList = filteredEntries.Select(it => (int)it.Value);
                if (idList == null)
                    return null;

                return idList.ToList();
            }
            return null;
        }

        private IList<int> GetSelectedToClasses()
        {
            if (((dynamic)Settings).ToClasses is ReadOnlyCollection<dynamic> selectedToClass)
            {
                var filteredEntries = selectedToClass.Where(entry => entry.IsChecked);
                if (filteredEntries == null)
                    return null;

                var idList = filteredEntries.Select(it => (int)it.Value);
                if (idList == null)
                    return null;
                
                return idList.ToList();
            }
            return null;
        }

        private IList<string> GetSelectedFromClassNames()
        {
            if (((dynamic)Settings).FromClasses is ReadOnlyCollection<dynamic> selectedFromClass)
            {
                var filteredEntries = selectedFromClass.Where(entry => entry.IsChecked);
                if (filteredEntries == null)
                    return null;

                // Casting ClassName to object keeps string.Format statically bound, so the
                // projection yields strings that fit IList<string>; a ClassName of Forest becomes
                // 'Forest'.
                var nameList = filteredEntries.Select(it => string.Format("'{0}'", (object)it.ClassName));
                if (nameList == null)
                    return null;
                
                return nameList.ToList();
            }
            return null;
        }

        private IList<string> GetSelectedToClassNames()
        {
            if (((dynamic)Settings).ToClasses is ReadOnlyCollection<dynamic> selectedToClass)
            {
                var filteredEntries = selectedToClass.Where(entry => entry.IsChecked);
                if (filteredEntries == null)
                    return null;

                var nameList = filteredEntries.Select(it => string.Format("'{0}'", (object)it.ClassName));
                if (nameList == null)
                    return null;
                
                return nameList.ToList();
            }
            return null;
        }

    }
}
