/*
 * Property changes from entities, path filters and traversal directions all funnel into
 * ComponentEdited, which waits until every editing flag on the item is false, marks the current
 * configuration changed unless only ShowError moved, then rechecks the find-paths command and
 * refreshes statistics. Adding an item hooks its change handler before storing it. Validation
 * works on copies of the valid type names taken under _typeFilterLock.
 */
using System.Collections.Generic;
using System.ComponentModel;
using ArcGIS.Desktop.Internal.KnowledgeGraph.FilteredFindPaths;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  using FfpEntityInfoModel = FilteredFindPaths.EntityInfoModel;

  /// <summary>
  /// The configuration's origins, destinations, path filters and traversal directions as the pane follows them:
  /// an edit that ends marks the configuration changed and checks the command and statistics again; dropped
  /// items are added here.
  /// </summary>
  internal partial class FilteredFindPathsPaneViewModel
  {
    private void ComponentEdited(string propertyName, bool stillEditing, bool showErrorOnly)
    {
      // While any editing flag is still true nothing happens, so a half-finished edit does not
      // count as a change.
      if (stillEditing)
        return;
      // A ShowError change only reports a validation result, so it refreshes the command and
      // statistics without setting HasChanges.
      if (_currentConfiguration != null && !showErrorOnly)
        _currentConfiguration.HasChanges = true;
      // The returned task is discarded, so the check runs without being awaited.
      _ = CheckCanExecuteFilteredFindPathCommand();
      UpdateStatistics();
    }

    private void EntityItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (sender is not FfpEntityInfoModel entity)
        return;
      // Other property changes on the entity are ignored; only the type-editing and error flags
      // lead to ComponentEdited.
      if (e.PropertyName == nameof(entity.IsTypeEditing) || e.PropertyName == nameof(entity.ShowError))
        ComponentEdited(e.PropertyName, entity.IsTypeEditing, e.PropertyName == nameof(entity.ShowError));
    }

    private void PathFilter_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (sender is not PathFilterInfoModel pathFilter)
        return;
      if (e.PropertyName == nameof(pathFilter.IsTypeEditing) || e.PropertyName == nameof(pathFilter.IsFilterEditing) || e.PropertyName == nameof(pathFilter.ShowError))
        ComponentEdited(e.PropertyName, pathFilter.IsTypeEditing || pathFilter.IsFilterEditing, e.PropertyName == nameof(pathFilter.ShowError));
    }

    private void TraversalDirection_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (sender is not TraversalDirectionInfoModel traversalDirection)
        return;
      if (e.PropertyName == nameof(traversalDirection.IsTypeEditing) || e.PropertyName == nameof(traversalDirection.IsTraversalDirectionEditing))
        ComponentEdited(e.PropertyName, traversalDirection.IsTypeEditing || traversalDirection.IsTraversalDirectionEditing, false);
    }

    /// <summary>A dropped entity goes to the origins or the destinations, as it says.</summary>
    internal void AddEntityToConfiguration(FfpEntityInfoModel entity)
    {
      if (_currentConfiguration == null)
        return;
      // The handler is attached before the entity is stored so its later edits reach
      // ComponentEdited; adding the same entity twice attaches it twice.
      entity.PropertyChanged += EntityItem_PropertyChanged;
      if (entity.IsSourceEntity)
        _currentConfiguration.AddSourceEntity(entity);
      else
        _currentConfiguration.AddTargetEntity(entity);
      AddedItem = entity;
      ComponentEdited(null, false, false);
    }

    internal void AddPathFilterToConfiguration(PathFilterInfoModel pathFilter)
    {
      if (_currentConfiguration == null)
        return;
      pathFilter.PropertyChanged += PathFilter_PropertyChanged;
      _currentConfiguration.AddPathFilter(pathFilter);
      ComponentEdited(null, false, false);
    }

    /// <summary>The configuration checked against the graph's valid entity and relationship types.</summary>
    internal void ValidateConfiguration()
    {
      if (_currentConfiguration == null)
        return;
      List<string> entityTypes, relationshipTypes;
      // The names are copied under the lock so validation runs on a snapshot that other code
      // holding the lock cannot change midway.
      lock (_typeFilterLock)
      {
        entityTypes = new List<string>(_validEntityTypeNames);
        relationshipTypes = new List<string>(_validRelationshipTypeNames);
      }
      _currentConfiguration.ValidateConfiguration(entityTypes, relationshipTypes);
      _ = CheckCanExecuteFilteredFindPathCommand();
      UpdateStatistics();
    }
  }
}
