/*
 * Shows and edits the text property of one selected document entity in a knowledge graph details
 * pane. When the selection changes, InternalRefresh accepts only a single entity of the data
 * model's document type and queries its text, URL and file extension. OnQueryCallback receives
 * that row, and OnQueryDone ends the loading state. Text longer than
 * KnowledgeGraphConstants.MaxTextLimit is shown truncated, and edits made while it is truncated
 * are saved with the hidden tail appended. DoApplyEdits writes the text through the editing
 * service, and DoExtractTextCommand first replaces the text with text read from the document's URL
 * and then applies it.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.KnowledgeGraph.Properties;
using ArcGIS.Core.Threading.Tasks;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using Brush = System.Windows.Media.Brush;
using Brushes = System.Windows.Media.Brushes;
using MessageBox = ArcGIS.Desktop.Framework.Dialogs.MessageBox;
using System.Diagnostics;
using ArcGIS.Desktop.Core;
using System.Collections.Generic;
using System.Threading;
using System.Runtime.CompilerServices;
using ArcGIS.Core.Data;
using ArcGIS.Core.CIM;
using ArcGIS.Core.Internal.CIM;
using esriDataSourcesGDB;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
	public class TextDetailsPage : DetailsViewPageBase
	{
		/// <summary>
		/// Document entity whose text is loaded; InternalRefresh sets it, and OnQueryCallback fills
		/// in its URL and file extension.
		/// </summary>
		private QueryResultValue_EntityDocument _document;
		private bool _multiItemSelected;
		private bool _isTextWrapChecked = false;
		private bool _partialTextShown;
		private bool _isDirty = false;
		/// <summary>
		/// Baseline for cancelling: the truncated or full text last set by InitTextProperty, which
		/// DoCancelEdits restores.
		/// </summary>
		string _originaltext = string.Empty;
		private string _documentText = string.Empty;
		private ICommand _loadAllTextCommand;
		/// <summary>
		/// Full, untruncated text from the last query, extraction or apply; it supplies the hidden
		/// tail when saving and the text for Load All.
		/// </summary>
		private string _originalFullText;
		public ICommand _extractTextCommand;
		/// <summary>
		/// Progress source for a running extraction; it is null when none is running, and
		/// CancelAllQueries nulls it to abort one.
		/// </summary>
		private BackgroundProgressorSource _bps;
		private ICommand _applyEditsCommand;

		public TextDetailsPage(KnowledgeGraphViewDetailsControlVM parent, CIMWorkspaceConnection dataConnection) : base(parent, dataConnection)
		{
			InitTextProperty(string.Empty);
			ResetIsDirty();
		}

		# region DetailsViewPageBase Methods
		/// <summary>
		/// Guards against disposing twice; the progressor is released only on the explicit dispose
		/// path, after the base class has cleaned up.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				base.Dispose(disposing);
				if (disposing)
				{
					if (_bps != null)
						_bps.Dispose();
				}
				_disposed = true;
			}
		}

		internal override async void KnowledgeGraphModule_DataModelUpdateEvent(object sender, CIMWorkspaceConnection e)
		{
			// Updates for other knowledge graph connections are ignored.
			if (e.WorkspaceConnectionString != _parent.KnowledgeGraphViewVM.DataConnection.WorkspaceConnectionString)
				return;

			// Skipped while this page is applying its own edits, so its own save does not cause a
			// prompt and reload.
			if (!_isApplyInProgress)
			{
				await PendingEditsPrompt(true);
			}
		}

		internal override async Task<bool> PendingEditsPrompt_Handler(bool forcedRefresh = false)
		{
			// Asks about pending edits through the parent and then reloads the text whatever the
			// answer. RetrieveText does nothing while the page is hidden, so a hidden page is
			// flagged to refresh once it is shown.
			bool result = await _parent.DetailsPagePrompt(this, Resources.PendingChanges_Text, Resources.Text, false);
			RetrieveText();

			if (!_parent.KnowledgeGraphViewVM.IsVisible || !IsVisible)
			{
				_refreshOnVisible = true;
			}

			return result;
		}

		internal override void KnowledgeGraphViewVM_IsVisibleChanged(object sender, IsVisibleChangedArgs e)
		{
			// Reacts only when this view instance becomes visible, and refreshes if the page has
			// never loaded or a refresh was deferred.
			if (e.InstanceID != _parent.KnowledgeGraphViewVM.InstanceID)
				return;

			if (!e.IsVisible)
				return;

			//If the view is not visible during a SelectionChanged then we 
			//need to refresh the view when it does become visible.
			if (!Loaded || _refreshOnVisible)
			{
				// The flag is cleared only when the page itself is visible, because otherwise
				// RetrieveText returns without loading and the refresh has to run again later.
				if (IsVisible)
					_refreshOnVisible = false;
				InternalRefresh();
			}
		}

		internal override void VisibilityChanged()
		{
			if (IsVisible)
			{
				// Same deferred-refresh rule as the view handler, applied when the page itself
				// becomes visible.
				if (!Loaded || _refreshOnVisible)
				{
					_refreshOnVisible = false;
					InternalRefresh();
				}
			}
		}

		protected override void MaxSelectionLimitHitEventHandler(object sender,
			SelectionChangedInViewEventArgs selectedItemsInView)
		{
			// Past the limit, the page shows the multiple-selection state without loading text,
			// but keeps the selection so a later refresh can use it.
			CurrentSelectionIndex = (null, null);
			CurrentFocusIndex = (null, null);
			_selectedItemsInView = selectedItemsInView;


			IsTextWrapChecked = false;
			MultiItemSelected = true;
		}

		protected override void SelectedItemsInViewChangedEventHandler(object sender,
			SelectionChangedInViewEventArgs selectedItemsInView)
		{
			//No need to update on provenance Selection.
			if (selectedItemsInView.IsProvenanceSourceTypeSelected)
				return;

			// Clearing Loaded marks the page stale, so the visibility handlers refresh it if the
			// load below is skipped while the page is hidden.
			CurrentSelectionIndex = (null, null);
			CurrentFocusIndex = (null, null);
			_selectedItemsInView = selectedItemsInView;

			IsTextWrapChecked = false;
			Loaded = false;
			InternalRefresh();
		}



		public bool MultiItemSelected
    {
      get { return _multiItemSelected; }
      set { SetProperty(ref _multiItemSelected, value, () =>MultiItemSelected); }
    }

    public bool IsTextWrapChecked
    {
      get { return _isTextWrapChecked; }
      set { SetProperty(ref _isTextWrapChecked, value, () => IsTextWrapChecked); }
    }
    

    internal override void CancelAllQueries()
    {
      if (_bps != null)
      {
        // The token is cancelled before the source is disposed and nulled; after its download,
        // DoExtractTextCommand sees the null or cancelled source and stops without saving.
        _bps.CancellationTokenSource.Cancel();
        _bps.Dispose();
        _bps = null;
      }

      base.CancelAllQueries();
    }
    #endregion

		public bool PartialTextShown
    {
      get { return _partialTextShown; }
      set { SetProperty(ref _partialTextShown, value, () => PartialTextShown); }
    }

    public string DocumentText
    {
      get { return _documentText; }
      set
      {
        // Once any assignment changes the text, the dirty flag stays set until ResetIsDirty runs,
        // so typing back the original text still counts as an edit.
        _isDirty |= SetProperty(ref _documentText, value, () => DocumentText);
      }
    }

    public override bool HasDataEdits
    {
      get
      {
        //When partialtext is shown do not ALLOW to save edits
        if (PartialTextShown)
          return false;

        return _isDirty;
      }
      // Assignments are ignored; the value always comes from the dirty flag and PartialTextShown.
      set { }
    }

    public override bool IsEditing
    {
      get
      {
        return HasEdits;
      }
    }

    public ICommand LoadAllTextCommand
    {
      get
      {
        if (_loadAllTextCommand == null)
        {
          // Created once on first access; the command is enabled only while truncated text is
          // shown.
          _loadAllTextCommand = new RelayCommand(async () =>
          {
            await DoLoadAllTextCommand();
          }, CanDoLoadAllTextCommand);
        }
        return _loadAllTextCommand;
      }
    }

    internal bool CanDoLoadAllTextCommand()
    {
        return PartialTextShown;
    }

    internal async Task DoLoadAllTextCommand()
    {
        // The dialog message is formatted with the full text's length in characters.
        using (ProgressDialog progDlg = new ProgressDialog(string.Format(Resources.LoadingAllText, _originalFullText.Length), false))
        {
            if (!FrameworkApplication.TestMode)
            progDlg.Show();

            await Task.Delay(300);

            await QueuedTask.Run(() =>
            {
                // The full text is expanded without going through the DocumentText setter, so it
                // is not marked dirty and no property change is raised. The view receives the full
                // text through DocumentTextChanged and pastes it in directly.
                InitTextProperty(_originalFullText, true);
                _documentText = _originalFullText;
                DocumentTextChanged.Invoke(this, _originalFullText);
                ResetIsDirty();
            });
        }
    }

    public ICommand ExtractTextCommand
    {
      get
      {
        if (_extractTextCommand == null)
        {
          _extractTextCommand = new RelayCommand(async () =>
          {
            await DoExtractTextCommand();
          }, CanDoExtractTextCommand);
        }
        return _extractTextCommand;
      }
    }

    internal bool CanDoExtractTextCommand()
    {
      // Extraction requires edit rights, a loaded document with a non-empty URL, and a file
      // extension that DocumentHelper can extract text from.
      return UserCanEdit && _document != null && !string.IsNullOrEmpty(_document.Url) && Utilities.DocumentHelper.CanExtractText(_document.FileExtension);
    }

    internal async Task DoExtractTextCommand()
    {
      // In test mode the prompt is skipped and treated as Yes.
      string mbq = FrameworkApplication.TestMode ? MessageBoxResult.Yes.ToString() :
                  MessageBox.Show(Resources.ExtractingTextPrompt, Resources.ExtractText, MessageBoxButton.YesNo).ToString();

      if (mbq == "No")
        return;

      if (!Utilities.DocumentHelper.ValidateURL(_document.Url))
      {
        Parent.PaneMessageControlMgr.ShowPaneMessage(Resources.InvalidUrl,
                                                     MessageType.Warning,
                                                     true,
                                                     false, "");
        return;
      }

      Parent.PaneMessageControlMgr.ClearPaneMessage();

      IsLoading = true;
      // Any earlier progressor is released before a new one is created for this download.
      DisposeBackgroundProgressorSource(_bps);
      _bps = new BackgroundProgressorSource();
      var (fileName, filePath, text, exception) = await Utilities.DocumentHelper.GetFileNameFilePathTextAsync(_document.Url, _bps);

      // A null or cancelled source means CancelAllQueries ran during the download, so the result
      // is dropped.
      if (_bps == null || _bps.CancellationTokenSource?.IsCancellationRequested == true)
      {
        return;
      }

      // A result that is not a string, or is empty, becomes an empty string, and that empty text
      // is then saved.
      _originalFullText = text is string s && !string.IsNullOrEmpty(s) ? s : string.Empty;
      InitTextProperty(_originalFullText);

      
      // The extracted text is saved right away rather than left as a pending edit.
      await DoApplyEdits();

      if (_bps != null)
      {
        _bps.Dispose();
        _bps = null;
      }
      IsLoading = false;
      Loaded = true;
    }

    internal override Task Refresh(bool silent = false)
    {
      if (!silent)
      {
        // Only a non-silent refresh with unsaved edits asks first; answering No keeps the edits
        // and skips the reload.
        if (HasEdits || IsEditing)
        {
          if (MessageBox.Show(Resources.UnsavedChangesPrompt, Resources.Refresh, MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.No)
          {
            return Task.CompletedTask;
          }
        }
      }

      InternalRefresh();


      return Task.CompletedTask;
    }

    private void InternalRefresh()
    {
      // State is cleared first, so any selection rejected below leaves an empty page with no
      // edits.
      InitTextProperty(string.Empty);
      ResetIsDirty();
      _originalFullText = string.Empty;

      IsLoading = false;
      //There must be only 1 selected to view the Content.
      //If multple selected just show message and return.
      if (_selectedItemsInView == null ||
          !Parent.IsDocumentSupported ||
          _selectedItemsInView.EntitiesSelected == null ||
          _selectedItemsInView.EntitiesSelected.Keys.Count != 1 ||
          string.IsNullOrEmpty(Parent.DataModelDocumentTypeName) ||
          !_selectedItemsInView.EntitiesSelected.ContainsKey(Parent.DataModelDocumentTypeName))
        return;

      // If there is exactly one document-type key but several entities under it, the page shows
      // the multiple-selection message instead of text.
      if (_selectedItemsInView.EntitiesSelected[Parent.DataModelDocumentTypeName].Count != 1)
      {
        MultiItemSelected = true;
        return;
      }
      else
      {
        MultiItemSelected = false;
      }

      var qv = _selectedItemsInView.EntitiesSelected[Parent.DataModelDocumentTypeName][0];

      // Only document entities are loaded; any other value leaves _document unchanged and issues
      // no query.
      if (qv is QueryResultValue_EntityDocument doc)
      {
        _document = doc;

        RetrieveText();
      }

    }

    private void RetrieveText()
    {
      // Hidden pages skip the query; the visibility handlers reload them later.
      if (!Parent.KnowledgeGraphViewVM.IsVisible || !IsVisible)
        return;
      // Cancels outstanding queries so that late rows from an earlier selection are rejected by
      // IsQueryCancelled.
      _queryHelper.CancelAllQueries();

      if (_selectedItemsInView == null)
        return;

      _queryHelper.SetQueryBatchProcessingPending(true);

      IsLoading = true;

      bool docSelected = false;
      if (_selectedItemsInView != null &&
          _selectedItemsInView.EntitiesSelected != null &&
          _selectedItemsInView.EntitiesSelected.Keys.Count == 1 &&
          !string.IsNullOrEmpty(Parent.DataModelDocumentTypeName) &&
          _selectedItemsInView.EntitiesSelected.ContainsKey(Parent.DataModelDocumentTypeName) &&
          _selectedItemsInView.EntitiesSelected[Parent.DataModelDocumentTypeName].Count > 0)
      {
        docSelected = true;
        _queryHelper.GetDocumentProperty(_selectedItemsInView.EntitiesSelected,
                                         DocumentPropertyQueryTypes.Text_Url_FileExtension);
      }
      _queryHelper.SetQueryBatchProcessingPending(false);

      // When no query was issued, no OnQueryDone will arrive, so loading ends here.
      if (!docSelected)
        IsLoading = false;
    }

    public ICommand ApplyEditsCommand
    {
      get
      {
        if (_applyEditsCommand == null)
        {
          _applyEditsCommand = new RelayCommand(async () =>
          {
            await DoApplyEdits();
          }, CanDoApplyEdits);
        }
        return _applyEditsCommand;
      }
    }

    internal override async Task<string> DoApplyEdits()
    {
      // Stays set for the whole save, so KnowledgeGraphModule_DataModelUpdateEvent does not prompt
      // while it runs.
      _isApplyInProgress = true;
      string errorMessage = string.Empty;
      using (ProgressDialog progDlg = new ProgressDialog(Resources.ApplyingChanges, true))
      {
        if (!FrameworkApplication.TestMode)
          progDlg.Show();

        try
        {
          TypedOIDs[] tOIDs;
          List<TypedOIDs> tOIDsToProcess;



          // Collects the typed object IDs to update; the second output is discarded.
          GetTypedOids(out tOIDsToProcess, out _);

          IKnowledgeGraphEditingService kgedit = KnowledgeGraphModule.KnowledgeGraphService as IKnowledgeGraphEditingService;

          PropValue[] propValues = new PropValue[1];
          PropValue o = propValues[0];
					// The name of the text property comes from the data model and is looked up on
					// the queued worker thread.
					string modelEditEntry_propName = await QueuedTask.Run(() => DataModelHelper.GetDocumentPropertyName(Parent.KnowledgeGraphViewVM.DataConnection, DocumentPropertyEnum.Text));

          propValues[0].propName = modelEditEntry_propName;
          
          string text = string.Empty;
          // With truncated text, the edited visible part is joined to the characters beyond
          // MaxTextLimit. For example, with a limit of 5 and stored text "abcdefgh", editing
          // "abcde" to "abXde" saves "abXdefgh".
          if (PartialTextShown)
          {
            text = DocumentText + _originalFullText.Substring(KnowledgeGraphConstants.MaxTextLimit);
          }
          else
          {
            text = DocumentText;
          }
          propValues[0].propValues = new object[] { text };

          // The write runs inside IgnoreDataUpdatedScope; listeners are then told about the edited
          // IDs explicitly through DataUpdated below.
          using (new KnowledgeGraphModule.IgnoreDataUpdatedScope())
          {
            tOIDs = tOIDsToProcess.ToArray();
            await QueuedTask.Run(() => kgedit.SetPropertyValues(Project.Current.ID,
                                                                 XmlUtil.ToXml<CIMWorkspaceConnection>(_dataConnection),
                                                                 Resources.EditOp_UpdatePropValues,
                                                                 tOIDs,
                                                                 tOIDs.Length,
                                                                 propValues,
                                                                 propValues.Length));

          }
          // The saved text becomes the new baseline and is shown again, truncated if it still
          // exceeds the limit.
          _originalFullText = text;
          InitTextProperty(text);

          GetEventArgs(out Dictionary<string, List<object>> prvList,
                       out Dictionary<string, List<object>> objectIds);

          await KnowledgeGraphModule.DataUpdated(_dataConnection, null, new ERMTypedIDs(prvList, objectIds, null),null,null,null);
          
        }
        catch (Exception e)
        {
          // Outside test mode a failure shows a message box. The error is also traced and returned
          // as the result, so an empty string means success.
          if (!FrameworkApplication.TestMode)
          {
            string message = string.IsNullOrWhiteSpace(e.Message) ? "" : "\n" + e.Message;
            MessageBoxResult result = MessageBox.Show(Resources.EditFailed + message,
                              Resources.Failed,
                              MessageBoxButton.OK, MessageBoxImage.Error);
          }
          Trace.WriteLine(e.Message);
          errorMessage = e.Message;
        }
        finally
        {
          // Clears the apply flag and the dirty state even when the save failed.
          _isApplyInProgress = false;
          ResetIsDirty();
        }
      }
      return errorMessage;
    }

    internal override bool CanDoApplyEdits()
    {
      return HasEdits;
    }
    //end Apply Edits

    internal event EventHandler<string> DocumentTextChanged;

		internal override bool CanDoCancelEdits()
    {
      return HasEdits;
    }

    internal override Task DoCancelEdits()
    {
      // Restoring the baseline through the setter marks the page dirty, so the flag is cleared
      // right after.
      DocumentText = _originaltext;
      ResetIsDirty();
      return Task.CompletedTask;
    }

    private void ResetIsDirty()
    {
      _isDirty = false;
      // Raising HasEdits makes bindings and the apply and cancel checks read the edit state again.
      NotifyPropertyChanged(nameof(HasEdits));
    }



		public override void OnQueryCallback(int queryID, IGraphRow graphRow)
    {
      // Query callbacks must run on a worker thread.
      Utilities.ThreadHelper.EnsureWorkerThread();

      if (graphRow == null)
        return;

      // Rows from queries cancelled by a newer RetrieveText are dropped.
      if (_queryHelper.IsQueryCancelled(queryID))
        return;

      using (ProgressDialog progDlg = new ProgressDialog(Resources.Deleting, true))
      {
        try
        {
          // Column 0 holds the text. A null text still clears _originalFullText but leaves the
          // displayed text as InternalRefresh left it.
          string text = graphRow[0] as string;
          _originalFullText = text;
          if (text != null)
          {
            InitTextProperty(text);
            ResetIsDirty();
          }

          // The URL and file extension are read at the column indices given by
          // IndexOfDocumentPropertyQueryTypes and stored on the document for
          // CanDoExtractTextCommand.
          string url = graphRow[(int)IndexOfDocumentPropertyQueryTypes.Url] as string;
          _document.Url = url;

          string fileExtension = graphRow[(int)IndexOfDocumentPropertyQueryTypes.FileExtension] as string;
          _document.FileExtension = fileExtension;
        }
        catch (Exception)
        {
        }
      }
    }

    /// <summary>
    /// Default method to set text on the pane.  This could be either a full load or a partial preview
    /// </summary>
    /// <param name="text"></param>
    private void InitTextProperty(string text, bool loadAll = false)
    {

      text = string.IsNullOrEmpty(text) ? string.Empty : text;
      if (!loadAll)
      {
        // For example, with a limit of 5, "abcdefgh" gives a baseline and DocumentText of "abcde"
        // and sets PartialTextShown; text of 5 characters or fewer is shown whole.
        _originaltext = text.Length > KnowledgeGraphConstants.MaxTextLimit ? text.Substring(0, KnowledgeGraphConstants.MaxTextLimit) : text;

        DocumentText = _originaltext;
        PartialTextShown = text.Length > KnowledgeGraphConstants.MaxTextLimit;
      }
      else //expanding partial text
      {
        // The full-load path sets only the baseline and clears PartialTextShown; the caller sets
        // the displayed text itself.
        _originaltext = text;
        PartialTextShown = false;
      }
    }
    public override void OnQueryDone(int queryID, bool wasCancelled)
    {
      Utilities.ThreadHelper.EnsureWorkerThread();

      // Loading ends only after the last outstanding query has finished.
      _queryHelper.PopQuery(queryID);
      if (!_queryHelper.IsBusy())
      {
        IsLoading = false;
        Loaded = true;
      }

    }

    public override void OnQueryError(int queryID, long errorCode, string errorMessage)
    {
      // Errors are only traced; ending the loading state is left to OnQueryDone.
      Trace.WriteLine($"TextDetailsPage - queryID - {queryID} - OnQueryError {errorCode}-{errorMessage}");
    }

  }
}
