/*
 * Represents one entry in the search history: a copy of a query or search definition, its history
 * type, and a caption shown in lists. The caption is taken from the openCypher text or from the
 * search string, with line delimiters removed, and stays empty for any other kind of definition.
 * Setters raise PropertyChanged so bound views refresh, and Equals compares caption, type and
 * serialized definition.
 */
using ArcGIS.Core.CIM;
using System.Windows;
using quaraRel;
using System.ComponentModel;
using System;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Search;
using ArcGIS.Core.Internal.CIM;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph.Search;

public class SearchHistoryItem : INotifyPropertyChanged, IEquatable<SearchHistoryItem>
{
    #region Member Variables
    private SearchHistoryType _searchHistoryType;
    private CIMObject _searchOrQueryDef;
    private string _caption = string.Empty;
    #endregion  // Member Variables

    #region Constructors
    public SearchHistoryItem(CIMObject searchOrQueryDef, SearchHistoryType searchHistoryType)
    {
      // Cloning keeps later edits to the caller's definition out of the history entry.
      _searchOrQueryDef = CIMObject.Clone(searchOrQueryDef);

      if (_searchOrQueryDef is CIMKnowledgeGraphQueryDefinition query)
      {
        _caption = Utilities.RemoveLineDelimiters(query.OpenCypherQuery);
      }
      else if (_searchOrQueryDef is CIMKnowledgeGraphSearchDefinition search)
      {
        _caption = Utilities.RemoveLineDelimiters(search.SearchString);
      }

      _searchHistoryType = searchHistoryType;
    }
    #endregion // Constructors

    #region Public Properties
    public string Caption
    {
      get => _caption;
      set
      {
        _caption = value;
        NotifyPropertyChanged("Caption");
      }
    }

    public CIMObject SearchOrQueryDef
    {
      get => _searchOrQueryDef;
      set
      {
        // The setter stores the given object without cloning it and leaves Caption unchanged.
        _searchOrQueryDef = value;
        NotifyPropertyChanged("SearchOrQueryDef");
      }
    }

    public SearchHistoryType SearchHistoryType
    {
      get => _searchHistoryType;
      set
      {
        _searchHistoryType = value;
        NotifyPropertyChanged("SearchHistoryType");
      }
    }
    #endregion // Public Properties

    #region Utilities
    public bool Equals(SearchHistoryItem other)
    {
      // Definitions are compared through their XML, so two separately built but identical
      // definitions count as equal.
      return other != null &&
          _caption == other.Caption &&
          _searchHistoryType == other.SearchHistoryType &&
          _searchOrQueryDef.ToXml() == other._searchOrQueryDef.ToXml();

    }
    #endregion  // Utilities

    #region INotifyPropertyChanged Members
    /// <summary>
    /// Event raised when a property on this Item is changed.
    /// </summary>
    public event PropertyChangedEventHandler PropertyChanged;

    /// <summary>
    /// Raises the PropertyChanged event.
    /// </summary>
    /// <param name="propertyName">The name of the property that changed.</param>
    private void NotifyPropertyChanged(string propertyName)
    {
      // With no subscribers, nothing is raised.
      if (PropertyChanged == null)
        return;

      PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }
    #endregion // INotifyPropertyChanged Members
  }
