/*
 * Hosts maritime attribute editing in the attribute tab by choosing an S-100 or S-57 editor for
 * the current map member and forwarding load, apply, cancel, dirty and valid state to it. One
 * editor of each kind is created lazily and reused. The load methods remember the last map member,
 * OID set, highlight state and template mode so that redundant reloads can be skipped. Each load
 * runs on the QueuedTask: it gives the editor the Inspector, awaits its load and rewires its
 * PropertyChanged, then raises the editor-type properties for bindings.
 */
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Editing;
using ArcGIS.Desktop.Editing.Attributes;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ArcGIS.Desktop.Internal.Editing.Attributes;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.Framework.Utilities;
using ArcGIS.Desktop.Mapping;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Xml.Linq;

namespace ArcGIS.Desktop.Internal.Maritime
{
	internal class MaritimeAttributesEditor : AttributeTabEmbeddableControl, IInspectorAdvanced
	{
		/// <summary>
		/// These four fields record the last load; only the skip checks in the two load methods
		/// read them.
		/// </summary>
		MapMember _currentMapMember;
		bool _currentMMHighlighted;
		private IEnumerable<long> _currentOids = new List<long>();
		bool _currentIsTemplate;

		/// <summary>
		/// The active editor, which is either one of the two cached instances below or null for a
		/// non-maritime map member.
		/// </summary>
		private IMaritimeEditor _maritimeEditor;
		private S100AttributesEditor _s100Editor;
		private S57AttributesEditor _s57Editor;

		/// <summary>
		/// The as-cast gives null when the active editor is of the other kind, so at most one of
		/// the two typed properties is non-null.
		/// </summary>
		public S100AttributesEditor S100AttributesEditor
        {
			get { return _maritimeEditor as S100AttributesEditor; }
        }

		public S57AttributesEditor S57AttributesEditor
		{
			get { return _maritimeEditor as S57AttributesEditor; }
		}

		public bool IsS100Editor
        {
			get { return S100AttributesEditor != null; }
        }

		public bool IsS57Editor
		{
			get { return S57AttributesEditor != null; }
		}

		public MaritimeAttributesEditor(XElement options, bool canChangeOptions)
		: base(options, canChangeOptions)
		{
		}

		public override bool Applies(MapMember mapMember)
		{
			// Also replaces the active editor, so the active editor follows the last map member
			// tested here.
			_maritimeEditor = InitEditor(mapMember);
			return _maritimeEditor?.Applies(mapMember) ?? false;
		}

		public override bool IsDefault
		{
			get { return false; }
		}

		public override bool SupportsMultiples
		{
			get { return true; }
		}

		public override bool IsDirty
		{
			get
			{
				// With no active editor, the tab reports itself as neither dirty nor valid.
				return _maritimeEditor?.IsDirty ?? false;
			}
		}

		public override bool IsValid
		{
			get
			{
				return _maritimeEditor?.IsValid ?? false;
			}
		}

		public override Task LoadFromFeaturesAsync()
		{
			if (Inspector == null)
				return Task.CompletedTask;

			MapMember mm = Inspector.MapMember;
			IReadOnlyList<long> oids = Inspector.OIDSet;
			bool isMMHighlighted = IsMapMemberHighlighted;
			// Reload is skipped for the same layer, loaded from features, when it stays
			// highlighted or the OID set has not changed.
			if (!_currentIsTemplate && _currentMapMember != null && _currentMapMember.Equals(mm))
			{
				// A skip happens when both the previous and the current load are highlighted, even
				// if the OIDs differ. When the layer is not highlighted, the OID sequences decide
				// instead.
				if (isMMHighlighted && _currentMMHighlighted == isMMHighlighted)
					return  Task.CompletedTask;

				if (_currentOids.SequenceEqual(oids))
					return Task.CompletedTask;
			}

			return QueuedTask.Run(async () =>
			{
				_maritimeEditor = InitEditor(mm);
				if (_maritimeEditor != null)
				{
					_maritimeEditor.Inspector = Inspector;
					// Loading completes before this task completes.
					await _maritimeEditor.LoadAttributesOrTemplateAsync(mm, oids, false);
					// Each load reuses the cached editor, so any earlier subscription is removed
					// before the handler is added.
					_maritimeEditor.PropertyChanged -= _maritimeEditor_PropertyChanged;
					_maritimeEditor.PropertyChanged += _maritimeEditor_PropertyChanged;

					NotifyPropertyChanged("S100AttributesEditor");
					NotifyPropertyChanged("S57AttributesEditor");
					NotifyPropertyChanged("IsS100Editor");
					NotifyPropertyChanged("IsS57Editor");
				}
				// Recorded even when no editor applies, so a repeat call for the same non-maritime
				// layer and OIDs is skipped.
				_currentMapMember = mm;
				_currentOids = oids;
				_currentMMHighlighted = isMMHighlighted;
				_currentIsTemplate = false;
			});
		}

		public bool SupportsTemplates
		{
			get { return true; }
		}

		public Task LoadFromTemplateAsync(bool onlyShowPrompts)
		{
			if (Inspector == null)
				return Task.CompletedTask;

			MapMember mm = Inspector.MapMember;
			IReadOnlyList<long> oids = Inspector.OIDSet;
			// An earlier template load of the same layer makes the template load a no-op.
			if (_currentIsTemplate && _currentMapMember != null && _currentMapMember.Equals(mm))
				return Task.CompletedTask;

			return QueuedTask.Run(async () =>
			{
				_maritimeEditor = InitEditor(mm);
				if (_maritimeEditor != null)
				{
					_maritimeEditor.Inspector = Inspector;
					await _maritimeEditor.LoadAttributesOrTemplateAsync(mm, oids, true);

					_maritimeEditor.PropertyChanged -= _maritimeEditor_PropertyChanged;
					_maritimeEditor.PropertyChanged += _maritimeEditor_PropertyChanged;

					NotifyPropertyChanged("S100AttributesEditor");
					NotifyPropertyChanged("S57AttributesEditor");
					NotifyPropertyChanged("IsS100Editor");
					NotifyPropertyChanged("IsS57Editor");
				}
				_currentMapMember = mm;
				_currentOids = oids;
				// Clearing highlight and marking template mode means the next feature load of the
				// same layer is not skipped.
				_currentMMHighlighted = false;
				_currentIsTemplate = true;
			});
		}

		public bool SupportsPromptAttributes
		{
			get { return true; }
		}

		public bool SupportsMerge
		{
			get { return true; }
		}

		public Task LoadFromMergeAsync(bool isMergingIntoNewFeature)
		{
			// A merge reuses the template load path with prompts off.
			return LoadFromTemplateAsync(false);
		}

		public bool HideRelationshipsForLayer
		{
			get => false;
			set {}
		}

		public override Task ApplyAsync()
		{
			return _maritimeEditor.ApplyAsync();
		}

		public override Task CancelAsync()
		{
			return _maritimeEditor.CancelAsync();
		}

		private IMaritimeEditor InitEditor(MapMember mapMember)
		{
			// S-100 is checked before S-57, so a member satisfying both checks gets the S-100
			// editor.
			if (MaritimeModule.CurrentModule.IsMaritimeS100MapMember(mapMember))
			{
				if (_s100Editor == null)
				{
					_s100Editor = new S100AttributesEditor();
				}
				return _s100Editor;
			}
			else if (MaritimeModule.CurrentModule.IsMaritimeS57MapMember(mapMember))
			{
				if (_s57Editor == null)
				{
					_s57Editor = new S57AttributesEditor();
				}
				return _s57Editor;
			}
			return null;
		}

		private void _maritimeEditor_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Only the dirty and valid states are relayed; the tab's own IsDirty and IsValid then
			// read them from the editor.
			if (e.PropertyName == "IsDirty")
			{
				NotifyPropertyChanged("IsDirty");
			}
			else if (e.PropertyName == "IsValid")
			{
				NotifyPropertyChanged("IsValid");
			}
		}
	}
}
