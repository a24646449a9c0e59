/*
 * Groups image support data view models of one ISD type under a name and a per-instance GUID. The
 * public constructor checks that the type is NITF or TFRD, that every supplied item is non-null
 * and that each item's ISDType matches it, and it throws otherwise. Readers get a fresh copy of
 * the list through ISDViewModels. Cleanup drops all references and marks the object as cleaned,
 * after which ISDViewModels and QuickView return empty results and Count and Name fall back to 0
 * and null.
 */
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.DataSourcesRaster.PulsarISD.SensorModel.CSM.ViewModels
{
	public class ISDViewModelCollection
	{
		#region Field data...
		/// <summary>
		/// Holds the collection's own references; callers only ever see copies, so outside code
		/// cannot add or remove items.
		/// </summary>
		protected List<ImageSupportDataViewModel> m_isdList = new List<ImageSupportDataViewModel>();

		protected string m_collectionName = ISDViewModelCnst.STR_ISD_SET;

		protected string m_isdType;

		/// <summary>
		/// Set once by Cleanup and never reset. It makes Cleanup run its body only once and makes
		/// ISDViewModels return an empty list afterwards.
		/// </summary>
		protected bool m_ISDViewModelCollectionCleaned = false;

		/// <summary>
		/// Created per instance, so two collections with the same name and items still have
		/// different identifiers.
		/// </summary>
		private System.Guid m_isdCollectionUniqueID = System.Guid.NewGuid();
		#endregion // Field data...

		#region Constructors...
		// As per csharp-07-1:
		//	1) Constructors should not accidentally reference destructed objects.
		//	2) If called after Dispose(bool), constructors should probably either
		//		a) not do anything or 
		//		b) throw an ObjectDisposedException.
		protected ISDViewModelCollection()
		{
		}

		// Full-fledged finalizable constructor...
		public ISDViewModelCollection(List<ImageSupportDataViewModel> aISDViewModelCollection, string aCollectionName, string aISDType)
		{
			// Null or whitespace-only arguments collapse to "". A blank name keeps the default
			// STR_ISD_SET, and a blank type fails the check below.
			string tmpStrVal = (aCollectionName != null) ? aCollectionName.Trim() : "";
			string tmpStrVal2 = (aISDType != null) ? aISDType.Trim() : "";

			if (
				(tmpStrVal2.CompareTo(ISDViewModelCnst.STR_SUPPORTED_ISD_RASTER_FORMAT_NITF) == 0) ||
				(tmpStrVal2.CompareTo(ISDViewModelCnst.STR_SUPPORTED_ISD_RASTER_FORMAT_TFRD) == 0)
			)
			{
				if (m_isdList != null)
				{
					m_isdType = tmpStrVal2;

					if (tmpStrVal.Length > 0)
					{
						m_collectionName = tmpStrVal;
					}

					bool properInputPara = true;

					if (aISDViewModelCollection != null)
					{
						ImageSupportDataViewModel tmpISDVM = null;
						string tmpISDType = null;

						// Stops at the first null item, item with a null type, or item whose type
						// differs. Items accepted before that point are added, but the exception
						// at the end still throws. A null list is allowed and gives an empty
						// collection.
						for (int i = 0; (i < aISDViewModelCollection.Count) && properInputPara; i++)
						{
							properInputPara = ((tmpISDVM = aISDViewModelCollection[i]) != null) && ((tmpISDType = tmpISDVM.ISDType) != null) && (tmpISDType.CompareTo(this.m_isdType) == 0);

							if (properInputPara)
							{
								m_isdList.Add(tmpISDVM);
							}
						}
					}

					// Success is the only way out without an exception; every failed check falls
					// through to the throw.
					if (properInputPara)
					{
						return;
					}
				}
			}

			throw new System.ArgumentException("ERROR: null/Invalid required input parameter(s).");
		}
		#endregion // Constructors...

		#region Member properties...

		public int Count
		{
			get => (m_isdList != null) ? m_isdList.Count : 0;
			private set { }
		}

		public string ISDType
		{
			get => m_isdType;
			private set { }
		}

		public List<ImageSupportDataViewModel> ISDViewModels
		{
			get
			{
				// Returns a shallow copy, so callers can change the returned list without touching
				// the collection, though the view models themselves are shared.
				List<ImageSupportDataViewModel> tmpList = new List<ImageSupportDataViewModel>();

				if ((tmpList != null) && !m_ISDViewModelCollectionCleaned && (m_isdList != null))
				{
					for (int i = 0; i < m_isdList.Count; i++)
					{
						tmpList.Add(m_isdList[i]);
					}
				}

				return tmpList;
			}
			private set { }
		}
		
		public string Name
		{
			// An empty collection reports no name (null) even when a name was given at
			// construction.
			get => ((m_isdList != null) && (m_isdList.Count > 0)) ? m_collectionName : null;
			private set { }
		}

		public string UniqueIdentifier
		{
			get => m_isdCollectionUniqueID.ToString();
			private set { }
		}
		#endregion // Member properties...

		#region Member methods...

		public void Cleanup()
		{
			if (!m_ISDViewModelCollectionCleaned)
			{
				m_collectionName = null;

				m_isdType = null;

				if (m_isdList != null)
				{
					// Sets each slot to null before clearing the list; the increment happens
					// inside the index expression.
					for (int i = 0; i < m_isdList.Count; m_isdList[i++] = null)
					{
					}

					m_isdList.Clear();

					m_isdList = null;
				}

				m_ISDViewModelCollectionCleaned = true;
			}
		}
		#endregion // Member methods...

		#region Quick view methods...
		/// <summary>
		/// File names of the current items; after Cleanup this is an empty array because
		/// ISDViewModels returns an empty list.
		/// </summary>
		public string[] QuickView => ISDViewModels.Select(f => f.ISDFileName).ToArray();
		#endregion // Quick view methods...
	}
}
