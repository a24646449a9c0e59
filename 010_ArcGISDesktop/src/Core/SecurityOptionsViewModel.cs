/*
 * An options page that edits hyperlink settings through a control-access object obtained from a
 * module looked up by id. The first read of HyperlinkControlAccess creates that object.
 * InitializeAsync gives it a callback that copies its modified state into the page's IsModified.
 * On CommitAsync, the changes are committed and a SecurityOptionsChangedEvent is published, but
 * only when something was modified.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using ArcGIS.Desktop.Framework;
using ArcGIS.Desktop.Framework.Contracts;
using ArcGIS.Desktop.Internal.Core.Utilities;
using Page = ArcGIS.Desktop.Framework.Contracts.Page;

namespace ArcGIS.Desktop.Core;

internal class SecurityOptionsViewModel : Page
{
  private RelayCommand _showHelpCmd;

	private static IInternalHyperlinkAccess _hyperlinkAccess;

	public static IInternalHyperlinkAccess HyperlinkAccess
	{
		get
		{
			// The field is static, so the module lookup runs once and every page instance shares
			// one access object.
			if (_hyperlinkAccess == null)
			{
				_hyperlinkAccess = (FrameworkApplication.FindModule("esri_editing_EditingModule") as ArcGIS.Desktop.Internal.Core.IInternalEditingModule).HyperlinkAccess;
			}
			return _hyperlinkAccess;
		}
	}

	public IInternalHyperlinkControlAccess HyperlinkControlAccess
	{
		get
		{
			if (_hyperlinkControlAccess == null)
			{
				_hyperlinkControlAccess = HyperlinkAccess.CreateHyperlinkControlAccess();
			}
			return _hyperlinkControlAccess;
		}
		set
		{
			SetProperty(ref _hyperlinkControlAccess, value, nameof(HyperlinkControlAccess));
		}
	}

	protected internal override Task InitializeAsync()
	{
		// Each change reported by the control re-reads its modified flag into the page.
		HyperlinkControlAccess.Initialize(delegate
		{
			UpdateModified();
		});
		return base.InitializeAsync();
	}

	protected internal override Task CommitAsync()
	{
		// Changed areas are OR-ed into flags, so the event is skipped when the value stays None.
		SecurityOptionChanges securityOptionChanges = SecurityOptionChanges.None;
		if (HyperlinkControlAccess.IsModified)
		{
			securityOptionChanges |= SecurityOptionChanges.Hyperlinks;
			HyperlinkControlAccess.Commit();
		}
		if (securityOptionChanges != 0)
		{
			SecurityOptionsChangedEvent.Publish(securityOptionChanges);
		}
		return base.CommitAsync();
	}

	private void UpdateModified()
	{
		IsModified = HyperlinkControlAccess.IsModified;
	}

	private IInternalHyperlinkControlAccess _hyperlinkControlAccess;

	public ICommand ShowHelpCmd
	{
		get
		{
			// Created on first read and reused afterwards; its can-execute check always returns
			// true.
			return this._showHelpCmd ?? (this._showHelpCmd = new RelayCommand(() =>
			{
				ArcGIS.Desktop.Framework.FrameworkApplication.ShowHelpTopic("120004173");
			}, () => true, false, false));
		}
	}
  
}
