/*
 * Routes attribute-pane calls for a map member to one of two embedded editors, an S-100 editor or
 * an S-57 editor, chosen by asking the current maritime module what kind of member it is. Applies
 * and LoadAsync both pick the editor through InitEditor, which creates each editor on first use
 * and keeps only the chosen one subscribed to its events. LoadAsync runs on the QueuedTask thread,
 * gives the chosen editor the Inspector, forwards the load, and raises change notifications so
 * bindings can switch between the two editor views. Dirty and valid state, apply and cancel all
 * pass through to the chosen editor, and its IsDirty and IsValid changes are raised again by this
 * control.
 */
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Framework.Controls;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Editing.Attributes;
using ArcGIS.Desktop.Maritime.Resources;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Linq;

namespace ArcGIS.Desktop.Maritime
{
	class MaritimeAttributesEditor : EmbeddableControl, ICustomInspector, ICustomAttributesPane
	{
		/// <summary>
		/// The last loaded member and object IDs, used by LoadAsync to skip a repeated load of the
		/// same selection.
		/// </summary>
		private MapMember _currentMapMember;
		private IMaritimeEditor _maritimeEditor;

		private S100AttributesEditor _s100Editor;
		public S100AttributesEditor S100AttributesEditor => _maritimeEditor as S100AttributesEditor;
		private S57AttributesEditor _s57Editor;
		public S57AttributesEditor S57AttributesEditor => _maritimeEditor as S57AttributesEditor;

		public bool IsS100Editor => S100AttributesEditor is not null;
		public bool IsS57Editor => S57AttributesEditor is not null;

		private IEnumerable<long> _currentOids = new List<long>();

		/// <summary>
		/// The editor whose SubscribeEvents was called last, so repeated calls for the same kind of
		/// member do not subscribe it a second time.
		/// </summary>
		private object _subscribedEditor;

		public MaritimeAttributesEditor(XElement options, bool canChangeOptions) : base(options, canChangeOptions) { }

		/// <summary>
		/// These forward to the chosen editor, so Applies or LoadAsync must have found an editor
		/// before they are read.
		/// </summary>
		public bool IsDirty => _maritimeEditor.IsDirty;

		public bool IsValid => _maritimeEditor.IsValid;

		public string Title => S57AttributeEditorRes.MaritimeAttributes;

		public bool IsDefault => false;

		public bool SupportMultiples => false;

		private Inspector _inspector;
		public Inspector Inspector
		{
			get { return _inspector; }
			set { SetProperty(ref _inspector, value); }
		}

		/// <summary>
		/// Always reports true; assigned values are ignored.
		/// </summary>
		public bool HideRelationshipsForLayer
		{
			get
			{
				return true;
			}
			set
			{
			}
		}

		/// <summary>
		/// S-100 is tested before S-57; the editor not chosen is unsubscribed, and null is
		/// returned, with subscriptions unchanged, for a member of neither kind.
		/// </summary>
		private IMaritimeEditor InitEditor(MapMember mapMember)
		{
			if (MaritimeModule.CurrentModule.IsMaritimeS100MapMember(mapMember))
			{
				if (_s100Editor is null)
				{
					_s100Editor = new S100AttributesEditor();
				}
				if (_subscribedEditor != _s100Editor)
				{
					_s100Editor.SubscribeEvents();
					_subscribedEditor = _s100Editor;
				}
				if (_s57Editor is not null)
				{
					_s57Editor.UnsubscribeEvents();
				}
				return _s100Editor;
			}
			else if (MaritimeModule.CurrentModule.IsMaritimeS57MapMember(mapMember))
			{
				if (_s57Editor is null)
				{
					_s57Editor = new S57AttributesEditor();
				}
				if (_subscribedEditor != _s57Editor)
				{
					_s57Editor.SubscribeEvents();
					_subscribedEditor = _s57Editor;
				}
				if (_s100Editor is not null)
				{
					_s100Editor.UnsubscribeEvents();
				}
				return _s57Editor;
			}
			return null;
		}

		/// <summary>
		/// Replaces the current editor as a side effect, so a later ApplyAsync or CancelAsync goes
		/// to the editor chosen here.
		/// </summary>
		public bool Applies(MapMember mapMember)
		{
			_maritimeEditor = InitEditor(mapMember);
			return _maritimeEditor?.Applies(mapMember) ?? false;
		}

		public virtual Task ApplyAsync()
		{
			return _maritimeEditor.ApplyAsync();
		}

		public Task CancelAsync()
		{
			return _maritimeEditor.CancelAsync();
		}

		public Task LoadAsync(MapMember mapMember, IEnumerable<long> oids)
		{


			// The skip needs the same member and the same object IDs in the same order; on the
			// first call no member is stored, so it always loads.
			if (_currentMapMember is not null && _currentMapMember.Equals(mapMember) && _currentOids.SequenceEqual(oids))
			{
				return Task.CompletedTask;
			}

			return QueuedTask.Run(() =>
			{

				_maritimeEditor = InitEditor(mapMember);
				Task loadTask = Task.CompletedTask;

				if (_maritimeEditor is not null)
				{
					_maritimeEditor.Inspector = _inspector;
					// The task returned by LoadAsync is passed on, so this method finishes
					// when the editor's load does.
					if (_maritimeEditor?.LoadAsync(mapMember, oids) is Task task)
					{
						loadTask = task;
					}
					// The handler is removed before it is added, so it is attached only once.
					_maritimeEditor.PropertyChanged -= _maritimeEditor_PropertyChanged;
					_maritimeEditor.PropertyChanged += _maritimeEditor_PropertyChanged;
					// Both typed editor properties and their flags change together when the editor
					// kind switches, so all of them are raised.
					NotifyPropertyChanged("S100AttributesEditor");
					NotifyPropertyChanged("S57AttributesEditor");
					NotifyPropertyChanged("IsS100Editor");
					NotifyPropertyChanged("IsS57Editor");
					NotifyPropertyChanged("Title");
				}

				// Stored even when no editor applies, so a repeated call for an unsupported member
				// is also skipped.
				_currentMapMember = mapMember;
				_currentOids = oids;

				return loadTask;
			});
		}

		/// <summary>
		/// Only IsDirty and IsValid are raised again; other editor property changes are not passed
		/// on.
		/// </summary>
		private void _maritimeEditor_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName is "IsDirty")
				NotifyPropertyChanged("IsDirty");
			if (e.PropertyName is "IsValid")
				NotifyPropertyChanged("IsValid");
		}
	}
}
