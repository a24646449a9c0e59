/*
 * Value converters for the feature relationship view. Two of them shorten a connection string for
 * display, and the third groups a flat relationship collection into one node per feature class.
 * That third converter does not only convert: it subscribes to the source collection, so later
 * adds and removes keep the returned groups in step. Each group's own handler handles its existing
 * members, and a second handler creates groups for classes that are new or whose group was emptied
 * and removed. None of these converters convert back.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Media;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace ArcGIS.Desktop.Maritime.Controls
{
    /// <summary>
    /// Shows a connection string with every "DATABASE=" prefix removed, leaving the rest unchanged.
    /// </summary>
    class FullConnectionStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            return ((string)value).Replace("DATABASE=", "");
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Reduces a connection string to a short label: a database name with an optional version for
    /// enterprise connections, or the last path segment for file paths.
    /// </summary>
    class ShortConnectionStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            var connStr = (string)value;

            if (connStr.Contains("DBCLIENT="))
            {
                // It's an enterprise geodatabase connection. So, let's break it apart
                // and get the simple database name and version if there's one.
                var tokens = connStr.Split(';').Select(tokenString => tokenString.Split('=')).ToDictionary(pair => pair[0], pair => pair[1]);

                // DATABASE wins over INSTANCE; if neither key is present, the whole string is kept
                // before the version is appended.
                if (tokens.TryGetValue("DATABASE", out string d))
                {
                    connStr = d;
                }
                else if (tokens.TryGetValue("INSTANCE", out string i))
                {
                    if (i.Contains("/"))
                    {
                        connStr = i.Substring(i.LastIndexOf("/") + 1);
                    }
                    else
                    {
                        connStr = i;
                    }
                }

                if (tokens.TryGetValue("VERSION", out string v))
                {
                    connStr += " (" + v + ")";
                }
            }
            else
            {
                // For a path such as "C:\data\charts.gdb" this yields "charts.gdb"; with no
                // backslash, LastIndexOf gives -1, so the whole string is returned.
                connStr = connStr.Substring(connStr.LastIndexOf('\\') + 1);
            }

            return connStr;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Groups relationships by FeatureClassName into FeatureClassGroup nodes and keeps those nodes
    /// synchronized with later changes to the source collection.
    /// </summary>
    class FeatureClassGroupConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            ObservableCollection<FeatureRelationship> featureRelationship = value as ObservableCollection<FeatureRelationship>;
            ObservableCollection<FeatureClassGroup> featureClassGroups = new ObservableCollection<FeatureClassGroup>();

            var itemRepresentationHash = new System.Collections.Generic.Dictionary<string, FeatureClassGroup>();

            // Subscribes a handler for one group to the source collection. On Remove it drops the
            // member with the same SourceGUID and removes the group once it is empty. On Add it
            // appends members of its class and re-sorts them by SourceOID.
            Action<FeatureClassGroup> attachGroupHandler = featureClassGroup =>
            {
                featureRelationship.CollectionChanged += (sender, e) =>
                {
                    // Removal of feature relationship
                    if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Remove)
                    {
                        foreach (FeatureRelationship item in e.OldItems)
                        {
                            if (featureClassGroup.FeatureClass == item.FeatureClassName)
                            {
                                var fc = featureClassGroup.FeatureRelationships.Where(r => r.SourceGUID == item.SourceGUID).FirstOrDefault();
                                featureClassGroup.FeatureRelationships.Remove(fc);

                                // If that FRel was the last relationship with the feature class, remove the feature class group
                                if (featureClassGroup.FeatureRelationships.Count == 0)
                                {
                                    featureClassGroups.Remove(featureClassGroup);
                                    // The group is gone from the list, so no other removed item
                                    // needs to be checked against it.
                                    break;
                                }
                            }
                        }
                    }
                    else if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
                    {
                        foreach (FeatureRelationship item in e.NewItems)
                        {
                            if (featureClassGroup.FeatureClass == item.FeatureClassName)
                            {
                                featureClassGroup.IsExpanded = true;
                                featureClassGroup.FeatureRelationships.Add(item);
                                // The sorted copy is assigned as a new collection instead of being
                                // sorted in place, so the property change tells the bound tree to
                                // refresh.
                                featureClassGroup.FeatureRelationships = new ObservableCollection<FeatureRelationship>(featureClassGroup.FeatureRelationships.OrderBy(fr => fr.SourceOID));
                            }
                        }
                    }
                };
            };

            foreach (var relationship in featureRelationship)
            {
                // The first relationship of a class creates its group, registers it for lookup,
                // adds it to the output and attaches its change handler.
                if (!itemRepresentationHash.TryGetValue(relationship.FeatureClassName, out FeatureClassGroup featureClassGroup))
                {
                    itemRepresentationHash.Add(
                        relationship.FeatureClassName,
                        new FeatureClassGroup { FeatureClass = relationship.FeatureClassName, FeatureRelationships = new ObservableCollection<FeatureRelationship>() });

                    featureClassGroup = itemRepresentationHash[relationship.FeatureClassName];
                    featureClassGroups.Add(featureClassGroup);
                    attachGroupHandler(featureClassGroup);
                }

                // A group starts expanded if any of its relationships is expanded.
                if (relationship.IsExpanded)
                {
                    featureClassGroup.IsExpanded = true;
                }

                featureClassGroup.FeatureRelationships.Add(relationship);
            }

            // Creates a group for an added relationship whose feature class has no group in the list.
            featureRelationship.CollectionChanged += (sender, e) =>
            {
                if (e.Action == System.Collections.Specialized.NotifyCollectionChangedAction.Add)
                {
                    var created = new System.Collections.Generic.HashSet<FeatureClassGroup>();
                    foreach (FeatureRelationship item in e.NewItems)
                    {
                        // A new group is needed when the class has never been seen, or when its
                        // group was emptied and removed from the displayed list.
                        if (!itemRepresentationHash.TryGetValue(item.FeatureClassName, out FeatureClassGroup group) || !featureClassGroups.Contains(group))
                        {
                            group = new FeatureClassGroup { FeatureClass = item.FeatureClassName, FeatureRelationships = new ObservableCollection<FeatureRelationship>(), IsExpanded = true };
                            itemRepresentationHash[item.FeatureClassName] = group;
                            featureClassGroups.Add(group);
                            created.Add(group);
                            // A handler attached while the event is being raised does not run for
                            // that event, because the delegate list is fixed when raising starts,
                            // so this loop adds the new group's items itself.
                            attachGroupHandler(group);
                        }
                        else if (!created.Contains(group))
                        {
                            continue;
                        }

                        group.FeatureRelationships.Add(item);
                        group.FeatureRelationships = new ObservableCollection<FeatureRelationship>(group.FeatureRelationships.OrderBy(fr => fr.SourceOID));
                    }
                }
            };

            return featureClassGroups;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
