using System;
using System.Collections.Generic;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.Internal.Mapping.Annotation
{
  /// <summary>
  /// The page stack of an annotation page (the wizard's annotation classes page, the dimension style control): the root
  /// page it is made with, and the pages shown above it (a class being edited, the symbol picker).
  /// </summary>
  public class AnnoPageViewModel : PropertyChangedBase
  {
    private readonly Stack<object> _pages = new Stack<object>();

    public AnnoPageViewModel(object rootPage, string title = null)
    {
      Title = title;
      _pages.Push(rootPage);
    }

    /// <summary>The heading shown above the pages.</summary>
    public string Title { get; }

    /// <summary>The page on top of the stack (the root page when no other is shown).</summary>
    public object CurrentPage => _pages.Peek();

    public void AddPage(object page)
    {
      _pages.Push(page);
      NotifyPropertyChanged(() => CurrentPage);
    }

    /// <summary>Removes the page on top and disposes it; the root page stays.</summary>
    public void RemoveCurrentPage()
    {
      if (_pages.Count < 2)
        return;

      (_pages.Pop() as IDisposable)?.Dispose();
      NotifyPropertyChanged(() => CurrentPage);
    }
  }
}
