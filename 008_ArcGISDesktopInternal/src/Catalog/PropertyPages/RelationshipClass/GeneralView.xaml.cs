/*
 * Shows and edits the general properties of one selected relationship class as a property page.
 * InitializeAsync reads the class's display properties into a native property set and a
 * PropertiesViewModel, records whether the class type is simple and what its split policy is, and
 * then subscribes to changes on each display property. Edits pass through
 * Relationship_PropertyChanged into the property set and raise IsModified, and SelectedSplitPolicy
 * writes its choice back into the matching display entry. CommitAsync removes unedited keys,
 * writes the remaining ones to the item info, and applies a changed split policy separately
 * through a geoprocessing tool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Shapes;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Catalog.Properties;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Core.Geoprocessing;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using System.Diagnostics;
using ESRI.ArcGIS.ItemIndex;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.RelationshipClass
{
  /// <summary>
  /// Interaction logic for GeneralView.xaml
  /// </summary>
  public partial class GeneralView : UserControl
  {
    public GeneralView()
    {
      InitializeComponent();
    }
  }

  /// <summary>
  /// Holds the loaded property set and the display list side by side. Both are filled from the same
  /// set during initialization, and commit uses HasEdits in the display list to decide which set
  /// keys to keep.
  /// </summary>
  internal class GeneralViewModel : ProjectItemPropertyPage
  {
    #region Private members
    private Item _projectItem;
    private PropertiesViewModel _relationshipProperties = new PropertiesViewModel();
    private string _selectedSplitPolicy;
    /// <summary>
    /// Set during initialization from the Type entry. On commit it decides which default split
    /// policy keyword the tool receives.
    /// </summary>
    private bool _isSimpleRelationshipClass;
    private bool _canViewMinimumClientVersionDetails = true;
    
    private readonly RelayCommand _showMinimumClientVersionDetailsCmd;
    #endregion

    #region Constructor
    public GeneralViewModel()
      :base()
    {
      //
      // Initialize commands
      //
      _showMinimumClientVersionDetailsCmd = new RelayCommand(() => OpenMinimumClientVersionDetailsWindow(), CanViewMinimumClientVersionDetails);
    }

    /// <summary>
    /// Disconnects the command when the object is finalized, which happens on the finalizer thread
    /// rather than when the page closes.
    /// </summary>
    ~GeneralViewModel()
    {
      _showMinimumClientVersionDetailsCmd.Disconnect();
    }
    #endregion

    #region Watch for changes
    /// <summary>
    /// Adds or removes the same handler on every display property, so each call with true adds
    /// another subscription. A null list is skipped.
    /// </summary>
    private void WatchDisplayPropertyChanges(bool watch)
    {
      if (RelationshipProperties.DisplayProperties == null)
        return;

      foreach (var property in RelationshipProperties.DisplayProperties)
      {
        if (watch)
          property.PropertyChanged += Relationship_PropertyChanged;
        else
          property.PropertyChanged -= Relationship_PropertyChanged;
      }
    }

    internal void Relationship_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      // The direct cast throws InvalidCastException for a sender of another type. A null sender
      // casts to null and returns here.
      var property = (NameValuePairViewModel)sender;
      if (property == null)
        return;

      // The set is updated before any check, so even blank values reach it. The checks below only
      // decide whether the page is flagged as modified.
      RelationshipPropertySet.SetValue(property.PropertyName, property.PropertyValue);

      //Only allow changes if the property has a value
      if (property.PropertyValue.Trim().Length == 0)
        return;

      //If already set to true, then no need to run through validation from here on, 
      //just return and allow change
      if (IsModified)
        return;

      // IsModified is only ever set here, never cleared. It needs a non-blank value on an entry
      // that reports edits.
      if (!property.HasEdits)
        return;
      IsModified = true;
    }
    #endregion

    #region Public Properties
    public PropertiesViewModel RelationshipProperties
    {
      get
      {
        return _relationshipProperties;
      }
      set
      {
        SetProperty(ref _relationshipProperties, value, () => RelationshipProperties);
      }
    }

    public bool CanViewMinimumClientVersionDetails
    {
      get
      {
        return _canViewMinimumClientVersionDetails;
      }
      set
      {
        SetProperty(ref _canViewMinimumClientVersionDetails, value, () => CanViewMinimumClientVersionDetails);
      }
      }

    public INativePropertySet RelationshipPropertySet
    {
      get;
      set;
    }

    /// <summary>
    /// Builds a new two-item list on each read: the duplicate option first, then the default
    /// option. Commit maps each one to a tool keyword.
    /// </summary>
    public List<string> SplitPolicyOptions
    {
      get
      {
        return new List<string> { Resources.DuplicateRelatedObjectsUI, Resources.UseDefault };
      }
    }

    public string SelectedSplitPolicy
    {
      get
      {
        return _selectedSplitPolicy;
      }
      set
      {
        SetProperty(ref _selectedSplitPolicy, value, () => SelectedSplitPolicy);

        // Adjust the PropertiesViewModel.DisplayProperties entry for the Split Policy to reflect the change.
        // When CommitAsync() is called it won't run the tool if the value is the same as what it currently is on disk.
        foreach (var property in RelationshipProperties.DisplayProperties)
        {
          if (property.PropertyName == Resources.SplitPolicy)
          {
            property.PropertyValue = _selectedSplitPolicy;
          }
        }
      }
    }
    #endregion

    #region base overrides

    /// <summary>
    /// Every early return inside the try block also skips the handler subscription and IsEnabled
    /// below. Only success and the caught-exception path reach those two steps.
    /// </summary>
    protected async override Task InitializeAsync()
    {
      try
      {
        await base.InitializeAsync();

        if (!CanShowProperties)
          return;

        if (DataConnection == null)
        {
          PushErrorMessage(Resources.Error_CannotConnectToDatabase, true, false);
          return;
        }

        if (this.ProjectItemManager == null || !IsSingleProjectItem)
        {
          Trace.WriteLine("--------> GeneralViewModel : Initialize failed, select one item only");
          return;
        }

        if (this.ProjectItemManager.ProjectItems == null || !IsProjectItemSelected)
        {
          Trace.WriteLine("--------> GeneralViewModel : Initialize failed, nothing is selected");
          return;
        }


        // Only the first project item is used, after the single-item check above.
        _projectItem = this.ProjectItemManager.ProjectItems[0];
        if (_projectItem == null)
        {
          Trace.WriteLine("--------> GeneralViewModel : Initialize failed, selected item is null");

          return;
        }

        INativePropertySet nvpSet;
        try
        {
          nvpSet = await ItemInfoHelper.GetRelationshipDisplayPropertiesFromItemInfoAsync(ProjectItem.ItemInfoValue);
        }
        catch (Exception ex)
        {
          // This path rethrows so the outer handler hides the view and pushes an error message.
          Trace.WriteLine("--------> GeneralViewModel : Initialize failed, exception while retrieving relationship properties: \n" + ex);
          throw;
        }

        // A null set means this page cannot describe the item, so the view is hidden.
        if (nvpSet == null)
        {
          ShowView = false;

          PushErrorMessage(Resources.Error_UnsupportedDataType, true, false);

          return;
        }

        RelationshipPropertySet = nvpSet;

        RelationshipProperties.LoadDisplayProperties(nvpSet);

        foreach (var property in RelationshipProperties.DisplayProperties)
        {
          // Type and SplitPolicy are matched by the localized display names from Resources, not by
          // fixed keys.
          if (property.PropertyName == Resources.Type)
          {
            _isSimpleRelationshipClass = property.PropertyValue == Resources.Simple;
          }
          else if (property.PropertyName == Resources.SplitPolicy)
          {
            // Handlers are not attached yet, so writing the loaded value back through the setter
            // does not raise IsModified.
            SelectedSplitPolicy = property.PropertyValue;
          }
        }

        ShowView = true;
      }
      catch (Exception ex)
      {
        ShowView = false;

        PushErrorMessage(Resources.Exception_RetrievingProperties, true, false);
        Trace.WriteLine("--------> GeneralViewModel : Initialize failed, exception while retrieving relationship properties: \n");
        Trace.WriteLine("--- GeneralViewModel : begin ---");
        Trace.WriteLine(ex.Message);
        Trace.WriteLine("--- GeneralViewModel : end ---");
      }

      WatchDisplayPropertyChanges(true);

      IsEnabled = true;
    }

    protected override Task CommitAsync()
    {
      return CommitAsyncInternal();
    }

    /// <summary>
    /// Changes RelationshipPropertySet in place. After the loop it holds only the edited keys other
    /// than the split policy.
    /// </summary>
    internal async Task CommitAsyncInternal()
    {
      bool hasModifiedSplitPolicy = false;

      // Remove non-modified values.
      // Determine if SplitPolicy modified.
      foreach (var property in RelationshipProperties.DisplayProperties)
      {
        if (!property.HasEdits)
        {
          RelationshipPropertySet.RemoveKey(property.PropertyName);
        }
        else if (property.PropertyName == Resources.SplitPolicy)
        {
          hasModifiedSplitPolicy = true;
          // The split policy is removed from the set even when edited, because the tool below
          // applies it instead of the item info update.
          RelationshipPropertySet.RemoveKey(property.PropertyName);
        }
      }

      // If the user changed only the split policy and every set key has a display entry, the set
      // is now empty and the item info update is skipped.
      if (RelationshipPropertySet.Count() > 0)
      {
        try
        {
          // Apply CIM changes
          await ItemInfoHelper.UpdateItemInfoPropertiesAsync(ProjectItem.ItemInfoValue, RelationshipPropertySet);
        }
        catch (Exception ex)
        {
          // A failed item info update ends the commit here, so neither the split policy tool nor
          // base.CommitAsync runs.
          DialogManager.ShowMessageBox(ex.Message, LocalResources.PropertyPagesRes.ApplyingChanges, MessageBoxButton.OK, MessageBoxImage.Error);
          return;
        }
      }

      // Apply Geoprocessing tool changes
      if (hasModifiedSplitPolicy)
      {
        // The tool receives the item path followed by one policy keyword. If SelectedSplitPolicy
        // matches neither option, nothing is added after the path.
        List<string> args = new List<string>() { ProjectItem.Path };

        if (SelectedSplitPolicy == Resources.DuplicateRelatedObjectsUI)
        {
          args.Add(Resources.DuplicateRelatedObjects);
        }
        else if (SelectedSplitPolicy == Resources.UseDefault)
        {
          // The default keyword depends on the type read at initialization: simple classes get
          // DefaultSimple and all others get DefaultComposite.
          if (_isSimpleRelationshipClass)
          {
            args.Add(Resources.DefaultSimple);
          }
          else
          {
            args.Add(Resources.DefaultComposite);
          }
        }

        // The using block disposes the dialog once the tool finishes or throws.
        using (var progDlg = new ProgressDialog(Resources.SettingSplitPolicy, false))
        {
          progDlg.Show();
          IGPResult res = await Geoprocessing.ExecuteToolAsync("management.SetRelationshipClassSplitPolicy", args.ToArray(), null, null, null, GPExecuteToolFlags.AddOutputsToMap | GPExecuteToolFlags.GPThread);
          // A tool failure is only reported, and the commit still continues to base.CommitAsync.
          if (res.IsFailed || res.ErrorCode > 0)
          {
            Geoprocessing.ShowMessageBox(res.ErrorMessages, Resources.SetSplitPolicy, GPMessageBoxStyle.Error);
          }
        }
      }
      await base.CommitAsync();
    }

    /// <summary>
    /// Display the custom version properties
    /// </summary>
    public System.Windows.Input.ICommand ShowMinimumClientVersionDetailsCommand
    {
      get
      {
        return _showMinimumClientVersionDetailsCmd;
      }
    }

    /// <summary>
    /// Open the minimum client version details properties window.
    /// </summary>
    internal void OpenMinimumClientVersionDetailsWindow()
    {
      // The view model is created even when the flag is false, but the dialog opens only when the
      // flag is true.
      var vm = new MinimumClientVersionDetailsViewModel();
      if (CanViewMinimumClientVersionDetails)
      {
        DialogManager.ShowDialog(vm, this);
      }
    }

    #endregion
  }
}
