/*
 * Holds the view-model state shared by simple reviewer rules in the rules pane: selection, tags,
 * the layers a rule can run against, and duplicate detection. Tags are stored as one delimited
 * string in the inherited Tags value. RuleTags mirrors that string as an observable list, and any
 * change to the list is written back into the string. Duplicate status is computed on demand
 * against the active rules pane using the subclass's CompareTo, where zero means two rules are
 * equivalent. CheckDuplicate and ExecuteDuplicateSelection only raise change notifications, so
 * bound views re-read those computed properties.
 */
using ArcGIS.Core.Data;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping;
using ArcGIS.Desktop.Mapping;
using ArcGIS.Desktop.Framework;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Internal.DataReviewer.Utilities;
using System.Security.Cryptography;
using ArcGIS.Desktop.DataReviewer.LocalResources;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.Internal.DataReviewer.Controls;
using ArcGIS.Desktop.Internal.Core;
using Version = System.Version;
using System.Linq.Expressions;
using ArcGIS.Desktop.Framework.Controls;
using System.Diagnostics.CodeAnalysis;
using ArcGIS.Desktop.Core.Events;
using FeatureClass = ArcGIS.Core.Data.FeatureClass;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules;
using ArcGIS.Desktop.Internal.DataReviewer.Properties;
using ArcGIS.Desktop.Editing.Attributes;

namespace ArcGIS.Desktop.Internal.DataReviewer.ReviewerRules
{
  /// <summary>
  /// Base class for view models of simple reviewer rules.
  /// </summary>
  [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "Pre-existing condition.")]
  internal abstract class BaseReviewerSimpleValidationRuleVM : BaseReviewerSimpleValidationRule,
    IReviewerValidationRuleVM, IComparable
  {
    /// <summary>
    /// Joins tags inside the Tags string. For tags a and b the stored text is a, separator, b,
    /// separator; splitting with empty entries removed yields just a and b.
    /// </summary>
    private const string TagSeparator = "@#$@#$";

    protected BaseReviewerSimpleValidationRuleVM() { }

    public String BatchJobPrimaryResource { get; set; }

    public abstract object CIMRule { get; }

    public abstract RevRuleType RevRuleType { get; }

    public bool IsRuleSelected
    {
      get
      {
        return _isRuleSelected;
      }
      set
      {
        _isRuleSelected = value;
        NotifyPropertyChanged("IsRuleSelected");
      }
    }

    private bool _isRuleSelected = false;

    /// <summary>
    /// The list is created lazily with its change handler attached. On every read it is merged with
    /// the tags parsed from Tags: tags in Tags but missing from the list are appended, and list
    /// items absent from Tags are left in place.
    /// </summary>
    public ObservableCollection<String> RuleTags
    {
      get
      {
        if (_ruleTags == null)
        {
          _ruleTags = new ObservableCollection<String>();
          _ruleTags.CollectionChanged += RuleTags_CollectionChanged;
        }
        if (!String.IsNullOrEmpty(Tags))
        {
          string[] tags = Tags.Split(new string[] { TagSeparator }, StringSplitOptions.RemoveEmptyEntries);
          foreach (string tag in tags)
          {
            if (!_ruleTags.Contains(tag))
            {
              // Each Add raises CollectionChanged, which rewrites Tags from the whole list. The
              // split array was taken beforehand, so this loop is not affected by that rewrite.
              _ruleTags.Add(tag);
            }
          }
        }
        return _ruleTags;
      }
      set
      {
        _ruleTags = value;
        NotifyPropertyChanged("RuleTags");
      }
    }

    private ObservableCollection<ReviewerMapMemberExtension> _mapLayers = new ObservableCollection<ReviewerMapMemberExtension>();

    public RuleSource RuleSource
    {
      get { return _eRuleSource; }
      set
      {
        _eRuleSource = value;
        NotifyPropertyChanged("RuleSource");
      }
    }

    public bool IsLayerSelected
    {
      get
      {
        // True as soon as at least one layer is checked; an empty list gives false.
        if ((MapLayers == null) || (MapLayers.Where(x => x.IsChecked).Count() == 0))
          return false;
        else
          return true;
      }
    }

    public bool ShowDuplicateSelection
    {
      get
      {
        ReviewerRulesPaneViewModel currentPane = ReviewerRulesUtilities.GetCurrentActiveRulesPane();

        if (currentPane == null)
          return false;

        // True only when the pane's selected item is a rule view model that is currently selected,
        // is a different rule by RuleID, and compares equal to this one.
        if ((currentPane != null) && (currentPane.SelectedRuleItem != null) && currentPane.SelectedRuleItem is IReviewerValidationRuleVM && (currentPane.SelectedRuleItem as IReviewerValidationRuleVM).IsRuleSelected
          && this.RuleID != currentPane.SelectedRuleItem.RuleID && this.CompareTo(currentPane.SelectedRuleItem) == 0)
          return true;

        return false;
      }
    }

    public ObservableCollection<ReviewerMapMemberExtension> MapLayers
    {
      get { return _mapLayers; }
    }

    public bool IsDuplicate
    {
      get
      {
        bool isDuplicate = false;

        ReviewerRulesPaneViewModel pane = ReviewerRulesUtilities.GetCurrentActiveRulesPane();

        if ((pane != null) && (pane.ReviewerRules != null) && (pane.ReviewerRules.Count() > 0))
        {
          // A rule that is not itself in the pane's list is never reported as a duplicate, even
          // when an equivalent rule is there.
          if (pane.ReviewerRules.Where(x => x.RuleID == this.RuleID).Count() < 1)
            return false;

          foreach (var currentRule in pane.ReviewerRules)
          {
            //If it's NOT the same rule check for duplication
            if (this.RuleID != currentRule.RuleID && this.CompareTo(currentRule) == 0)
              return true;
          }
        }

        return isDuplicate;
      }
    }

    private ReviewerRuleResourceFilter _ruleResourceFilter = new AllTrueRuleFilter();

    private RuleSource _eRuleSource;
    private ObservableCollection<String> _ruleTags;

    /// <summary>
    /// Gets the map members usable as this rule's primary resource and copies them into the
    /// existing MapLayers collection. Clearing and refilling it, rather than replacing it, keeps
    /// bindings to MapLayers attached.
    /// </summary>
    public async Task InitSupportedLayer(Map parentMap)
    {
      var mapMemberExt = await ReviewerRulesUtilities.GetMapMembers(parentMap, this, reviewerLayerResourceType.primary);
      ObservableCollection<ReviewerMapMemberExtension> result = mapMemberExt;
      MapLayers.Clear();
      foreach (var item in result)
        MapLayers.Add(item);
    }

    public abstract string InfoText { get; }

    public abstract bool IsRuleValid { get; }

    public abstract ReviewerRuleResourceFilter RuleResourceFilter { get; }

    public void CheckDuplicate()
    {
      NotifyPropertyChanged("IsDuplicate");
    }

    public void ExecuteDuplicateSelection()
    {
      NotifyPropertyChanged("ShowDuplicateSelection");
    }

    /// <summary>
    /// Writes the whole list back into Tags after any change. Each tag is followed by the
    /// separator, so a non-empty result always ends with one, because Trim strips only whitespace.
    /// An empty list gives an empty Tags.
    /// </summary>
    private void RuleTags_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      _ruleTags = sender as ObservableCollection<String>;
      if (_ruleTags != null)
      {
        StringBuilder builder = new StringBuilder();
        foreach (string tag in _ruleTags)
        {
          builder.Append(tag + TagSeparator);
        }

        Tags = builder.ToString().Trim();
      }
    }

    /// <summary>
    /// Compares this instance to the specified item.
    /// </summary>
    /// <param name="other">The other.</param>
    /// <returns></returns>
    [SuppressMessage("Microsoft.Design", "CA1062:Validate arguments of public methods", MessageId = "IComparable.CompareTo(System.Object)", Justification = "Pre-existing condition.")]
    public abstract int CompareTo(object other);
  }
}
