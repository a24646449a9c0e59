/*
 * Style gallery that hides items failing a CIM type filter or a license check before they are
 * shown. SortItems keeps only the items that IsValid accepts, then sorts them if a comparer was
 * given. IsValid parses each item's XML and checks only its first element: it rejects a name other
 * than the filter type, accepts names not registered through AddLicensedStyle, and for registered
 * names checks the license once and caches the result.
 */
using ArcGIS.Core.CIM;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts.Utilities;
using ArcGIS.Desktop.Layouts;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using static ArcGIS.Desktop.Internal.Layouts.Utilities.LicenseUtil;

namespace ArcGIS.Desktop.Internal.Layouts.Ribbon
{
  internal abstract class LicensedLayoutStyleGallery : LayoutStyleGalleryBase
  {
    /// <summary>
    /// Null when the first constructor is used, in which case SortItems keeps the incoming order.
    /// </summary>
    private IComparer<Mapping.StyleItemInternal> _sortComparer;
    private string _filterCIMType;
    /// <summary>
    /// Keys match case-insensitively, so registering "X" also covers "x".
    /// </summary>
    protected Dictionary<string, LicenseCode[]> _licensedElements = new Dictionary<string, LicenseCode[]>(StringComparer.OrdinalIgnoreCase);
    /// <summary>
    /// Uses the default case-sensitive comparer, so "X" and "x" are checked and cached separately;
    /// entries are only ever added here.
    /// </summary>
    private Dictionary<string, bool> _licensesChecked = new Dictionary<string, bool>();

    public LicensedLayoutStyleGallery(StyleItemType type, bool setDefault, string searchFilter = "", bool isInLine = false, bool isNew = false, string filterCIMType = "")
      : base(type, setDefault, searchFilter, isInLine, isNew)
    {
      _filterCIMType = filterCIMType;
    }
    public LicensedLayoutStyleGallery(StyleItemType type, bool setDefault, IComparer<Mapping.StyleItemInternal> comparer, string searchFilter = "", bool isInLine = false, bool isNew = false, string filterCIMType = "")
      : base(type, setDefault, searchFilter, isInLine, isNew)
    {
      _sortComparer = comparer;
      _filterCIMType = filterCIMType;
    }

    /// <summary>
    /// Filters and sorts into a new list, then refills the caller's list instead of replacing the
    /// reference.
    /// </summary>
    public override void SortItems(ref List<Mapping.StyleItemInternal> items)
    {
      var list = new List<Mapping.StyleItemInternal>();
      foreach (var item in items)
      {
        if (IsValid(item))
          list.Add(item);
      }

      if (_sortComparer != null)
        list.Sort(_sortComparer);

      items.Clear();
      items.AddRange(list);
    }

    /// <summary>
    /// Adds a new entry or overwrites the codes of an existing one. A result already cached for
    /// that name is kept.
    /// </summary>
    protected void AddLicensedStyle(string cimElementName, params LicenseCode[] extensionCodes)
    {
      if (!_licensedElements.ContainsKey(cimElementName))
      {
        _licensedElements.Add(cimElementName, extensionCodes);
        return;
      }
      _licensedElements[cimElementName] = extensionCodes;
    }

    private bool IsValid(Mapping.StyleItemInternal item)
    {
      if (item == null)
        return false;
      if (string.IsNullOrEmpty(item.ItemXml))
        return false;
      bool doFilterCIMType = !string.IsNullOrEmpty(_filterCIMType);
      try
      {
        using (XmlReader xmlReader = XmlReader.Create(new StringReader(item.ItemXml)))
        {
          // Every branch for an element node returns, so only the first element (the root)
          // decides. For example, a registered, unlicensed root is rejected however licensed its
          // child elements are.
          while (xmlReader.Read())
          {
            if (xmlReader.NodeType == XmlNodeType.Element)
            {
              string elementName = xmlReader.Name;
              if (doFilterCIMType && !elementName.Equals(_filterCIMType, StringComparison.OrdinalIgnoreCase))
                return false; // don't want this CIM Type
              //Is this a licensed element?
              if (!_licensedElements.ContainsKey(elementName))
                return true; //not licensed controlled
              //Check the license once per element and cache the result
              if (!_licensesChecked.ContainsKey(elementName))
              {
                bool isLicensed = LicenseUtil.IsLicensed(_licensedElements[elementName]);
                _licensesChecked.Add(elementName, isLicensed);
                return isLicensed;
              }
              return _licensesChecked[elementName];
            }
          }
        }
      }
      catch (Exception)
      {
        // Malformed XML, or an exception thrown by the license check, hides the item.
        return false;
      }
      // Reached only when the XML parses but holds no element node; such an item is kept.
      return true;
    }
  }
}
