/*
 * Defines view-model containers that check their inputs in the constructor and then hand out fresh
 * lists on each property read. TREViewModelCollection groups named TRE view models, shows them as
 * child data fields and builds "tag (name)" summary strings. SensorModelInfoViewModel holds a
 * trimmed sensor model name and container DLL name. ISDViewModelTFRDCollection accepts only items
 * whose ISDType matches the TFRD format constant. The empty private setters make these properties
 * read-only to callers.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace ArcGIS.Desktop.DataSourcesRaster.PulsarISD.SensorModel.CSM.ViewModels
{
	public sealed class TREViewModelCollection : IDataFieldViewModel, ITREViewModel
	{
		private TREViewModelCollection()
		{
			// Disallow creation w/o valid parameter(s).
		}

		/// <summary>
		/// A null or empty list, a blank trimmed name or any null element throws ArgumentException,
		/// so a built collection always holds only non-null items.
		/// </summary>
		public TREViewModelCollection(List<TREViewModel> aTreVMs, string aName)
		{
			m_name = aName == null ? "" : aName.Trim();
			if (aTreVMs == null || aTreVMs.Count == 0)
				throw new ArgumentException("ERROR: Invalid input parameter(s).");

			if ((m_TREViewModels = (new List<TREViewModel>())) == null || m_name.Length == 0)
				throw new ArgumentException("ERROR: Invalid input parameter(s).");

			m_TREViewModels.Clear();

			var bSuccess = true;
			// The loop stops at the first null element, and the throw below then rejects the whole
			// list.
			for (var i = 0; i < aTreVMs.Count && bSuccess; i++)
				if (bSuccess = aTreVMs[i] != null)
					m_TREViewModels.Add(aTreVMs[i]);

			if (bSuccess)
				return;

			throw new ArgumentException("ERROR: Invalid input parameter(s).");
		}

		public int Count
		{
			get { return m_TREViewModels == null ? 0 : m_TREViewModels.Count; }
			private set { }
		}

		public string DataFieldName
		{
			get { return Name; }
			private set { }
		}

		public List<IDataFieldViewModel> DataFieldViewModelSubdataset
		{
			// Builds a new list on each read; the null result for a null element cannot arise,
			// since the constructor rejects null items.
			get
			{
				var bSuccess = true;
				var dataFieldVMsSubDataset = new List<IDataFieldViewModel>();
				if (m_TREViewModels != null && m_TREViewModels.Count > 0 && dataFieldVMsSubDataset != null)
				{
					IDataFieldViewModel idfVM = null;
					for (var i = 0; i < m_TREViewModels.Count && bSuccess; i++)
					{
						var trevm = m_TREViewModels[i];
						idfVM = trevm;
						if (bSuccess = trevm != null)
							dataFieldVMsSubDataset.Add(idfVM);
						idfVM = null;
					}
				}

				return (bSuccess ? dataFieldVMsSubDataset : null);
			}

			private set { }
		}

		public string Name
		{
			get { return m_name; }
			private set { }
		}

		public List<TREViewModel> TREViewModels
		{
			get
			{
				// A new list on each read, so callers can change it without touching the stored
				// items.
				var treViewModels = new List<TREViewModel>();
				if (m_TREViewModels != null &&
					m_TREViewModels.Count > 0 &&
					treViewModels != null)
				{
					for (var i = 0; i < m_TREViewModels.Count; i++)
						treViewModels.Add(m_TREViewModels[i]);
				}

				return treViewModels;
			}

			private set { }
		}

		public string[] QuickView
		{
			get
			{
				// Each entry reads "{TreCERETAG} ({TreName})", in the stored order.
				var quickView =
					from l in TREViewModels
					select string.Format("{0} ({1})", l.TreCERETAG, l.TreName);

				return (quickView == null ? null : quickView.ToArray());
			}
		}

		private List<TREViewModel> m_TREViewModels = null;
		private string m_name = null;
	}
	public class SensorModelInfoViewModel
	{
		private SensorModelInfoViewModel()
		{
			// Disallow creation w/o valid parameter(s).
		}

		public SensorModelInfoViewModel(string aContainerDLLName, string aSensorModelName)
		{
			// Both names are trimmed; a blank sensor model name throws, while a blank DLL name
			// leaves ContainerDLLName null.
			var containerDLLName = (aContainerDLLName != null ? aContainerDLLName.Trim() : "");
			var sensorModelName = (aSensorModelName != null ? aSensorModelName.Trim() : "");
			if (sensorModelName.Length == 0)
				throw new System.ArgumentException("ERROR: Invalid/null input sensor model name.");
			else
			{
				m_sensorModelName = sensorModelName;
				if (containerDLLName.Length > 0) m_containerDLLName = containerDLLName;
			}
		}

		public string ContainerDLLName
		{
			get { return m_containerDLLName; }
			private set { }
		}

		public string SensorModelName
		{
			get { return m_sensorModelName; }
			private set { }
		}

		private string m_containerDLLName = null;
		private string m_sensorModelName = null;
	}
	public abstract class ISDViewModelTFRD : ImageSupportDataViewModel
	{
		protected ISDViewModelTFRD()
		{
		}
	}
	public class ISDViewModelTFRDCollection : ISDViewModelCollection
	{
		protected ISDViewModelTFRDCollection()
		{
		}

		public ISDViewModelTFRDCollection(List<ISDViewModelTFRD> aISDViewModelTFRDCollection, string aCollectionName)
		{
			// A blank trimmed name leaves m_collectionName as it was instead of storing "".
			var collectionName = (aCollectionName == null ? "" : aCollectionName.Trim());
			if (collectionName.Length > 0) m_collectionName = collectionName;

			m_isdType = ISDViewModelCnst.STR_SUPPORTED_ISD_RASTER_FORMAT_TFRD;

			var bSuccess = true;
			// A null list is accepted and yields an empty collection; otherwise every item must be
			// non-null with an ISDType equal to the TFRD constant, or the constructor throws.
			if (aISDViewModelTFRDCollection != null)
			{
				ImageSupportDataViewModel isdViewModel = null; string isdType = null;
				for (var i = 0; i < aISDViewModelTFRDCollection.Count && bSuccess; i++)
				{
					var isdTFRDViewModel = aISDViewModelTFRDCollection[i];
					isdViewModel = isdTFRDViewModel;
					if (bSuccess = (isdTFRDViewModel != null && (isdType = isdViewModel.ISDType) != null && isdType.CompareTo(m_isdType) == 0))
						m_isdList.Add(isdViewModel);
				}
			}

			if (bSuccess)
				return;

			throw new ArgumentException("ERROR: NULL/Invalid required input parameter(s).");
		}

		public List<ISDViewModelTFRD> ISDTFRDViewModels
		{
			get
			{
				var isdTFRDViewModelCollection = new List<ISDViewModelTFRD>();
				// Once the collection has been marked cleaned the result is always empty;
				// otherwise each stored item is cast with "as", so a non-TFRD item would appear as
				// null.
				if (isdTFRDViewModelCollection != null && !m_ISDViewModelCollectionCleaned && m_isdList != null)
				{
					for (var i = 0; i < m_isdList.Count; i++)
						isdTFRDViewModelCollection.Add(m_isdList[i] as ISDViewModelTFRD);
				}

				return isdTFRDViewModelCollection;
			}

			private set { }
		}
	}
}
