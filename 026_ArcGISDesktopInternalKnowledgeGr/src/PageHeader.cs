/*
 * Holds the display state of a page header as bindable properties: enabled and busy flags, error
 * and warning flags with their messages, a result value, an icon string and three visibility
 * switches. Each setter stores the new value and then calls the inherited NotifyPropertyChanged
 * with the property's name, so anything bound to the header sees each change. No setter checks the
 * value or touches any other property.
 */
using System.Windows;
using ArcGIS.Desktop.Internal.Framework.Controls;

namespace ArcGIS.Desktop.Internal.KnowledgeGraph
{
  public class PageHeader : PanelHeader
  {
    /// <summary>
    /// A new header starts enabled, shows text and reports Success; the other flags start false and
    /// the strings start null.
    /// </summary>
    private bool _isEnabled = true;
    private bool _isBusy;
    private bool _hasError;
    private string _errorMessage;
    private bool _hasWarning;
    private string _warningMessage;
    private MessageType _result = MessageType.Success;
    private string _icon;
    private bool _showSeparator;
    private bool _showText = true;
    private bool _showIcon;

    public bool IsEnabled
    {
      get
      {
        return _isEnabled;
      }
      set
      {
        // No equality check, so assigning the same value still raises a notification.
        _isEnabled = value;
        NotifyPropertyChanged("IsEnabled");                
      }
    }

    public bool IsBusy
    {
      get
      {
        return _isBusy;
      }
      set
      {
        _isBusy = value;
        NotifyPropertyChanged("IsBusy");
      }
    }

    public bool HasError
    {
      get
      {
        return _hasError;
      }
      set
      {
        // HasError and ErrorMessage are set separately; assigning a message does not set this
        // flag.
        _hasError = value;
        NotifyPropertyChanged("HasError");        
      }
    }

    public string ErrorMessage
    {
      get
      {
        return _errorMessage;
      }
      set
      {
        _errorMessage = value;
        NotifyPropertyChanged("ErrorMessage");
      }
    }

    public bool HasWarning
    {
      get
      {
        return _hasWarning;
      }

      set
      {
        // HasWarning and WarningMessage are likewise independent of each other.
        _hasWarning = value;
        NotifyPropertyChanged("HasWarning");        
      }
    }

    public string WarningMessage
    {
      get
      {
        return _warningMessage;
      }
      set
      {
        _warningMessage = value;
        NotifyPropertyChanged("WarningMessage");
      }
    }

    public MessageType Result
    {
      get
      {
        return _result;
      }
      set
      {
        _result = value;
        NotifyPropertyChanged("Result");
      }
    }

    public string Icon
    {
      get
      {
        return _icon;
      }
      set
      {
        _icon = value;        
        NotifyPropertyChanged("Icon");        
      }
    }

    public bool ShowSeparator
    {
      get
      {
        return _showSeparator;
      }
      set
      {
        _showSeparator = value;
        NotifyPropertyChanged("ShowSeparator");
      }
    }

    public bool ShowText
    {
      get
      {
        return _showText;
      }

      set
      {
        _showText = value;
        NotifyPropertyChanged("ShowText");        
      }
    }

    public bool ShowIcon
    {
      get
      {
        return _showIcon;
      }

      set
      {
        // ShowIcon starts false, unlike ShowText, which starts true.
        _showIcon = value;
        NotifyPropertyChanged("ShowIcon");        
      }
    }
  }
}
