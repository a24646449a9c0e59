/*
 * Keeps one side of a sign and its panel view models in step. Setting SignText splits the message
 * into panels with PanelPattern. Each panel is given its type code, its text, the code list and
 * the side. The view model listens to every panel's PropertyChanged: invalid panels are tracked
 * with their tooltips so IsValid reflects them, and UpdatedSignText is rebuilt from all panels
 * whenever one reports PaneUpdated.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Text.RegularExpressions;
using ArcGIS.Desktop.Aviation.Models;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Aviation.ViewModels
{
  /// <summary>
  /// One side (front or back) of an airport sign: its panels, each written "[type]text" one after
  /// another in the sign message field, e.g. "[0]A[4]B". Invalid panels are kept in a dictionary with
  /// their tooltip; a change of any panel is announced as UpdatedSignText.
  /// </summary>
  internal class SignsViewModel : ViewModelBase, IDisposable
  {
    /// <summary>
    /// Group 1 is the type number, which may be negative; group 2 is the text up to the next "[".
    /// For "[0]A[4]B" this gives (0, "A") and (4, "B"). Any text before the first bracket matches
    /// nothing and is dropped.
    /// </summary>
    private static readonly Regex PanelPattern = new Regex(@"\[(-?\d+)\]([^\[]*)");

    private readonly string _signSide;
    private string _signText = "";
    private string _updatedSignText = "";
    private ObservableCollection<SignTypeCVDomain> _signPaneCodeList = new ObservableCollection<SignTypeCVDomain>();
    /// <summary>
    /// Keyed by panel instance, so each invalid panel holds one entry, and the value is its current
    /// tooltip.
    /// </summary>
    private readonly Dictionary<SignsPanelViewModel, string> _invalidPanels = new Dictionary<SignsPanelViewModel, string>();

    public SignsViewModel(string signSide)
    {
      _signSide = signSide;
    }

    public string SignSide => _signSide;

    public ObservableCollection<SignsPanelViewModel> SignPanes { get; } = new ObservableCollection<SignsPanelViewModel>();

    public ObservableCollection<SignTypeCVDomain> SignPaneCodeList
    {
      get => _signPaneCodeList;
      set => SetProperty(ref _signPaneCodeList, value, () => SignPaneCodeList);
    }

    /// <summary>The message as loaded; setting it rebuilds the panels from it.</summary>
    public string SignText
    {
      get => _signText;
      set
      {
        // Null becomes "" so the regex gets a string. LoadPanels runs even when the value is
        // unchanged, which rebuilds the panels and clears the invalid entries.
        SetProperty(ref _signText, value ?? "", () => SignText);
        LoadPanels();
      }
    }

    /// <summary>The message after the last panel edit.</summary>
    public string UpdatedSignText
    {
      get => _updatedSignText;
      private set => SetProperty(ref _updatedSignText, value, () => UpdatedSignText);
    }

    public bool IsValid => _invalidPanels.Count == 0;

    public void ClearInvalidDictionary()
    {
      _invalidPanels.Clear();
      NotifyPropertyChanged(() => IsValid);
    }

    private void LoadPanels()
    {
      // Handlers are detached before clearing so discarded panels no longer touch the invalid set
      // or UpdatedSignText.
      foreach (var pane in SignPanes)
        pane.PropertyChanged -= Pane_PropertyChanged;
      SignPanes.Clear();
      _invalidPanels.Clear();
      foreach (Match m in PanelPattern.Matches(_signText))
      {
        // Panels take the code list current at this moment, so SignPaneCodeList should be set
        // before SignText.
        var pane = new SignsPanelViewModel(int.Parse(m.Groups[1].Value), m.Groups[2].Value, SignPaneCodeList, _signSide);
        if (!pane.IsValid)
          _invalidPanels[pane] = pane.ToolTip;
        pane.PropertyChanged += Pane_PropertyChanged;
        SignPanes.Add(pane);
      }
      NotifyPropertyChanged(() => IsValid);
    }

    private void Pane_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      var pane = (SignsPanelViewModel)sender;
      // Refreshing on ToolTip changes too keeps the stored message current for a panel that stays
      // invalid.
      if (e.PropertyName == nameof(SignsPanelViewModel.IsValid) || e.PropertyName == nameof(SignsPanelViewModel.ToolTip))
      {
        if (pane.IsValid)
          _invalidPanels.Remove(pane);
        else
          _invalidPanels[pane] = pane.ToolTip;
        NotifyPropertyChanged(() => IsValid);
      }
      else if (e.PropertyName == nameof(SignsPanelViewModel.PaneUpdated))
      {
        // The only place UpdatedSignText changes, so it stays "" until a panel is edited.
        UpdatedSignText = ToString();
      }
    }

    public override string ToString() => string.Concat(SignPanes.Select(p => p.ToString()));

    public void Dispose()
    {
      foreach (var pane in SignPanes)
        pane.PropertyChanged -= Pane_PropertyChanged;
    }
  }
}
