/*
 * Backs the add or edit feed dialog: the constructor picks the title and button text by whether a
 * feed was passed, and seeds the name and source. Every change to Source starts an asynchronous
 * check through the Validator, whose results reach the binding through the error dictionaries and
 * ErrorsChanged. OK is enabled only while IsValid is true and Name has non-blank text, and it just
 * sets DialogResult to true. The static Show overloads open the dialog modally, sanitize the
 * accepted source, default a blank name to that source and pass the result to FeedManager to add
 * or update a feed.
 */
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Framework;
using ArcGIS.Desktop.Internal.MotionImagery.Controls.Extensions;
using ArcGIS.Desktop.MotionImagery.Controls.Extensions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.MotionImagery.FeedManager {
  internal partial class AddEditFeedDialogViewModel : ViewModelBase, INotifyDataErrorInfoImpl {
    #region Private Fields
    private bool _isValid;
    private bool? _dialogResult;
    private readonly Validator _vSource;
    #region IDisposable Support
    protected bool _disposed;
    #endregion IDisposable Support
    #endregion Private Fields

    #region Public Constructors
    /// <summary>
    /// With feedVM the dialog edits that feed (its name and source filled in); without it, it adds one.
    /// </summary>
    public AddEditFeedDialogViewModel(FeedViewModel feedVM) {
      _vSource = new Validator(ValidateSourceAsync);
      DialogTitle = feedVM is null ? LocalResources.FeedManagerRes.AddFeedDialog_Title_Add : LocalResources.FeedManagerRes.AddFeedDialog_Title_Edit;
      OKButtonText = feedVM is null ? LocalResources.FeedManagerRes.AddFeed : LocalResources.FeedManagerRes.EditFeed;
      OKCmd = new RelayCommand(OK, CanOK);
      // The name is written to the field, so no change notification is raised; Source goes through
      // its setter so the initial value is validated too, and an add dialog starts with a null
      // source that reports "Empty Source".
      _name = feedVM?.Name;
      Source = feedVM?.Source;
    }
    #region IDisposable Support
    ~AddEditFeedDialogViewModel() {
      Dispose(false);
    }
    #endregion IDisposable Support
    #endregion Public Constructors

    #region Properties
    #region string DialogTitle
    public string DialogTitle { get; private init; }

    #endregion string DialogTitle

    #region bool IsValid
    public bool IsValid {
      get => _isValid;
      set => SetProperty(ref _isValid, value);
    }
    #endregion bool IsValid

    #region bool? DialogResult
    public bool? DialogResult {
      get => _dialogResult;
      set => SetProperty(ref _dialogResult, value);
    }
    #endregion bool? DialogResult

    #region string Name
    private string _name;

    public string Name {
      get => _name;
      set => SetProperty(ref _name, value);
    }

    #endregion string Name

    #region string OKButtonText
    public string OKButtonText { get; private init; }

    #endregion string OKButtonText

    #region string Source

    private string _source;

    public string Source {
      get => _source;
      set {
        // SetProperty returns true only when the value actually changed, so assigning the same
        // text again does not start another validation; the returned task is discarded because
        // results arrive through the error members.
        if (SetProperty(ref _source, value)) {
          _ = this.ValidateAsync(_vSource, nameof(Source));
        }
      }
    }

    internal static void Show() {
      var viewModel = new AddEditFeedDialogViewModel(null);
      DialogManager.ShowDialog(viewModel);
      if (viewModel.DialogResult == true) {
        var source = viewModel.Source;
        // If sanitizing fails, the accepted dialog is dropped with no feed added and nothing
        // reported.
        if (!Feed.TrySanitizeSource(ref source, out var requireCredentials)) {
          return;
        }
        // The name can still be blank here because it is read after sanitizing; the fallback uses
        // the sanitized source, not the typed one.
        if (string.IsNullOrWhiteSpace(viewModel.Name)) {
          viewModel.Name = source;
        }
        _ = FeedManager.Instance.AddFeedAsync(viewModel.Name, source, requireCredentials);
      }
    }

    internal static void Show(FeedViewModel feedVM) {
      var viewModel = new AddEditFeedDialogViewModel(feedVM);
      DialogManager.ShowDialog(viewModel);
      if (viewModel.DialogResult == true) {
        var source = viewModel.Source;
        if (!Feed.TrySanitizeSource(ref source, out var requireCredentials)) {
          return;
        }
        if (string.IsNullOrWhiteSpace(viewModel.Name)) {
          viewModel.Name = source;
        }
        _ = FeedManager.Instance.UpdateFeedAsync(feedVM, viewModel.Name, source, requireCredentials);
      }
    }

    private Task<List<string>> ValidateSourceAsync(CancellationToken token) {
      return QueuedTask.Run<List<string>>(() => {

        var source = this.Source;
        token.ThrowIfCancellationRequested();

        if (string.IsNullOrWhiteSpace(source)) {
          return ["Empty Source"];
        }
        if (!FeedManager.ValidateSource(source)) {
          return ["Invalid Source"];
        }

        return null;
      });
    }


    #endregion string Source

    #endregion Properties

    #region Commands

    #region RelayCommand OKCmd

    public RelayCommand OKCmd { get; private init; }

    void OK() => this.DialogResult = true;

    bool CanOK() => this.IsValid && !string.IsNullOrWhiteSpace(this.Name);

    #endregion RelayCommand OKCmd

    #endregion Commands

    #region Interface Implementations

    #region INotifyDataErrorInfo
    public event EventHandler<DataErrorsChangedEventArgs> ErrorsChanged;

    bool INotifyDataErrorInfoImpl.IsValidating { get; set; }

    Dictionary<string, List<string>> INotifyDataErrorInfoImpl.Errors { get; } = [];

    Dictionary<string, Validation> INotifyDataErrorInfoImpl.Validations { get; } = [];

    void INotifyDataErrorInfoImpl.InvokeErrorsChanged(string propertyName) {
      ErrorsChanged?.Invoke(this, new DataErrorsChangedEventArgs(propertyName));
    }
    #endregion INotifyDataErrorInfo

    #region IDisposable Support

    public void Dispose() {
      Dispose(true);
      GC.SuppressFinalize(this);
    }
    /// <summary>
    /// The _disposed flag makes repeated calls no-ops; the finalizer path passes false and skips
    /// disconnecting the command, touching only this object's own flag.
    /// </summary>
    protected virtual void Dispose(bool disposing) {
      if (_disposed) { return; }
      if (disposing) {
        OKCmd.Disconnect();
      }
      _disposed = true;
    }
    #endregion IDisposable Support

    #endregion Interface Implementations
  }
}
