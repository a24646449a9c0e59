/*
 * Defines a tree node for the object association editor. The node carries a display name, its
 * items, the feature relationship it sits under, and whether it lists information associations or
 * feature associations. Each setter goes through SetProperty so the bound tree view is notified of
 * changes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Data;
using ArcGIS.Core.Data.PluginDatastore;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Editing.Events;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Maritime.S101;
using ArcGIS.Desktop.Maritime.Utils;
using ArcGIS.Desktop.Maritime.ViewModels;
using ArcGIS.Desktop.Mapping;

namespace ArcGIS.Desktop.Maritime.Controls
{
    class AssociationCollection : TreeViewItemBase
    {
        /// <summary>
        /// eUnknown is listed first, so it is the default and also the initial value of
        /// associationType.
        /// </summary>
        public enum AssociationType
        {
            eUnknown,
            eInformation,
            eFeature
        }

        private string name;
        private IEnumerable items;
        private FeatureRelationship _parentFeatureRelationship;
        private AssociationType associationType = AssociationType.eUnknown;


        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                if (value == name)
                    return;

                SetProperty(ref name, value);
            }
        }

        public IEnumerable Items
        {
            get
            {
                return items;
            }
            set
            {
                // The check compares references, so assigning the same collection instance again
                // raises no change even if its contents differ.
                if (value == items)
                {
                    return;
                }

                SetProperty(ref items, value);
            }
        }

        public FeatureRelationship ParentFeatureRelationship
        {
            get
            {
                return _parentFeatureRelationship;
            }

            set
            {
                SetProperty(ref _parentFeatureRelationship, value);
            }
        }

        public AssociationType MemberType
        {
            get
            {
                return associationType;
            }

            set
            {
                if (value == associationType)
                    return;

                SetProperty(ref associationType, value);
            }
        }

        /// <summary>
        /// Labels the node by its runtime type name and Name, e.g. "AssociationCollection: Charts".
        /// </summary>
        public override string ToString()
        {
            return $"{GetType().Name}: {Name}";
        }
    }
}
