/*
 * Base view model for network dataset property sub-pages, holding a caption plus validity and
 * message state that raise change notifications through SetProperty. Setting MessageType re-runs
 * Validate, which marks the page invalid only for NotifyError. A change in IsValid then calls
 * ValidateContainer so the enclosing container can re-check itself. ResetStatus clears the message
 * state, and through this chain the page becomes valid again.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.NetworkDataset {
  abstract class CoreSubPageBase : ViewModelBase {

    protected CoreSubPageBase(string caption) {
      Caption = caption;
    }

    private string _caption = "";
    public string Caption {
      get { return _caption; }
      protected set {
        SetProperty(ref _caption, value, () => Caption);
      }
    }

    private bool _isValid = true;
    public bool IsValid {
      get { return _isValid; }
      protected set {
        // ValidateContainer runs only when SetProperty reports a change, so assigning the same
        // value again does not re-validate the container.
        if (SetProperty(ref _isValid, value, () => IsValid)) {
          //Notify the container that this page's validness has changed
          this.ValidateContainer();
        }
      }
    }

    private MessageType _messageType = MessageType.Unknown;
    public MessageType MessageType {
      get { return _messageType; }
      protected set {
        if (SetProperty(ref _messageType, value, () => MessageType)) {
          this.Validate();
        }
      }
    }

    private bool _showMessageLabel;
    public bool ShowMessageLabel {
      get { return _showMessageLabel; }
      protected set {
        SetProperty(ref _showMessageLabel, value, () => ShowMessageLabel);
      }
    }

    private string _messageLabel;
    public string MessageLabel {
      get { return _messageLabel; }
      protected set {
        SetProperty(ref _messageLabel, value, () => MessageLabel);
      }
    }

    internal abstract void ResetSubPageSchemaEditStatus();
    /// <summary>
    /// Raises notifications without changing the values, so a view that binds on activation
    /// re-reads the current message.
    /// </summary>
    internal virtual void ActivatedSubPage() {
      NotifyPropertyChanged(() => MessageType);
      NotifyPropertyChanged(() => MessageLabel);
    }
    /// <summary>
    /// Sub Pages of network dataset property pages may override this method
    /// </summary>
    internal virtual void UpdateStatus() {
      ResetStatus();
    }
    internal void ResetStatus() {
      ShowMessageLabel = false;
      // Setting Unknown calls Validate, so resetting also sets IsValid back to true.
      MessageType = MessageType.Unknown;
      MessageLabel = string.Empty;
    }
    public virtual void Validate() {
      // Any type other than NotifyError, including Unknown, leaves the page valid.
      IsValid = (MessageType != MessageType.NotifyError);
    }
    internal abstract void InitializeSubPage();
    internal abstract void UninitializeSubPage();
    public abstract void ValidateContainer();
  }
}
