/*
 * Hosts a set of project history controls found in a component category and switches which one is
 * shown. Initialize builds the set once, then picks a control by ID. Setting SelectedIndex drives
 * ShowHistoryControlContent, which initializes the chosen control on first use, publishes its view
 * and passes on the host's active state. Project opened and closed events are subscribed only when
 * at least one control was created. They clean every control or refresh the initialized ones.
 * UninitializeAsync unsubscribes and uninitializes them all.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using ArcGIS.Desktop.Core.Events;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.History;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework;

namespace ArcGIS.Desktop.Internal.Core;
internal class HistoryControlItemInfo
{
	/// <summary>
	/// Item1 is the control whose lifecycle the host drives; Item2 is the view shown when that
	/// control is selected.
	/// </summary>
	private Tuple<ProjectHistoryControl, UserControl> _control;
	private string _id = string.Empty;
	private string _icon = string.Empty;
	private string _title = string.Empty;

	public HistoryControlItemInfo(string id, string icon, string title, Tuple<ProjectHistoryControl, UserControl> control)
	{
		_id = id;
		_icon = icon;
		_title = title;
		_control = control;
	}

	/// <summary>
	/// Looked up in application resources on every read; yields null when the key is missing or the
	/// resource is not an ImageSource.
	/// </summary>
	public ImageSource IconSource => Application.Current.Resources[_icon] as ImageSource;

	public string ID => _id;

	public string Icon => _icon;

	public string Title => _title;

	public Tuple<ProjectHistoryControl, UserControl> Control => _control;

	public bool IsEnabled => true;
}

internal class ProjectHistoryHostViewModel : ViewModelBase, IProjectHistoryHost
{
	private const string c_HistoryControls_CategoryID = "esri_project_historyControls";

	private ProjectHistoryControl _activeHistoryControl;
	private UserControl _activeView;
	private ReadOnlyCollection<HistoryControlItemInfo> _hiInfos;
	private ReadOnlyCollection<PanelHeader> _hiPanelHeaders;

	private string _title = string.Empty;
	private bool _isActive;
	/// <summary>
	/// -1 means nothing has been shown yet; ActivateHistoryControl replaces it with a valid index.
	/// </summary>
	private int _selectedIndex = -1;

	public string Title
	{
		get => _title;
		private set => SetProperty(ref _title, value, () => Title);
	}

	public bool HasCustomView => _activeView != null;

	public UserControl ActiveHistoryControlView
	{
		get => _activeView;
		set
		{
			// HasCustomView is derived from this field, so it is raised only when the view
			// actually changes.
			if (SetProperty(ref _activeView, value, () => ActiveHistoryControlView))
			{
				NotifyPropertyChanged(() => HasCustomView);
			}
		}
	}

	public ReadOnlyCollection<HistoryControlItemInfo> HistoryControlSelector
	{
		get => _hiInfos;
		private set => SetProperty(ref _hiInfos, value, ()=> HistoryControlSelector);
	}

	public ReadOnlyCollection<PanelHeader> HistoryPanelHeaders
	{
		get => _hiPanelHeaders;
		private set => SetProperty(ref _hiPanelHeaders, value, () => HistoryPanelHeaders);
	}


	public int SelectedIndex
	{
		get => _selectedIndex;
		set
		{
			// Content switches only on a real change; assigning the current index again does
			// nothing.
			if (SetProperty(ref _selectedIndex, value, () => SelectedIndex))
			{
				ShowHistoryControlContent();
			}
		}
	}

	public IProjectHistoryControl ActiveHistoryControl => _activeHistoryControl;

	public bool IsActive
	{
		get => _isActive;
		set
		{
			if (_isActive != value)
			{
				_isActive = value;
				// Forwarded to the current control; ShowHistoryControlContent also applies this
				// value to each newly shown control.
				_activeHistoryControl?.SetActive(value);
			}
		}
	}

	public string CurrentControlID => _activeHistoryControl?._id;

	public IEnumerable<IHistoryItem> GetSelectedItems() => _activeHistoryControl?.SelectedItems ?? Enumerable.Empty<IHistoryItem>();

	/// <summary>
	/// Controls are built only while none exist; later calls just switch the active control.
	/// </summary>
	internal void Initialize(string controlID)
	{
		if (_hiInfos is null)
		{
			CreateHistoryControls();
		}

		ActivateHistoryControl(controlID);
	}

	internal Task UninitializeAsync()
	{
		ProjectOpenedEvent.Unsubscribe(OnProjectOpened);
		ProjectClosedEvent.Unsubscribe(OnProjectClosed);

		if (_hiInfos != null)
		{
			// Starts every control's uninit together and completes when all of them finish.
			return Task.WhenAll(_hiInfos.Select(it => it.Control.Item1.InternalUninitAsync()));
		}

		return Task.CompletedTask;
	}

	private Task CleanItemsAsync()
	{
		if (_hiInfos != null)
		{
			return Task.WhenAll(_hiInfos.Select(it => it.Control.Item1.CleanItemsAsync()));
		}

		return Task.CompletedTask;
	}

	private Task RefreshItemsAsync()
	{
		if (_hiInfos != null)
		{
			// Only initialized controls are refreshed; the others initialize when they are first
			// shown.
			return Task.WhenAll(
				_hiInfos
					.Where(it => it.Control.Item1.IsInitialized)
					.Select(it => it.Control.Item1.OnProjectOpenedAsync()));
		}

		return Task.CompletedTask;
	}

	private async void OnProjectClosed(ProjectEventArgs obj)
	{
		//Handle project closing
		await CleanItemsAsync();
	}

	private async void OnProjectOpened(ProjectEventArgs obj)
	{
		var currentProject = Project.Current;
		if (currentProject is null)
		{
			return;
		}

		// A null event or project gives a null URI, which counts as a different project unless the
		// current URI is also null.
		if (obj?.Project?.URI != currentProject.URI)
		{
			//Handle project changing
			await RefreshItemsAsync();
		}
	}

	private Tuple<ProjectHistoryControl, UserControl> FindHistoryControl(string controlID)
	{
		// An empty ID, or a call before the controls exist, returns a pair of nulls; an ID with no
		// match returns null instead.
		if (string.IsNullOrEmpty(controlID) || _hiInfos is null)
		{
			return Tuple.Create((ProjectHistoryControl)null, (UserControl)null);
		}

		// The match ignores case; SingleOrDefault throws if two IDs differ only in case.
		return _hiInfos.SingleOrDefault(item => (string.Compare(item.ID, controlID, true) == 0))?.Control;
	}

	private void CreateHistoryControls()
	{
		try
		{
			var components = Categories.GetComponentElements(c_HistoryControls_CategoryID);
			if (components == null)
			{
				return;
			}

			// Grouping by ID keeps one control per ID, built from the first component in each
			// group. Components whose control cannot be created are dropped.
			var controls = new List<HistoryControlItemInfo>(
				components.ToLookup(it => it.ID)
					.Select(g =>
					{
						var component = g.First();
						var historyControl = ProjectHistoryUtils.CreateControl(components, component.ID);
						if (historyControl.Item1 is null)
						{
							return null;
						}

						return new HistoryControlItemInfo(component.ID,
							ProjectHistoryUtils.GetIconPath(component),
							ProjectHistoryUtils.GetAttributeValueFromContent(component, "title"),
							historyControl);
					})
					.Where(it => it is not null));

			if (controls.Count > 0)
			{
				ProjectClosedEvent.Subscribe(OnProjectClosed, false);
				ProjectOpenedEvent.Subscribe(OnProjectOpened, false);
			}

			// Headers and selector come from the same list, so index i in one matches index i in
			// the other.
			HistoryPanelHeaders = controls.Select(it => new PanelHeader() { Text = it.Title }).ToList().AsReadOnly();
			HistoryControlSelector = controls.AsReadOnly();
		}
		catch (Exception e)
		{
			// If the failure happens before the selector is set, _hiInfos stays null, and the next
			// Initialize tries again.
			ProjectHistoryUtils.ProcessException(nameof(ProjectHistoryHostViewModel),
				nameof(CreateHistoryControls),
				e);
		}
	}

	private void ActivateHistoryControl(string controlID)
	{
		if (_hiInfos is null)
		{
			return;
		}

		var info = HistoryControlSelector.SingleOrDefault(control =>
		{
			return string.Compare(control.ID, controlID, true) == 0;
		});

		// For example, if the ID matches the second entry the index is 1. With no match the
		// current index is kept, and -1 becomes 0, so the first control is shown.
		var indexToSelect = (info is not null) ? _hiInfos.IndexOf(info) : _selectedIndex;

		SelectedIndex = (indexToSelect < 0) ? 0 : indexToSelect;
	}

	private async void ShowHistoryControlContent()
	{
		if (_hiInfos is null)
		{
			return;
		}

		// ElementAtOrDefault returns null for an out-of-range index, such as -1 set from outside.
		var selectedHInfo = _hiInfos.ElementAtOrDefault(_selectedIndex);
		if (selectedHInfo is null)
		{
			return;
		}

		var newActiveHistoryControl = selectedHInfo.Control.Item1;
		// Reselecting the control that is already active does nothing, so it is not set up again.
		if (_activeHistoryControl == newActiveHistoryControl)
		{
			return;
		}

		Title = selectedHInfo.Title;
		// Set before the await so the check after initialization can tell whether another
		// selection happened meanwhile.
		_activeHistoryControl = newActiveHistoryControl;
		NotifyPropertyChanged(() => ActiveHistoryControl);

		if (newActiveHistoryControl != null && !newActiveHistoryControl.IsInitialized)
		{
			await newActiveHistoryControl.InternalInitAsync();
			// A newer selection made during initialization owns the view, so this call stops
			// instead of overwriting it.
			if (_activeHistoryControl != newActiveHistoryControl)
			{
				return;
			}
		}

		ActiveHistoryControlView = selectedHInfo.Control.Item2;
		_activeHistoryControl.SetActive(_isActive);
	}
}
