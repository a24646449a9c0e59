/*
 * Reconciles the properties and indexes of a cf type host with those of a dm type host, marking
 * each item new, modified or deleted and setting its edit permissions, and assigns palette colors
 * to entity and relationship types. Colors come from two theme-dependent palettes of (fill, text)
 * pairs. Each type name is cached to a palette index, either recovered from a color the type
 * already has or drawn at random from indexes not yet used. The palettes, caches, used-index lists
 * and randomizers are shared fields, so CreateColorPalette must run before any color lookup, and
 * rebuilding the palettes leaves cached indexes in place while changing the colors they point at.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.KnowledgeGraph;
using ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelDesigner;
using ArcGIS.Desktop.Internal.KnowledgeGraph.DataModelling;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Media;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public partial class DataModelVisualizationConfiguration : PropertyChangedBase
  {
    // Methods

    private bool SynchronizeTypeProperties(ISupportTypeProperties dmPropertyHost, ISupportTypeProperties cfPropertyHost)
    {
      // Reconciles cfPropertyHost's properties against dmPropertyHost's in two passes, matching
      // names case-insensitively under the current culture. The first pass walks the dm
      // properties, updating matches and appending missing ones. The second pass walks the cf
      // properties, marking those with no dm counterpart as new and dropping stale deleted
      // markers. Returns true only when a geometry or field type was copied onto a cf property or
      // a reserved-name or geometry property was appended; alias backfills, deleted markers and
      // flag changes do not count.
      bool hasAnyPropertyChanged = false;
      foreach (var dmProperty in dmPropertyHost.Properties)
      {
        var cfProperty = cfPropertyHost.Properties.FirstOrDefault(prop => string.Equals(prop.Name, dmProperty.Name, StringComparison.CurrentCultureIgnoreCase));
        if (cfProperty != null)
        {
          // An alias is backfilled only when the cf side has none; IsModified is saved and put
          // back so this fill-in leaves the modified state as it was, whatever the setter does to
          // it.
          if (string.IsNullOrEmpty(cfProperty.AliasName) && !string.IsNullOrEmpty(dmProperty.AliasName))
          {
            var currentModifiedState = cfProperty.IsModified;
            cfProperty.AliasName = dmProperty.AliasName;
            cfProperty.IsModified = currentModifiedState;
          }

          bool changesFound = !dmProperty.HasSameData(cfProperty);
          if (changesFound)
          {
            // Computed before MergePropertySettings and before the type fields are copied, so it
            // reflects the difference as found. Example: if the two differ only in FieldType, the
            // copy below makes them agree and IsModified ends false; if anything else differs as
            // well, IsModified ends true.
            var typeChangeOnly = dmProperty.DiffersOnlyByGeometryOrFieldType(cfProperty);
            dmProperty.MergePropertySettings(cfProperty);
            cfProperty.IsNew = false;
            var currentModifiedState = true;
            // Geometry type is checked first, and field type is compared only for non-geometry
            // properties, so at most one of the two is copied per property.
            if (dmProperty.GeometryType != cfProperty.GeometryType)
            {
              cfProperty.GeometryType = dmProperty.GeometryType;
              hasAnyPropertyChanged = true;
              if (typeChangeOnly)
                currentModifiedState = false;
            }
            else if (!dmProperty.IsGeometryProperty)
            {
              if (dmProperty.FieldType != cfProperty.FieldType)
              {
                cfProperty.FieldType = dmProperty.FieldType;
                hasAnyPropertyChanged = true;
                if (typeChangeOnly)
                  currentModifiedState = false;
              }
            }
            cfProperty.IsModified = currentModifiedState;
          }
          else
          {
            cfProperty.IsNew = false;
            cfProperty.IsModified = false;
          }

          // A property showing an error keeps its current IsSystemMaintained, and the edit flags
          // below then follow that kept value.
          if (!cfProperty.ShowError)
            cfProperty.IsSystemMaintained = dmProperty.IsSystemMaintained;

          // System-maintained properties take the dm side's default-value permission; any other
          // property may edit its default unless it is a geometry property.
          var canEditDefaultValue = cfProperty.IsSystemMaintained ? dmProperty.CanEditDefaultValue : !cfProperty.IsGeometryProperty;

          // Properties present on both sides have name, field type and nullability locked; alias,
          // visibility and editability stay editable only for non-system, non-geometry properties.
          cfProperty.CanEditName = false;
          cfProperty.CanEditFieldType = false;
          cfProperty.CanEditAliasName = !cfProperty.IsSystemMaintained && !cfProperty.IsGeometryProperty;
          cfProperty.CanEditDefaultVisibility = !cfProperty.IsSystemMaintained && !cfProperty.IsGeometryProperty;
          cfProperty.CanEditEditability = !cfProperty.IsSystemMaintained && !cfProperty.IsGeometryProperty;
          cfProperty.CanEditNullability = false;
          cfProperty.CanEditDefaultValue = canEditDefaultValue;
        }
        else
        {
          // Reserved names and geometry properties missing from the cf side are appended as the dm
          // object itself, re-parented to cfPropertyHost, not as a copy.
          if (_systemReservedPropertyNames.Contains(dmProperty.Name) || dmProperty.IsGeometryProperty)
          {
            dmProperty.Parent = cfPropertyHost;
            cfPropertyHost.Properties.Add(dmProperty);
            hasAnyPropertyChanged = true;
          }
          else
          {
            // Any other dm property missing from the cf side is appended as a clone flagged
            // IsDeleted. Because the clone carries the dm name, the second pass finds a match for
            // it and keeps it; the dm object itself is not re-parented.
            var propToRemoveClone = dmProperty.Clone();
            propToRemoveClone.IsDeleted = true;
            propToRemoveClone.Parent = cfPropertyHost;
            cfPropertyHost.Properties.Add(propToRemoveClone);
          }
        }
      }

      // Removals are collected here and applied after the loop, so cfPropertyHost.Properties is
      // not changed while it is being enumerated.
      var toRemove = new List<TypePropertyInfo>();
      foreach (var cfProperty in cfPropertyHost.Properties)
      {
        var dmProperty = dmPropertyHost.Properties.FirstOrDefault(prop => string.Equals(prop.Name, cfProperty.Name, StringComparison.CurrentCultureIgnoreCase));
        if (dmProperty == null)
        {
          // A deleted marker whose name no longer exists on the dm side is dropped. Anything else
          // without a dm counterpart is treated as newly added and becomes fully editable, except
          // geometry properties, which get every edit flag set to false.
          if (cfProperty.IsDeleted)
          {
            toRemove.Add(cfProperty);
          }
          else
          {
            cfProperty.IsNew = true;
            var isNonGeometryProperty = !cfProperty.IsGeometryProperty;
            cfProperty.CanEditName = isNonGeometryProperty;
            cfProperty.CanEditFieldType = isNonGeometryProperty;
            cfProperty.CanEditAliasName = isNonGeometryProperty;
            cfProperty.CanEditDefaultVisibility = isNonGeometryProperty;
            cfProperty.CanEditEditability = isNonGeometryProperty;
            cfProperty.CanEditNullability = isNonGeometryProperty;
            cfProperty.CanEditDefaultValue = isNonGeometryProperty;
          }
        }
        else
        {
          // Properties that still have a dm counterpart refresh IsSystemMaintained here too, which
          // also covers the deleted clones appended in the first pass.
          if (!cfProperty.ShowError)
            cfProperty.IsSystemMaintained = dmProperty.IsSystemMaintained;
        }
      }
      foreach (var deletedProperty in toRemove)
        cfPropertyHost.Properties.Remove(deletedProperty);
      return hasAnyPropertyChanged;
    }

    /// <summary>
    /// Applies the same two-pass reconciliation to indexes: it matches by case-insensitive name,
    /// sets IsNew and IsModified from HasSameData, appends missing dm indexes, and drops deleted
    /// markers with no dm counterpart. Returns true only when an index with a reserved name prefix
    /// was appended; unlike properties, no type fields are copied here.
    /// </summary>
    private bool SynchronizeTypeIndexes(ISupportTypeIndexes dmIndexHost, ISupportTypeIndexes cfIndexHost)
    {
      bool hasAnyIndexChanged = false;
      foreach (var dmIndex in dmIndexHost.Indexes)
      {
        var cfIndex = cfIndexHost.Indexes.FirstOrDefault(idx => string.Equals(idx.Name, dmIndex.Name, StringComparison.CurrentCultureIgnoreCase));
        if (cfIndex != null)
        {
          bool changesFound = !dmIndex.HasSameData(cfIndex);
          if (changesFound)
          {
            cfIndex.IsNew = false;
            cfIndex.IsModified = true;
          }
          else
          {
            cfIndex.IsNew = false;
            cfIndex.IsModified = false;
          }

          if (!cfIndex.ShowError)
            cfIndex.IsSystemMaintained = dmIndex.IsSystemMaintained;

          // Existing indexes can never be renamed; uniqueness, sort order and fields are editable
          // only when the index is not system maintained.
          cfIndex.CanEditName = false;
          cfIndex.CanEditIsUnique = !cfIndex.IsSystemMaintained;
          cfIndex.CanEditIsAscending = !cfIndex.IsSystemMaintained;
          cfIndex.CanEditFields = !cfIndex.IsSystemMaintained;
        }
        else
        {
          // A missing index whose name starts with any reserved prefix, compared
          // case-insensitively, is added as the dm object itself. Any other becomes an IsDeleted
          // clone, which survives the second pass because its name still matches.
          if (KnowledgeGraphConstants.ReservedPropertyNamePrefix.Any(prefix => dmIndex.Name.StartsWith(prefix, StringComparison.CurrentCultureIgnoreCase)))
          {
            dmIndex.Parent = cfIndexHost;
            cfIndexHost.Indexes.Add(dmIndex);
            hasAnyIndexChanged = true;
          }
          else
          {
            var idxToRemoveClone = dmIndex.Clone();
            idxToRemoveClone.IsDeleted = true;
            idxToRemoveClone.Parent = cfIndexHost;
            cfIndexHost.Indexes.Add(idxToRemoveClone);
          }
        }
      }

      // Collected first and removed after the loop, for the same reason as with properties.
      var toRemove = new List<TypeIndexInfo>();
      foreach (var cfIndex in cfIndexHost.Indexes)
      {
        var dmIndex = dmIndexHost.Indexes.FirstOrDefault(idx => string.Equals(idx.Name, cfIndex.Name, StringComparison.CurrentCultureIgnoreCase));
        if (dmIndex == null)
        {
          if (cfIndex.IsDeleted)
          {
            toRemove.Add(cfIndex);
          }
          else
          {
            // An index found only on the cf side counts as new, and every edit flag is enabled.
            cfIndex.IsNew = true;
            cfIndex.CanEditName = true;
            cfIndex.CanEditIsUnique = true;
            cfIndex.CanEditIsAscending = true;
            cfIndex.CanEditFields = true;
          }
        }
        else
        {
          if (!cfIndex.ShowError)
            cfIndex.IsSystemMaintained = dmIndex.IsSystemMaintained;
        }
      }
      foreach (var deletedIndex in toRemove)
        cfIndexHost.Indexes.Remove(deletedIndex);
      return hasAnyIndexChanged;
    }

    /// <summary>
    /// Records which entity palette slot an existing color belongs to, so an entity type already
    /// drawn with a palette color keeps that slot. Only R, G and B are compared; alpha and the text
    /// color are ignored. A color that is not in the palette leaves the cache and the used list
    /// untouched.
    /// </summary>
    private void ConfigureEntityTypeColorCache(string entityType, Color itemColor)
    {
      var typeColor = _entitiesColorPalette.FirstOrDefault(ct => ct.Item1.R == itemColor.R && ct.Item1.G == itemColor.G && ct.Item1.B == itemColor.B);
      // FirstOrDefault on a tuple list yields the default tuple on a miss, and this test rejects
      // that case.
      if (((typeColor.Item1 != default) || (typeColor.Item2 != default)))
      {
        // IndexOf compares whole tuples and returns the first equal entry, so duplicate entries
        // map to the first slot.
        var colorIndex = _entitiesColorPalette.IndexOf(typeColor);
        if (colorIndex != -1)
        {
          // TryAdd keeps any mapping the type already has, but the slot is marked used either way,
          // so later random picks skip it.
          _entitiesColorCache.TryAdd(entityType, colorIndex);
          if (!_usedEntitiesColorIndexes.Contains(colorIndex))
            _usedEntitiesColorIndexes.Add(colorIndex);
        }
      }
    }

    /// <summary>
    /// Relationship counterpart of ConfigureEntityTypeColorCache, using the relationship palette,
    /// cache and used-slot list, with the same RGB-only match and first-mapping-wins rule.
    /// </summary>
    private void ConfigureRelationshipTypeColorCache(string relationshipType, Color itemColor)
    {
      var typeColor = _relationshipsColorPalette.FirstOrDefault(ct => ct.Item1.R == itemColor.R && ct.Item1.G == itemColor.G && ct.Item1.B == itemColor.B);
      if (((typeColor.Item1 != default) || (typeColor.Item2 != default)))
      {
        var colorIndex = _relationshipsColorPalette.IndexOf(typeColor);
        if (colorIndex != -1)
        {
          _relationshipsColorCache.TryAdd(relationshipType, colorIndex);
          if (!_usedRelationshipsColorIndexes.Contains(colorIndex))
            _usedRelationshipsColorIndexes.Add(colorIndex);
        }
      }
    }

    /// <summary>
    /// Chooses the four fallback colors from the current application theme: the Default theme gets
    /// one set and every other theme gets the second. The relationship fill is identical in both;
    /// only the entity colors and the relationship text differ.
    /// </summary>
    private void SetDefaultBrushes()
    {
      if (FrameworkApplication.ApplicationTheme == ApplicationTheme.Default)
      {
        _defaultEntityColor = Color.FromRgb(r: 199, 235, 255);
        _defaultEntityTextColor = Color.FromRgb(0, 77, 122);
        _defaultRelationshipColor = Color.FromRgb(r: 181, g: 181, b: 181);
        _defaultRelationshipTextColor = Color.FromRgb(r: 74, g: 74, b: 74);
      }
      else
      {
        _defaultEntityColor = Color.FromRgb(r: 50, g: 92, b: 128);
        _defaultEntityTextColor = Color.FromRgb(255, 255, 255);
        _defaultRelationshipColor = Color.FromRgb(r: 181, g: 181, b: 181);
        _defaultRelationshipTextColor = Color.FromRgb(r: 209, g: 209, b: 209);
      }
    }

    /// <summary>
    /// Rebuilds both palettes for the current theme, each as 30 (fill, text) pairs. Cached indexes
    /// point at positions in these lists, so reordering, inserting or removing entries changes the
    /// colors of types already cached. The palettes must be filled before any color-index or
    /// color-cache call, because those use the list counts and positions.
    /// </summary>
    private void CreateColorPalette()
    {
      // Clearing first makes repeated calls, such as after a theme change, replace the lists
      // rather than extend them.
      _entitiesColorPalette.Clear();
      _relationshipsColorPalette.Clear();

      if (FrameworkApplication.ApplicationTheme == ApplicationTheme.Default)
      {
        // In the Default theme each entity fill is paired with its own text color.
        AddColorPaletteEntry(_entitiesColorPalette, 0xFF8A70, 0x2E0800);
        AddColorPaletteEntry(_entitiesColorPalette, 0xFF9393, 0x440000);
        AddColorPaletteEntry(_entitiesColorPalette, 0xFFBBBB, 0x7B0000);
        AddColorPaletteEntry(_entitiesColorPalette, 0xFFC1B2, 0x751600);
        AddColorPaletteEntry(_entitiesColorPalette, 0xFFAF82, 0x571F00);
        AddColorPaletteEntry(_entitiesColorPalette, 0xFFCEB3, 0x722A00);
        AddColorPaletteEntry(_entitiesColorPalette, 0xF8E4CB, 0x6C3B00);
        AddColorPaletteEntry(_entitiesColorPalette, 0xFFE2BF, 0x6D3F07);
        AddColorPaletteEntry(_entitiesColorPalette, 0xFFBC6D, 0x522C00);
        AddColorPaletteEntry(_entitiesColorPalette, 0xFFD66D, 0x573F00);
        AddColorPaletteEntry(_entitiesColorPalette, 0xFFEFC7, 0x614600);
        AddColorPaletteEntry(_entitiesColorPalette, 0xFFE76D, 0x574900);
        AddColorPaletteEntry(_entitiesColorPalette, 0xFFF8CC, 0x605100);
        AddColorPaletteEntry(_entitiesColorPalette, 0xDFFFB7, 0x335C00);
        AddColorPaletteEntry(_entitiesColorPalette, 0xBDF2C4, 0x00520B);
        AddColorPaletteEntry(_entitiesColorPalette, 0xB8FF80, 0x285900);
        AddColorPaletteEntry(_entitiesColorPalette, 0x79EA89, 0x104017);
        AddColorPaletteEntry(_entitiesColorPalette, 0xBDFFC4, 0x1D5B00);
        AddColorPaletteEntry(_entitiesColorPalette, 0xB7FFEE, 0x005742);
        AddColorPaletteEntry(_entitiesColorPalette, 0xC7FCFF, 0x005B60);
        AddColorPaletteEntry(_entitiesColorPalette, 0x98EDFF, 0x004C5E);
        AddColorPaletteEntry(_entitiesColorPalette, 0xC7EBFF, 0x004671);
        AddColorPaletteEntry(_entitiesColorPalette, 0xBDD7FF, 0x00436B);
        AddColorPaletteEntry(_entitiesColorPalette, 0xB0C6FF, 0x002890);
        AddColorPaletteEntry(_entitiesColorPalette, 0xDEDDFF, 0x0700E1);
        AddColorPaletteEntry(_entitiesColorPalette, 0xE8D9FF, 0x36264C);
        AddColorPaletteEntry(_entitiesColorPalette, 0xE3A8FF, 0x470068);
        AddColorPaletteEntry(_entitiesColorPalette, 0xFED4FF, 0x750077);
        AddColorPaletteEntry(_entitiesColorPalette, 0xFF9FFB, 0x550051);
        AddColorPaletteEntry(_entitiesColorPalette, 0xFFDBF5, 0x8A0063);

        // Relationships
        AddColorPaletteEntry(_relationshipsColorPalette, 0xFF380D, 0x4a4a4a);
        // Every Default-theme relationship entry shares one text color; only the fill varies.
        AddColorPaletteEntry(_relationshipsColorPalette, 0xFF6666, 0x4a4a4a);
        AddColorPaletteEntry(_relationshipsColorPalette, 0xFF8C8C, 0x4a4a4a);
        AddColorPaletteEntry(_relationshipsColorPalette, 0xFF967D, 0x4a4a4a);
        AddColorPaletteEntry(_relationshipsColorPalette, 0xFFAC7E, 0x4a4a4a);
        AddColorPaletteEntry(_relationshipsColorPalette, 0xFF8946, 0x4a4a4a);
        AddColorPaletteEntry(_relationshipsColorPalette, 0xFFB55B, 0x4a4a4a);
        AddColorPaletteEntry(_relationshipsColorPalette, 0xFDA237, 0x4a4a4a);
        AddColorPaletteEntry(_relationshipsColorPalette, 0xEDBF85, 0x4a4a4a);
        AddColorPaletteEntry(_relationshipsColorPalette, 0xFDB600, 0x4a4a4a);
        AddColorPaletteEntry(_relationshipsColorPalette, 0xFFDC84, 0x4a4a4a);
        AddColorPaletteEntry(_relationshipsColorPalette, 0xFFEFC7, 0x4a4a4a);
        AddColorPaletteEntry(_relationshipsColorPalette, 0xEAC400, 0x4a4a4a);
        AddColorPaletteEntry(_relationshipsColorPalette, 0xA6FF37, 0x4a4a4a);
        AddColorPaletteEntry(_relationshipsColorPalette, 0x69EC02, 0x4a4a4a);
        AddColorPaletteEntry(_relationshipsColorPalette, 0x68DD78, 0x4a4a4a);
        AddColorPaletteEntry(_relationshipsColorPalette, 0x1BD135, 0x4a4a4a);
        AddColorPaletteEntry(_relationshipsColorPalette, 0x7BFF88, 0x4a4a4a);
        AddColorPaletteEntry(_relationshipsColorPalette, 0x55FFD6, 0x4a4a4a);
        AddColorPaletteEntry(_relationshipsColorPalette, 0x2CDAFF, 0x4a4a4a);
        AddColorPaletteEntry(_relationshipsColorPalette, 0x44F5FF, 0x4a4a4a);
        AddColorPaletteEntry(_relationshipsColorPalette, 0x5DC5FF, 0x4a4a4a);
        AddColorPaletteEntry(_relationshipsColorPalette, 0x88A9FF, 0x4a4a4a);
        AddColorPaletteEntry(_relationshipsColorPalette, 0x8EBBFF, 0x4a4a4a);
        AddColorPaletteEntry(_relationshipsColorPalette, 0xD2B5FF, 0x4a4a4a);
        AddColorPaletteEntry(_relationshipsColorPalette, 0xA29FFF, 0x4a4a4a);
        AddColorPaletteEntry(_relationshipsColorPalette, 0xD782FF, 0x4a4a4a);
        AddColorPaletteEntry(_relationshipsColorPalette, 0xFF9BE3, 0x4a4a4a);
        AddColorPaletteEntry(_relationshipsColorPalette, 0xFDAEFF, 0x4a4a4a);
        AddColorPaletteEntry(_relationshipsColorPalette, 0xFF3BF7, 0x4a4a4a);
      }
      else
      {
        // In any other theme every entity entry shares a single text color.
        AddColorPaletteEntry(_entitiesColorPalette, 0xA14242, 0xffffff);
        AddColorPaletteEntry(_entitiesColorPalette, 0xD43535, 0xffffff);
        AddColorPaletteEntry(_entitiesColorPalette, 0xC33C1F, 0xffffff);
        AddColorPaletteEntry(_entitiesColorPalette, 0x9D3218, 0xffffff);
        AddColorPaletteEntry(_entitiesColorPalette, 0xBB5116, 0xffffff);
        AddColorPaletteEntry(_entitiesColorPalette, 0xBF4600, 0xffffff);
        AddColorPaletteEntry(_entitiesColorPalette, 0x955100, 0xffffff);
        AddColorPaletteEntry(_entitiesColorPalette, 0xB06000, 0xffffff);
        AddColorPaletteEntry(_entitiesColorPalette, 0x8A4D00, 0xffffff);
        AddColorPaletteEntry(_entitiesColorPalette, 0x825E02, 0xffffff);
        AddColorPaletteEntry(_entitiesColorPalette, 0x966C01, 0xffffff);
        AddColorPaletteEntry(_entitiesColorPalette, 0x776B00, 0xffffff);
        AddColorPaletteEntry(_entitiesColorPalette, 0x567401, 0xffffff);
        AddColorPaletteEntry(_entitiesColorPalette, 0x00880E, 0xffffff);
        AddColorPaletteEntry(_entitiesColorPalette, 0x497A50, 0xffffff);
        AddColorPaletteEntry(_entitiesColorPalette, 0x1B8229, 0xffffff);
        AddColorPaletteEntry(_entitiesColorPalette, 0x1B846B, 0xffffff);
        AddColorPaletteEntry(_entitiesColorPalette, 0x167176, 0xffffff);
        AddColorPaletteEntry(_entitiesColorPalette, 0x0B8282, 0xffffff);
        AddColorPaletteEntry(_entitiesColorPalette, 0x0068B2, 0xffffff);
        AddColorPaletteEntry(_entitiesColorPalette, 0x3774AA, 0xffffff);
        AddColorPaletteEntry(_entitiesColorPalette, 0x296090, 0xffffff);
        AddColorPaletteEntry(_entitiesColorPalette, 0x5473C3, 0xffffff);
        AddColorPaletteEntry(_entitiesColorPalette, 0x605CDF, 0xffffff);
        AddColorPaletteEntry(_entitiesColorPalette, 0x792CEF, 0xffffff);
        AddColorPaletteEntry(_entitiesColorPalette, 0x9D39CD, 0xffffff);
        AddColorPaletteEntry(_entitiesColorPalette, 0xA826A3, 0xffffff);
        AddColorPaletteEntry(_entitiesColorPalette, 0xAF0576, 0xffffff);
        AddColorPaletteEntry(_entitiesColorPalette, 0x9A0470, 0xffffff);
        AddColorPaletteEntry(_entitiesColorPalette, 0x9A0443, 0xffffff);

        // Relationships
        AddColorPaletteEntry(_relationshipsColorPalette, 0xA14242, 0xd1d1d1);
        // These relationship entries reuse the entity fills in the same order with a shared text
        // color of their own, but they sit in a separate list with its own used-slot tracking, so
        // a slot taken by an entity type stays free for relationships.
        AddColorPaletteEntry(_relationshipsColorPalette, 0xD43535, 0xd1d1d1);
        AddColorPaletteEntry(_relationshipsColorPalette, 0xC33C1F, 0xd1d1d1);
        AddColorPaletteEntry(_relationshipsColorPalette, 0x9D3218, 0xd1d1d1);
        AddColorPaletteEntry(_relationshipsColorPalette, 0xBB5116, 0xd1d1d1);
        AddColorPaletteEntry(_relationshipsColorPalette, 0xBF4600, 0xd1d1d1);
        AddColorPaletteEntry(_relationshipsColorPalette, 0x955100, 0xd1d1d1);
        AddColorPaletteEntry(_relationshipsColorPalette, 0xB06000, 0xd1d1d1);
        AddColorPaletteEntry(_relationshipsColorPalette, 0x8A4D00, 0xd1d1d1);
        AddColorPaletteEntry(_relationshipsColorPalette, 0x825E02, 0xd1d1d1);
        AddColorPaletteEntry(_relationshipsColorPalette, 0x966C01, 0xd1d1d1);
        AddColorPaletteEntry(_relationshipsColorPalette, 0x776B00, 0xd1d1d1);
        AddColorPaletteEntry(_relationshipsColorPalette, 0x567401, 0xd1d1d1);
        AddColorPaletteEntry(_relationshipsColorPalette, 0x00880E, 0xd1d1d1);
        AddColorPaletteEntry(_relationshipsColorPalette, 0x497A50, 0xd1d1d1);
        AddColorPaletteEntry(_relationshipsColorPalette, 0x1B8229, 0xd1d1d1);
        AddColorPaletteEntry(_relationshipsColorPalette, 0x1B846B, 0xd1d1d1);
        AddColorPaletteEntry(_relationshipsColorPalette, 0x167176, 0xd1d1d1);
        AddColorPaletteEntry(_relationshipsColorPalette, 0x0B8282, 0xd1d1d1);
        AddColorPaletteEntry(_relationshipsColorPalette, 0x0068B2, 0xd1d1d1);
        AddColorPaletteEntry(_relationshipsColorPalette, 0x3774AA, 0xd1d1d1);
        AddColorPaletteEntry(_relationshipsColorPalette, 0x296090, 0xd1d1d1);
        AddColorPaletteEntry(_relationshipsColorPalette, 0x5473C3, 0xd1d1d1);
        AddColorPaletteEntry(_relationshipsColorPalette, 0x605CDF, 0xd1d1d1);
        AddColorPaletteEntry(_relationshipsColorPalette, 0x792CEF, 0xd1d1d1);
        AddColorPaletteEntry(_relationshipsColorPalette, 0x9D39CD, 0xd1d1d1);
        AddColorPaletteEntry(_relationshipsColorPalette, 0xA826A3, 0xd1d1d1);
        AddColorPaletteEntry(_relationshipsColorPalette, 0xAF0576, 0xd1d1d1);
        AddColorPaletteEntry(_relationshipsColorPalette, 0x9A0470, 0xd1d1d1);
        AddColorPaletteEntry(_relationshipsColorPalette, 0x9A0443, 0xd1d1d1);
      }
    }

    /// <summary>
    /// Splits each 0xRRGGBB integer into bytes by masking and shifting; for example, 0x123456 gives
    /// R 0x12, G 0x34 and B 0x56. Bits above the lowest 24 are discarded, and Color.FromRgb makes
    /// both colors fully opaque.
    /// </summary>
    private void AddColorPaletteEntry(List<(Color, Color)> targetPalette, int itemColorCode, int textColorCode)
    {
      var itemR = (byte)((itemColorCode & 0xFF0000) >> 0x10);
      var itemG = (byte)((itemColorCode & 0xFF00) >> 0x08);
      var itemB = (byte)(itemColorCode & 0xFF);
      var textR = (byte)((textColorCode & 0xFF0000) >> 0x10);
      var textG = (byte)((textColorCode & 0xFF00) >> 0x08);
      var textB = (byte)(textColorCode & 0xFF);
      targetPalette.Add((Color.FromRgb(itemR, itemG, itemB), Color.FromRgb(textR, textG, textB)));
    }

    /// <summary>
    /// Returns the palette slot cached for the type, or draws a new slot and caches it, so a type
    /// keeps the same slot for as long as the cache holds it. Each miss takes one slot from the
    /// free pool.
    /// </summary>
    private int GetEntityColorIndex(string type)
    {
      var colorIndex = 0;
      if (_entitiesColorCache.TryGetValue(type, out var index))
        colorIndex = index;
      else
      {
        colorIndex = GetNextAvailableEntityColorIndex();
        _entitiesColorCache.Add(type, colorIndex);
      }
      return colorIndex;
    }

    /// <summary>
    /// Picks a random free slot by rejection sampling: it keeps drawing from Next(0, Count) until
    /// the value is not in the used list. Example with 30 entries: with 29 used, the loop retries
    /// until it hits the single free slot, about 30 draws on average; with 30 used, the list is
    /// emptied first and the first draw is accepted.
    /// </summary>
    private int GetNextAvailableEntityColorIndex()
    {
      // If we have run out of colors, reset the used colors list
      if (_usedEntitiesColorIndexes.Count >= _entitiesColorPalette.Count)
        _usedEntitiesColorIndexes.Clear();

      int colorIndex;
      do
      {
        colorIndex = _entityIndexRandomizer.Next(0, _entitiesColorPalette.Count);
      }
      while (_usedEntitiesColorIndexes.Contains(colorIndex));
      _usedEntitiesColorIndexes.Add(colorIndex);

      return colorIndex;
    }

    /// <summary>
    /// Relationship counterpart of GetEntityColorIndex, backed by the relationship cache and the
    /// relationship free-slot pool.
    /// </summary>
    private int GetRelationshipColorIndex(string type)
    {
      var colorIndex = 0;
      if (_relationshipsColorCache.TryGetValue(type, out var index))
        colorIndex = index;
      else
      {
        colorIndex = GetNextAvailableRelationshipColorIndex();
        _relationshipsColorCache.Add(type, colorIndex);
      }
      return colorIndex;
    }

    /// <summary>
    /// Same rejection sampling over the relationship palette, with its own randomizer and used
    /// list, so entity and relationship picks do not affect each other.
    /// </summary>
    private int GetNextAvailableRelationshipColorIndex()
    {
      // If we have run out of colors, reset the used colors list
      if (_usedRelationshipsColorIndexes.Count >= _relationshipsColorPalette.Count)
        _usedRelationshipsColorIndexes.Clear();

      int colorIndex;
      do
      {
        colorIndex = _relationshipIndexRandomizer.Next(0, _relationshipsColorPalette.Count);
      }
      while (_usedRelationshipsColorIndexes.Contains(colorIndex));
      _usedRelationshipsColorIndexes.Add(colorIndex);

      return colorIndex;
    }

    /// <summary>
    /// Attaches or detaches the same five handlers. Call it with false on the same entityType
    /// before discarding it, because each call with true adds another copy of every handler and a
    /// C# event invokes each copy.
    /// </summary>
    private void ManageEntitySubscriptions(EntityTypeInfo entityType, bool subscribe)
    {
      if (subscribe)
      {
        entityType.TypeValidationRequested += Type_ValidationRequested;
        entityType.DiagramPositionChanged += EntityType_DiagramPositionChanged;
        entityType.TypePropertyChanged += PropertyHost_TypePropertyChanged;
        entityType.TypeIndexChanged += IndexHost_TypeIndexChanged;
        entityType.TypeNameChanged += Type_TypeNameChanged;
      }
      else
      {
        entityType.TypeValidationRequested -= Type_ValidationRequested;
        entityType.DiagramPositionChanged -= EntityType_DiagramPositionChanged;
        entityType.TypePropertyChanged -= PropertyHost_TypePropertyChanged;
        entityType.TypeIndexChanged -= IndexHost_TypeIndexChanged;
        entityType.TypeNameChanged -= Type_TypeNameChanged;
      }
    }
  }
}
