/*
 * Edits a presentation's name. InitializeAsync takes the presentation from Data[0] and copies its
 * definition name. CommitAsync renames the presentation on the QueuedTask and then mirrors the new
 * name into the definition.
 */
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Layouts.PropertyPages;
using ArcGIS.Desktop.Presentations;
using System;
using System.Threading.Tasks;

namespace ArcGIS.Desktop.Internal.Presentations.PropertyPages
{
  internal class PresentationsGeneralPropPageViewModel : BasePageViewModel
  {
    private Presentation _presentation;
    private string _name;

    public PresentationsGeneralPropPageViewModel()
    {

    }

    public string Name
    {
      get { return _name; }
      set
      {
        // IsModified is set only when the value actually changes.
        if(SetProperty(ref _name, value, () => Name))
          IsModified = true;
      }
    }

    protected override async Task InitializeAsync()
    {
      await base.InitializeAsync();

      _presentation = Data[0] as Presentation;

      if (_presentation == null)
        throw new ArgumentException();

      // Assigned to the field, not the property, so loading does not set IsModified.
      _name = _presentation.Definition.Name;

      NotifyPropertyChanged(() => Name);
    }

    protected override async Task CommitAsync()
    {
      if (!IsModified)
        return;

      // An empty name is ignored and the old name kept.
      if (string.IsNullOrEmpty(_name))
        return;

      // Renames only when the presentation has a URI and the name differs from the definition.
      if (!string.IsNullOrEmpty(_presentation.URI) && (Name != _presentation.Definition.Name))
      {
        await QueuedTask.Run(() =>
        {
          if (_presentation != null)
            _presentation.SetName(Name);
        });
        // Updated after the queued rename completes, so the comparison above sees the new name on
        // later commits.
        _presentation.Definition.Name = Name;
      }

      await base.CommitAsync();
    }
  }
}
