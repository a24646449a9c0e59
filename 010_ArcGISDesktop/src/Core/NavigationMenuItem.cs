/*
 * Represents one entry in a navigation menu, built from an item type ID, display text and a
 * navigable flag. The public constructor picks the entry's icon from application resources
 * according to the type ID. Text and IsEnabled raise PropertyChanged when set, and ToString
 * returns Text.
 */
using System;
using System.Windows.Media;
using ArcGIS.Desktop.Framework.Dialogs;
using ArcGIS.Desktop.Framework.Contracts;
using System.ComponentModel;
using ArcGIS.Desktop.Framework;


namespace ArcGIS.Desktop.Core
{
	internal class NavigationMenuItem : INotifyPropertyChanged
	{
		/// <summary>
		/// Leaves every field at its default and never calls SetImage, so Image stays null. Derived
		/// types cannot assign Image because its setter is private.
		/// </summary>
		protected NavigationMenuItem() { }

		public NavigationMenuItem(string browseItemTypeID, string text, bool isNavigable = true )
		{
			_itemTypeID = browseItemTypeID;
			_text = text;
			_isNavigable = isNavigable;
			// Must run after _itemTypeID is assigned, because SetImage switches on that field.
			SetImage();
		}

		#region Properties

		public ViewName NavViewName { get; set; }

		private string _text;
		public string Text
		{
			get { return _text; }
			set
			{
				_text = value;
				OnNotifyPropertyChanged("Text");
			}
		}

		/// <summary>
		/// Protected so derived types can change it; it has no public setter.
		/// </summary>
		protected bool _isNavigable;
		public bool IsNavigable
		{
			get { return _isNavigable; }
		}

		private string _itemTypeID;
		/// <summary>
		/// SetImage reads the backing field, not this property, so an override does not change the
		/// chosen icon.
		/// </summary>
		public virtual string ItemTypeID
		{
			get { return _itemTypeID; }
		}

		public ImageSource Image { get; private set; }

		private bool _isEnabled = true;
		public bool IsEnabled
		{
			get { return _isEnabled; }
			set
			{
				_isEnabled = value;
				OnNotifyPropertyChanged("IsEnabled");
			}
		}
		#endregion

		#region Events

		public event PropertyChangedEventHandler PropertyChanged;

		private void OnNotifyPropertyChanged(String propName)
		{
			if (this.PropertyChanged != null)
				this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
		}
		#endregion

		#region Overrides
		public override string ToString()
		{
			return Text;
		}
		#endregion

		/// <summary>
		/// Each known type ID maps to one resource key. Any other ID, including null, falls to the
		/// default case and gets the same icon as user content. WPF's FindResource throws if a key
		/// is missing, and the as cast yields null when the resource is not an ImageSource.
		/// </summary>
		private void SetImage()
		{
			switch (_itemTypeID)
			{
				case "esri_browsePlaces_Online_UserContent":
					Image = System.Windows.Application.Current.FindResource("ViewGalleryUser24") as ImageSource;
					break;
				case "esri_browsePlaces_Online_MyFavorites":
					Image = System.Windows.Application.Current.FindResource("ViewGalleryFavorites24") as ImageSource;
					break;
				case "esri_browsePlaces_Online_UserGroups":
					Image = System.Windows.Application.Current.FindResource("ViewGalleryGroup24") as ImageSource;
					break;
				case "esri_browsePlaces_Online_MyOrganization":
					Image = System.Windows.Application.Current.FindResource("ViewGalleryOrganization24") as ImageSource;
					break;
				case "esri_browsePlaces_Online_FeaturedItems":
					Image = System.Windows.Application.Current.FindResource("ViewGalleryAllOnline24") as ImageSource;
					break;
				case "esri_browsePlaces_OnlineLivingAtlasPlace":
					Image = System.Windows.Application.Current.FindResource("ViewGalleryLivingAtlas24") as ImageSource;
					break;
				case "esri_browsePlaces_Favorites":
					Image = System.Windows.Application.Current.FindResource("MyFavorites32") as ImageSource;
					break;
				case "esri_browsePlaces_SystemFavorites":
					Image = System.Windows.Application.Current.FindResource("OrganizationFavorites32") as ImageSource;
					break;
				default:
					Image = System.Windows.Application.Current.FindResource("ViewGalleryUser24") as ImageSource;
					break;

			}
		}
	}
}
