using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Controls;

namespace ArcGIS.Desktop.Core
{ 
  /// <summary>
  /// The interface for ProjectViewDetails
  /// </summary>
  /// <remarks>
  /// ProjectViewDetails has a reference to
  /// a zone in ShellProjects.xaml. We maintain a property in IProjectView so that
  /// we can get at this interface from within ShellProjects.xaml.cs
  /// </remarks>
  internal interface IProjectViewDetails
  {
    void ShowColumns();
    void ShowTiles();
    void ShowDetails();
    void HideDetails();
    /// <summary>
    /// Returns a non-generic IList, so callers must cast each element.
    /// </summary>
    IList SelectedItems();
    void ClearSelection();
    bool IsTilesMode();
    void FocusSearch();
    void FocusContent();
    void FocusTOC();
    void FocusBreadcrumb();
    void MoveBack();
    void MoveForward();
    void MoveUp();
    void ShowSortMenu();
    void ShowFilterMenu();
    void ToggleDetails();

    /// <summary>
    /// The 16-bit arguments match the packed words of a Windows WM_MOUSEHWHEEL message: position
    /// from lParam, and key state and wheel delta from wParam.
    /// </summary>
    void OnMouseHWheel(Int16 xPos, Int16 yPos, Int16 keyState, Int16 wheelDelta);
  }
}
