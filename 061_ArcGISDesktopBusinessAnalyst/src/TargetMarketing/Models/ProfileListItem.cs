/*
 * List entries for choosing a segmentation profile. The base item holds a title that raises change
 * notifications and an optional project profile. A create-new entry carries only a title. A
 * project-backed entry checks whether its profile is usable. Its constructor starts a refresh
 * without waiting for it, so IsValid reads false until that refresh completes on the CIM thread.
 */
using ArcGIS.Desktop.Catalog;
using ArcGIS.Desktop.BusinessAnalyst.Common.Tools.ElraVo;
using System.Threading.Tasks;
using ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.Common;
using ArcGIS.Desktop.Core;
using ArcGIS.Desktop.Framework.Contracts;

namespace ArcGIS.Desktop.BusinessAnalyst.TargetMarketing.Models
{
	internal class ProfileListItem : PropertyChangedBase
	{
		private string _title;

		public string Title
		{
			get => _title;
			set => SetProperty(ref _title, value);
		}

		public SegmentationProfileProjectItem Profile { get; protected set; }

		public ProfileListItem(string title)
		{
			Title = title;
		}
	}

	internal class ProfileListCreateNewItem : ProfileListItem
	{
		public ProfileListCreateNewItem(string title) :
			base(title)
		{
		}
	}

	internal class ProfileListProjectItem : ProfileListItem
	{
		private bool _isValid;

		public bool IsValid
		{
			get => _isValid;
			protected set => SetProperty(ref _isValid, value);
		}

		public static ProfileListProjectItem Create(SegmentationProfileProjectItem profileProjectItem)
		{
			return new ProfileListProjectItem(profileProjectItem);
		}

		public ProfileListProjectItem(SegmentationProfileProjectItem profile)
			: base(profile?.Title)
		{
			Profile = profile;
			IsValid = false;
			_ = RefreshAsync();
		}

		public async Task RefreshAsync()
		{
			await ThreadTools.RunInCIMThreadAsync(() =>
			{
				Profile?.Refresh();
				// The item is valid only if the profile is not flagged invalid and its file loads.
				IsValid = !(Profile?.IsInvalid ?? false) && CanLoadProfile();
			});

			// Any exception thrown while loading means false; the loaded document itself is
			// discarded.
			bool CanLoadProfile()
			{
				try
				{
					SegmentationProfile.LoadDocumentFromFile(Profile?.Path);
				}
				catch
				{
					return false;
				}

				return true;
			}
		}
	}
}
