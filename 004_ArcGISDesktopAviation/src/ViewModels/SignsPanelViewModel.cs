/*
 * Holds one pane of a sign: its text, its coded type chosen from a shared list of coded values,
 * and the side it belongs to. The type code and its description are kept in step. Depending on the
 * code, the pane enables or clears the text, shows or hides the arrow commands, and validates the
 * pane into IsValid and a ToolTip. Arrow commands insert a character at the caret. Each text or
 * type change flips PaneUpdated so that listeners see an update.
 */
using ArcGIS.Core.Geometry;
using ArcGIS.Desktop.Aviation.Models;
using ArcGIS.Desktop.Aviation.Models.Preferences;
using ArcGIS.Desktop.Aviation.Utilities;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using System.Globalization;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Events;
using ArcGIS.Desktop.Mapping.Events;

using ArcGIS.Desktop.Aviation.Resources;

namespace ArcGIS.Desktop.Aviation.ViewModels
{
  class SignsPanelViewModel : ViewModelBase
  {

    #region Members

    private string _signPaneText;
    /// <summary>
    /// Type codes for which pane text is disabled. UpdateSignDescription also clears the text for
    /// them.
    /// </summary>
    private readonly List<int> m_ipGraphicSignList = new List<int>() { 5, 6, 8, 9, 11, 12 };
    /// <summary>
    /// Type codes that may use the arrow commands and may contain direction characters in their
    /// text.
    /// </summary>
    private readonly List<int> m_ipArrowSignList = new List<int>() { 0, 4 };
    /// <summary>
    /// Hex code points that count as direction characters: exactly the eight values the Add
    /// commands insert.
    /// </summary>
    private readonly List<string> m_ipUnicodeValuesToCheck = new List<string>() { "2190", "2191", "2192", "2193", "2196", "2197", "2198", "2199" };
    /// <summary>
    /// A value of -1 means no type is chosen yet; Validate treats any negative code as missing.
    /// </summary>
    private int _signPaneType = -1;
    private string _signPaneTypeDescription = string.Empty;
    private string _signSide = "Front";

    private bool _isNew;
    private bool _isValid = true;
    private bool _arrowCommandsVisible;
    private bool _signTextEnabled = true;
    private bool _isSelected;
    private bool _paneUpdated;
    private string _toolTip;

    private ObservableCollection<SignTypeCVDomain> _SignPanesCodeList = new ObservableCollection<SignTypeCVDomain>();
    private ObservableCollection<string> _SignPanesCodeListDescription = new ObservableCollection<string>();
    #endregion Members

    #region Properties

    public string SignPaneText
    {
      get { return _signPaneText; }
      set
      {
        SetProperty(ref _signPaneText, value, () => SignPaneText);
        // Runs after the notification, so validation sees the new text.
        FireEvent();
      }
    }

    public int SignPaneType
    {
      get { return _signPaneType; }
      set
      {
        SetProperty(ref _signPaneType, value, () => SignPaneType);
      }
    }
    public string SignPaneTypeDescription
    {
      get
      {
        return _signPaneTypeDescription;
      }
      set
      {
        SetProperty(ref _signPaneTypeDescription, value, () => SignPaneTypeDescription);
        // Runs after the notification, so the lookup uses the new description.
        UpdateSignType();
      }
    }

    public string SignSide
    {
      get { return _signSide; }
      set { SetProperty(ref _signSide, value, () => SignSide); }
    }

    #endregion Properties

    #region Constructor


    /// <summary>
    /// Constructor for a new, empty pane. It does not attach the property handler, so ReloadList is
    /// called directly. Type changes in this instance come through SignPaneTypeDescription. IsNew
    /// suppresses validation errors until the first edit.
    /// </summary>
    public SignsPanelViewModel(ObservableCollection<SignTypeCVDomain> signPanesCodeList, string signSide)
    {
      SignPaneCodeList = signPanesCodeList;
      ReloadList();
      _signSide = signSide;
      _isNew = true;
    }
    /// <summary>
    /// Each access creates a new command. Execution is allowed only while SignPaneType is an arrow
    /// type.
    /// </summary>
    public ICommand AddEast => new RelayCommand(() =>
    {
      AddUnicode("2192");
    }, () =>
    {
      return can_add_arrow();
    });
    public ICommand AddNorth => new RelayCommand(() =>
    {
      AddUnicode("2191");
    }, () =>
    {
      return can_add_arrow();
    });
    public ICommand AddSouth => new RelayCommand(() =>
    {
      AddUnicode("2193");
    }, () =>
    {
      return can_add_arrow();
    });
    public ICommand AddWest => new RelayCommand(() =>
    {
      AddUnicode("2190");
    }, () =>
    {
      return can_add_arrow();
    });

    public ICommand AddNorthEast => new RelayCommand(() =>
    {
      AddUnicode("2197");
    }, () =>
    {
      return can_add_arrow();
    });
    public ICommand AddNorthWest => new RelayCommand(() =>
    {
      AddUnicode("2196");
    }, () =>
    {
      return can_add_arrow();
    });
    public ICommand AddSouthEast => new RelayCommand(() =>
    {
      AddUnicode("2198");
    }, () =>
    {
      return can_add_arrow();
    });
    public ICommand AddSouthWest => new RelayCommand(() =>
    {
      AddUnicode("2199");
    }, () =>
    {
      return can_add_arrow();
    });

    private bool can_add_arrow()
    {
      try
      {
        return m_ipArrowSignList.Contains(SignPaneType);
      }
      catch
      {
        return false;
      }
    }
    /// <summary>
    /// Constructor for an existing pane. The handler is attached first, so assigning a different
    /// code list rebuilds the descriptions. Setting SignPaneType fills in its description and the
    /// text and arrow flags. The text field is set before the type so that a type that disables
    /// text can clear it. IsNew stays false, so errors are reported at once.
    /// </summary>
    public SignsPanelViewModel(int iCode, string sPaneValue, ObservableCollection<SignTypeCVDomain> signPanesCodeList, string signSide)
    {

      PropertyChanged += SignsPanelViewModel_PropertyChanged;
      SignPaneCodeList = signPanesCodeList;
      _signPaneText = sPaneValue;
      SignPaneType = iCode;
      _signSide = signSide;
      Validate();
    }

    public bool IsNew
    {
      get { return _isNew; }
      set { SetProperty(ref _isNew, value, () => IsNew); }
    }
    public bool IsValid
    {
      get { return _isValid; }
      set { SetProperty(ref _isValid, value, () => IsValid); }
    }
    public bool ArrowCommandsVisible
    {
      get { return _arrowCommandsVisible; }
      set { SetProperty(ref _arrowCommandsVisible, value, () => ArrowCommandsVisible); }
    }
    public bool SignTextEnabled
    {
      get { return _signTextEnabled; }
      set { SetProperty(ref _signTextEnabled, value, () => SignTextEnabled); }
    }
    /// <summary>
    /// Only the type and code-list changes need follow-up work; the other names are ignored.
    /// </summary>
    void SignsPanelViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      switch (e.PropertyName)
      {
        case "SignPaneType":
          UpdateSignDescription();
          break;
        case "SignPaneCodeList":
          ReloadList();
          break;
        case "SignPaneTypeDescription":
          break;
        case "SignPaneText":
          break;
        default: break;

      }
    }



    #endregion Constructor

    #region GUI properties

    public bool IsSelected
    {
      get { return _isSelected; }
      set { SetProperty(ref _isSelected, value, () => IsSelected); }
    }

    /// <summary>
    /// The first edit ends the new-pane state, so validation starts reporting errors. PaneUpdated
    /// is toggled rather than set, so every call changes it.
    /// </summary>
    private void FireEvent()
    {
      if (_isNew)
        IsNew = false;
      Validate();
      PaneUpdated = !PaneUpdated;
    }
    public bool PaneUpdated
    {
      get { return _paneUpdated; }
      set { SetProperty(ref _paneUpdated, value, () => PaneUpdated); }
    }
    /// <summary>
    /// The tooltip defaults to ToString() and is replaced by the first failing rule. A new pane is
    /// always valid. Otherwise a negative type is reported first. Next, empty text is reported when
    /// text is enabled, and finally direction characters in a non-arrow type.
    /// </summary>
    private void Validate()
    {
      IsValid = true;
      ToolTip = ToString();
      if (!IsNew)
      {
        // Validate Pane
        if (SignPaneType >= 0)
        {
          if (SignTextEnabled && string.IsNullOrEmpty(SignPaneText))
          {
            IsValid = false;
            ToolTip = ManageSignsResource.SignTextRequired;
          }
          else
          {
            if (!m_ipArrowSignList.Contains(SignPaneType) && PanelTextContainsDirectionSymbols(SignPaneText))
            {
              IsValid = false;
              ToolTip = ManageSignsResource.PanelTextContainsDirectionSymbol;
            }
          }
        }
        else
        {
          IsValid = false;
          ToolTip = ManageSignsResource.SignTypeRequired;
        }
      }
    }

    public string ToolTip
    {
      get { return _toolTip; }
      set { SetProperty(ref _toolTip, value, () => ToolTip); }
    }

    #endregion GUI properties
    /// <summary>
    /// Finds the code whose CodedName matches the chosen description; an unknown description
    /// changes nothing. The field is written directly, so no SignPaneType notification is raised
    /// and UpdateSignDescription does not run again.
    /// </summary>
    private void UpdateSignType()
    {
      SignTypeCVDomain codeValue = _SignPanesCodeList.FirstOrDefault<SignTypeCVDomain>(o => o.CodedName == SignPaneTypeDescription);
      if (codeValue != null)
      {
        _signPaneType = codeValue.Code;
        SignTextEnabled = !m_ipGraphicSignList.Contains(SignPaneType);
        ArrowCommandsVisible = m_ipArrowSignList.Contains(SignPaneType);
        FireEvent();
      }
    }

    /// <summary>
    /// Rebuilds the description list in the same order as the code list, reusing the existing
    /// collection so that bound views keep their reference.
    /// </summary>
    private void ReloadList()
    {
      if (null == this.SignPaneCodeListDescription)
        SignPaneCodeListDescription = new ObservableCollection<string>();
      SignPaneCodeListDescription.Clear();

      foreach (SignTypeCVDomain code in this.SignPaneCodeList)
      {
        SignPaneCodeListDescription.Add(code.CodedName);
      }
    }

    /// <summary>
    /// Finds the description for the current code, giving "" for an unknown code. The field is
    /// written directly so that UpdateSignType is not triggered.
    /// </summary>
    private void UpdateSignDescription()
    {
      SignTypeCVDomain codeValue = _SignPanesCodeList.FirstOrDefault<SignTypeCVDomain>(o => o.Code.Equals(SignPaneType));
      _signPaneTypeDescription = codeValue == null ? "" : codeValue.CodedName;
      SignTextEnabled = !m_ipGraphicSignList.Contains(SignPaneType);
      if (!SignTextEnabled)
      {
        // Goes through the property, so clearing the text also runs FireEvent and revalidates.
        SignPaneText = "";
      }
      ArrowCommandsVisible = m_ipArrowSignList.Contains(SignPaneType);
    }

    public ObservableCollection<SignTypeCVDomain> SignPaneCodeList
    {
      get => _SignPanesCodeList;
      set => SetProperty(ref _SignPanesCodeList, value, () => SignPaneCodeList);
    }
    public ObservableCollection<string> SignPaneCodeListDescription
    {
      get => _SignPanesCodeListDescription;
      set => SetProperty(ref _SignPanesCodeListDescription, value, () => SignPaneCodeListDescription);
    }


    /// <summary>
    /// For example, type 3 with text "A" gives "[3]A".
    /// </summary>
    public override string ToString()
    {
      return string.Format("[{0}]{1}", SignPaneType, SignPaneText);
    }
    private int _selectionStart;
    private string currentPaneEditText;

    public int SelectionStart
    {
      get => _selectionStart;
      set => SetProperty(ref _selectionStart, value, () => SelectionStart);
    }

    public string CurrentPaneEditText
    {
      get => currentPaneEditText;
      set => SetProperty(ref currentPaneEditText, value, () => CurrentPaneEditText);
    }

    /// <summary>
    /// This is call on the click of the toggle button to get the unicode from the symbols
    /// </summary>
    /// <param name="sUnicodeValue"></param>
    private void AddUnicode(string sUnicodeValue)
    {
      string sConverter = GetStringFromUnicode(sUnicodeValue);
      //In case the string data = null lets make it empty
      string currentText = string.IsNullOrEmpty(CurrentPaneEditText) ? "" : CurrentPaneEditText;

      SignPaneText = currentText.Length < SelectionStart ? currentText.Insert(currentText.Length, sConverter) : currentText.Insert(SelectionStart, sConverter);
    }

    private static string GetStringFromUnicode(string sUnicodeValue)
    {
      // Parses the value as hexadecimal; for example, "2190" becomes 0x2190, which is 8592. The
      // number is then converted to its UTF-16 string.
      return Char.ConvertFromUtf32(Int32.Parse(sUnicodeValue, NumberStyles.HexNumber)).ToString();
    }
    /// <summary>
    /// Null or empty text has no symbols. Otherwise each listed code point is converted and
    /// searched for, returning on the first match.
    /// </summary>
    private bool PanelTextContainsDirectionSymbols(string sText)
    {
      if (string.IsNullOrEmpty(sText)) return false;
      foreach (string Value in m_ipUnicodeValuesToCheck)
      {
        string ch = GetStringFromUnicode(Value);
        if (sText.IndexOf(ch) >= 0)
        {
          return true;
        }
      }
      return false;
    }
  }
}
