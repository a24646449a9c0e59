/*
 * Property page view model that, when initialized, reads the relationships of the single selected
 * project item and turns them into nested view models for display. InitializeAsync runs a chain of
 * guards and reports each failure through PushErrorMessage, and usually also through
 * RelationshipsStatus. It calls LoadChildren only when the fetched property set is non-null and
 * non-empty. LoadChildren pulls four preset keys out of each relationship's own property set. The
 * keys left over are shown separately under a "more properties" group.
 */
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Core;
using ESRI.ArcGIS.ItemIndex;
using System;
using System.Collections.ObjectModel;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using ArcGIS.Desktop.Internal.Catalog.Properties;
using ArcGIS.Desktop.Internal.Framework.Controls;
using ArcGIS.Desktop.Internal.DesktopService;

namespace ArcGIS.Desktop.Internal.Catalog.PropertyPages.Table
{
	internal class RelationshipsViewModel : ProjectItemPropertyPage
	{
		/// <summary>
		/// The first selected project item, captured during InitializeAsync once the selection
		/// checks pass.
		/// </summary>
		private ArcGIS.Desktop.Core.Item _projectItem;
		private bool _relationshipsAreLoaded;
		/// <summary>
		/// Starts as the loading message and is replaced by an error text when loading fails;
		/// success leaves it unchanged.
		/// </summary>
		private string _relationshipsStatus = Resources.LoadingMessage;
		/// <summary>
		/// Filled by LoadChildren with one entry per usable relationship. It is never cleared here,
		/// so each load appends to what is already there.
		/// </summary>
		private ObservableCollection<RelationshipInfoAndPropertiesViewModel> _children = new ObservableCollection<RelationshipInfoAndPropertiesViewModel>();

		#region "Constructors and Destructors"

		/// <summary>
		/// Initializes a new instance of the <see cref="RelationshipsViewModel"/> class.
		/// </summary>
		public RelationshipsViewModel()
		{
		}

		/// <summary>
		/// Finalizes an instance of the <see cref="RelationshipsViewModel"/> class.
		/// </summary>
		~RelationshipsViewModel()
		{
		}

		#endregion

		#region Binding Properties

		/// <summary>
		/// Gets or sets the children.
		/// </summary>
		public ObservableCollection<RelationshipInfoAndPropertiesViewModel> Children
		{
			get { return _children; }
			set
			{
				SetProperty(ref _children, value, () => Children);
			}
		}

		/// <summary>
		/// False from the start of InitializeAsync until LoadChildren has run; any failure path
		/// leaves it false.
		/// </summary>
		public bool RelationshipsAreLoaded
		{
			get
			{
				return _relationshipsAreLoaded;
			}
			set
			{
				SetProperty(ref _relationshipsAreLoaded, value, () => RelationshipsAreLoaded);
			}
		}

		public string RelationshipsStatus
		{
			get
			{
				return _relationshipsStatus;
			}
			set
			{
				SetProperty(ref _relationshipsStatus, value, () => RelationshipsStatus);
			}
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Method to asynchronously initialize the view.
		/// </summary>
		protected override async Task InitializeAsync()
		{
			try
			{
				await base.InitializeAsync();

				// Reset before the guards so that a repeated initialization reports not-loaded
				// until the new load finishes.
				RelationshipsAreLoaded = false;

				// no need for anything else, class base will disable everything
				if (!CanShowProperties)
					return;

				if (DataConnection == null)
				{
					PushErrorMessage(Resources.Error_CannotConnectToDatabase, true, false);
					return;
				}

				// Requires exactly one selected item, which is why index 0 is read below.
				if (ProjectItemManager == null || !IsSingleProjectItem)
				{
					Trace.WriteLine("--------> RelationshipsViewModel : Initialize failed, select one item only");
					return;
				}

				if (ProjectItemManager.ProjectItems == null || !IsProjectItemSelected)
				{
					Trace.WriteLine("--------> RelationshipsViewModel : Initialize failed, nothing is selected");
					return;
				}

				this._projectItem = ProjectItemManager.ProjectItems[0];

				if (this._projectItem == null)
				{
					Trace.WriteLine("--------> RelationshipsViewModel : Initialize failed, selected item is null");
					return;
				}

				// get the relationship properties
				INativePropertySet relationshipPropertySet = null;
				// The inner catch covers only the retrieval call; the outer catch handles
				// everything else with the same status text and trace output.
				try
				{
					relationshipPropertySet = await ItemInfoHelper.GetRelationshipsDisplayPropertiesCollectionFromItemInfoAsync(ProjectItem.ItemInfoValue);
				}
				catch (Exception ex)
				{
					RelationshipsStatus = Resources.Exception_RetrievingProperties;
					PushErrorMessage(RelationshipsStatus, true, false);

					Trace.WriteLine("--------> RelationshipsViewModel : Initialize failed, exception while retrieving relationships properties: \n");
					Trace.WriteLine("--- RelationshipsViewModel : begin ---");
					Trace.WriteLine(ex.Message);
					Trace.WriteLine("--- RelationshipsViewModel : end ---");
					return;
				}

				// A null set is reported with the unsupported-data-type message, and an empty set
				// with the does-not-participate message.
				if (relationshipPropertySet == null)
				{
					RelationshipsStatus = Resources.Error_UnsupportedDataType;
					PushErrorMessage(RelationshipsStatus, true, false);
					return;
				}
				if (relationshipPropertySet.Count() == 0)
				{
					RelationshipsStatus = Resources.Error_DoesNotParticipateInRelationship;
					PushErrorMessage(RelationshipsStatus, true, false);
					return;
				}

				LoadChildren(relationshipPropertySet);

				RelationshipsAreLoaded = true;
			}
			catch (Exception ex)
			{
				RelationshipsStatus = Resources.Exception_RetrievingProperties;
				PushErrorMessage(RelationshipsStatus, true, false);

				Trace.WriteLine("--------> RelationshipsViewModel : Initialize failed, exception while retrieving relationships properties: \n");
				Trace.WriteLine("--- RelationshipsViewModel : begin ---");
				Trace.WriteLine(ex.Message);
				Trace.WriteLine("--- RelationshipsViewModel : end ---");
			}

			// Reached only after a full load or through the outer catch; every early return above
			// skips this assignment.
			IsEnabled = true;
		}

		#endregion

		#region public Methods

		/// <summary>
		/// Treats each entry of propertySet as a relationship name mapped to its own nested
		/// property set. Entries with an empty name or a value that is not a property set are
		/// skipped; for example, three entries where one value is a string yield two children.
		/// </summary>
		public void LoadChildren(INativePropertySet propertySet)
		{
			if (propertySet == null)
				return;

			for (int i = 0; i < propertySet.Count(); i++)
			{
				string relName = String.Empty;
				object value;

				propertySet.GetKeyValue(i, out relName, out value);
				if (String.IsNullOrEmpty(relName) || value == null || !(value is INativePropertySet))
					continue;

				var relationshipInfo = (INativePropertySet)value;

				// get and remove the main (role/cardinality/etc) info from the props
				string role = String.Empty;
				// Each preset key is removed from the nested set so that LoadDisplayProperties on
				// the remaining keys does not list it again. This mutates the caller's nested
				// sets.
				if (relationshipInfo.ContainsKey("INFO_ROLE"))
				{
					// Convert.ToString turns a null value into an empty string.
					role = Convert.ToString(relationshipInfo.GetValue("INFO_ROLE"));
					relationshipInfo.RemoveKey("INFO_ROLE");
				}
				string relatedTo = String.Empty;
				if (relationshipInfo.ContainsKey("INFO_RELATED_TO"))
				{
					relatedTo = Convert.ToString(relationshipInfo.GetValue("INFO_RELATED_TO"));
					relationshipInfo.RemoveKey("INFO_RELATED_TO");
				}
				string cardinility = String.Empty;
				if (relationshipInfo.ContainsKey("INFO_CARDINALITY"))
				{
					cardinility = Convert.ToString(relationshipInfo.GetValue("INFO_CARDINALITY"));
					relationshipInfo.RemoveKey("INFO_CARDINALITY");
				}
				string type = String.Empty;
				if (relationshipInfo.ContainsKey("INFO_TYPE"))
				{
					type = Convert.ToString(relationshipInfo.GetValue("INFO_TYPE"));
					relationshipInfo.RemoveKey("INFO_TYPE");
				}


				// create and load the viewmodel
				var vm = new RelationshipInfoAndPropertiesViewModel();

				// Each relationship gets two groups: the four preset rows, and a named group that
				// wraps every remaining property.
				var presetDisplays = new DisplayPropertiesViewModel();
				var props = new RelationshipPropertiesViewModel();
				var otherDisplays = new DisplayPropertiesViewModel();

				// All four rows are added even when their key was absent, in which case the value
				// is an empty string.
				presetDisplays.Children.Add(new NameValuePairViewModel(Resources.Info_Role, role, true));
				presetDisplays.Children.Add(new NameValuePairViewModel(Resources.Info_RelatedTo, relatedTo, true));
				presetDisplays.Children.Add(new NameValuePairViewModel(Resources.Info_Cardinality, cardinility, true));
				presetDisplays.Children.Add(new NameValuePairViewModel(Resources.Info_Type, type, true));

				props.Name = Resources.MoreProperties;

				otherDisplays.LoadDisplayProperties(relationshipInfo);
				// Exposes the properties just loaded from the leftover keys as this group's
				// children.
				otherDisplays.Children = otherDisplays.DisplayProperties;

				props.Children.Add(otherDisplays);

				vm.Name = relName;
				vm.Children.Add(presetDisplays);
				vm.Children.Add(props);

				Children.Add(vm);

				// Raised after every appended relationship, in addition to the collection's own
				// add notifications.
				NotifyPropertyChanged("Children");
			}
		}

		#endregion
	}
}
