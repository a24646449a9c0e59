/*
 * Abstract WPF-facing base for one image support data file: it checks the file with
 * ISDModelFactory, keeps its full path, short name and type, and forwards segment, sensor and
 * mensuration queries to an ImageSupportDataModel that derived classes attach through SetISDModel.
 * Each query returns a neutral value (null, -1, false or STR_UPPER_UNKNOWN) when no model is
 * attached. Cleanup clears the state and calls the derived DeleteISDModel exactly once, whether
 * reached through Dispose or the finalizer. Derived classes also provide the context menu of
 * allowed operations and raise property changes through OnPropertyChanged.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Controls;
using System.Windows.Input;
using PulsarISD.SensorModel.CSM.Model;

namespace ArcGIS.Desktop.DataSourcesRaster.PulsarISD.SensorModel.CSM.ViewModels
{
	public abstract class ImageSupportDataViewModel : IDisposable, INotifyPropertyChanged
	{
		#region Field data...

		protected string m_isdType = ISDViewModelCnst.STR_UPPER_UNKNOWN;

		protected bool m_isValid;

		protected ImageSupportDataModel m_ISDModel;

		protected int m_msCount;
		/// <summary>
		/// Starts at the factory's highest disconnected level until a caller sets a marking.
		/// </summary>
		private string m_securityMarking = ISDModelFactory.GetHighestDisconnectedLevel();

		protected string m_fqISDFileName;
		protected string m_isdFileName;

		/// <summary>
		/// Guards Cleanup so it runs once, and blocks SecurityMarking updates after cleanup.
		/// </summary>
		private bool m_ImageSupportDataViewModelCleaned = false;
		private System.Guid m_isdViewModelUniqueID = System.Guid.NewGuid();
		#endregion // Field data...

		#region Constructors...
		// As per csharp-07-1:
		//	1) Constructors should not accidentally reference destructed objects.
		//	2) If called after Dispose(bool), constructors should probably either
		//		a) not do anything or
		//		b) throw an ObjectDisposedException.
		protected ImageSupportDataViewModel()
		{
		}

		// Full-fledged finalizable constructor...
		protected ImageSupportDataViewModel(string aFqISDFielName)
		{
			// A null or blank path leaves foundProperISDFileName false and leads to the
			// ArgumentException below.
			string tmpTestStr = (aFqISDFielName != null) ? aFqISDFielName.Trim() : "";
			bool foundProperISDFileName = false;

			if (tmpTestStr.Length > 0)
			{
				// The factory returns the ISD type string for a supported file, and null or ""
				// otherwise. That non-empty string becomes m_isdType, which ISDViewModelCollection
				// compares against its own type.
				string tmpStrVal = ISDModelFactory.IsSupportedISDFile(tmpTestStr);

				if ((tmpStrVal != null) && (tmpStrVal.Length > 0)) // This is CSM-supported ISD file
				{
					this.m_fqISDFileName = tmpTestStr;
					this.m_isdType = tmpStrVal;

					FileInfo tmpFileInfo = new FileInfo(m_fqISDFileName);
					// Keeps only the last path component for display, for example
					// "C:\data\img.ntf" becomes "img.ntf", and falls back to a fixed caption when
					// that component is empty.
					if (((m_isdFileName = tmpFileInfo.Name) == null) || (m_isdFileName.Length == 0))
					{
						m_isdFileName = ISDViewModelCnst.STR_ISD_NITF_UNKNOWN_FILE_NAME;
					}

					foundProperISDFileName = true;
				}
			}

			if (!foundProperISDFileName) // This is invalid ISD file
			{
				throw new ArgumentException("ERROR: Invalid input Image Support Data (ISD) file name, the file doesn't exist, or it is not a CSM-supported ISD file.");
			}
		}
		#endregion // Constructors...

		#region Destructors...

		/// <summary>
		/// Runs only when Dispose was not called, because Dispose suppresses finalization; it then
		/// calls the derived DeleteISDModel from the finalizer thread.
		/// </summary>
		~ImageSupportDataViewModel()
		{
			if (!m_ImageSupportDataViewModelCleaned)
			{
				Cleanup();
			}
		}
		#endregion // Destructors...

		#region Member properties...

		public string FullyQualifiedISDFileName
		{
			get => m_fqISDFileName;
			private set { }
		}

		public string ImageFileHighestSecurityMarking
		{
			get => ((m_ISDModel == null) ? ISDViewModelCnst.STR_UPPER_UNKNOWN : m_ISDModel.GetHighestSecurityClassificationMarking());
			private set { }
		}

		public List<string> ImageFileSecurityMarkingList
		{
			get
			{
				// Falls back to a one-element list holding STR_UPPER_UNKNOWN when there is no
				// model or the model reports no markings, so callers never get null or an empty
				// list.
				List<string> tmpList = ((m_ISDModel != null) ? m_ISDModel.GetAllSecurityClassificationMarkings() : null);

				if ((tmpList != null) && (tmpList.Count > 0))
				{
					return tmpList;
				}

				List<string> tmpList2 = new List<string>();

				if (tmpList2 != null)
				{
					tmpList2.Add(ISDViewModelCnst.STR_UPPER_UNKNOWN);
				}

				return tmpList2;
			}

			private set { }
		}

		public string ISDFileName
		{
			get => m_isdFileName;
			private set { }
		}

		public ImageSupportDataModel ISDModel
		{
			get => m_ISDModel;
			private set { }
		}

		public string ISDType
		{
			get => m_isdType;
			private set { }
		}

		public bool IsValid
		{
			get => m_isValid;
			private set { }
		}

		public int NumberOfImageSegments
		{
			get => (m_ISDModel != null) ? m_ISDModel.GetNumOfImageSegments() : 0;
			private set { }
		}

		public string SecurityMarking
		{
			get => m_securityMarking;
			set
			{
				// Null, blank or post-cleanup values are ignored silently, keeping the previous
				// marking.
				if (!m_ImageSupportDataViewModelCleaned)
				{
					string tmpStrVal = (value != null) ? value.Trim() : "";

					if (tmpStrVal.Length > 0)
					{
						m_securityMarking = tmpStrVal;
					}
				}
			}
		}

		public string UniqueIdentifier
		{
			get => m_isdViewModelUniqueID.ToString();
			private set { }
		}

		public string XmlFormattedISDMetadataString
		{
			get
			{
				// Returns null when cleaned, when there is no model, when serialization throws, or
				// when it yields an empty string; callers cannot tell these cases apart.
				if (!m_ImageSupportDataViewModelCleaned && (m_ISDModel != null))
				{
					try
					{
						string tmpStr2 = m_ISDModel.Serialize();

						if ((tmpStr2 != null) && (tmpStr2.Length > 0))
						{
							return tmpStr2;
						}
					}
					catch (Exception)
					{
					}
				}

				return null;
			}
			private set { }
		}
		#endregion // Member properties...

		#region Member methods...
		protected abstract void DeleteISDModel();

		protected virtual void Cleanup()
		{
			if (!m_ImageSupportDataViewModelCleaned)
			{
				m_fqISDFileName = null;

				m_isdType = null;

				m_isValid = false;

				m_msCount = 0;

				m_securityMarking = null;

				// Lets the derived class release its model after the base fields are cleared and
				// before the cleaned flag is set.
				DeleteISDModel();

				m_ImageSupportDataViewModelCleaned = true;
			}
		}

		/// <summary>
		/// Saturates at zero: calling it when the count is 0 returns 0 rather than going negative.
		/// </summary>
		public int DecreaseMSCount()
		{
			if (m_msCount > 0)
			{
				m_msCount--;
			}

			return m_msCount;
		}

		/// <summary>
		/// Virtual so derived classes can extend disposal; GC.SuppressFinalize runs even when
		/// already cleaned, so the finalizer never runs after Dispose.
		/// </summary>
		public virtual void Dispose()
		{
			if (!m_ImageSupportDataViewModelCleaned)
			{
				Cleanup();
			}

			GC.SuppressFinalize(this);
		}

		public virtual string GetImageIdentifier(int aImageSegmentIdx)
		{
			return (aImageSegmentIdx >= 0) && (m_ISDModel != null) ? m_ISDModel.GetImageIdentifier(aImageSegmentIdx) : null;
		}

		public virtual int GetImageSegmentIndex(string aUniqueImageSegmentID)
		{
			return (aUniqueImageSegmentID != null) && (m_ISDModel != null) ? m_ISDModel.GetImageSegmentIndex(aUniqueImageSegmentID) : -1;
		}

		public virtual bool GetMensurationCapabilities(
			ref bool aErrorPropagationCapable,
			ref bool aMonoscopicMensurationCapable,
			ref bool aMultiscopicMensurationCapable,
			ref bool aShadowMensurationCapable,
			ref bool aStereoscopicMensurationCapable,
			int aImageSegment,
			string aSensorModel
		)
		{
			if (m_ISDModel != null)
			{
				return m_ISDModel.GetMensurationCapabilities(
					ref aErrorPropagationCapable,
					ref aMonoscopicMensurationCapable,
					ref aMultiscopicMensurationCapable,
					ref aShadowMensurationCapable,
					ref aStereoscopicMensurationCapable,
					aImageSegment,
					aSensorModel
				);
			}

			// With no model, all five flags are forced to false so callers never read stale
			// values.
			aErrorPropagationCapable = false;
			aMonoscopicMensurationCapable = false;
			aMultiscopicMensurationCapable = false;
			aShadowMensurationCapable = false;
			aStereoscopicMensurationCapable = false;

			return false;
		}

		public virtual bool GetMensurationCapabilities(
			ref bool aErrorPropagationCapable,
			ref bool aMonoscopicMensurationCapable,
			ref bool aMultiscopicMensurationCapable,
			ref bool aShadowMensurationCapable,
			ref bool aStereoscopicMensurationCapable,
			string aImageSegmentID,
			string aSensorModel
		)
		{
			if (m_ISDModel != null)
			{
				return m_ISDModel.GetMensurationCapabilities(
					ref aErrorPropagationCapable,
					ref aMonoscopicMensurationCapable,
					ref aMultiscopicMensurationCapable,
					ref aShadowMensurationCapable,
					ref aStereoscopicMensurationCapable,
					aImageSegmentID,
					aSensorModel
				);
			}

			aErrorPropagationCapable = false;
			aMonoscopicMensurationCapable = false;
			aMultiscopicMensurationCapable = false;
			aShadowMensurationCapable = false;
			aStereoscopicMensurationCapable = false;

			return false;
		}

		public bool GetSensorModelsOfImageSegment(
			int aImageSegmentIdx,
			List<string> aPluginDLLNames,
			List<string> aSensorModels
		)
		{
			if ((m_ISDModel != null) && (aImageSegmentIdx >= 0))
			{
				// A null argument is replaced only inside this call; results are visible to the
				// caller only through the lists it passed in.
				_ = aPluginDLLNames ?? (aPluginDLLNames = new List<string>());
				_ = aSensorModels ?? (aSensorModels = new List<string>());

				if ((aPluginDLLNames != null) && (aSensorModels != null))
				{
					// Both lists are emptied before the model fills them, so leftover entries from
					// an earlier call never mix with new results.
					aPluginDLLNames.Clear();
					aSensorModels.Clear();

					return m_ISDModel.GetSensorModelsOfImageSegment(aImageSegmentIdx, aPluginDLLNames, aSensorModels);
				}
			}

			return false;
		}

		public virtual string GetSensorTypeOfImageSegment(string aImageUniqueID)
		{
			return (aImageUniqueID != null) && (m_ISDModel != null) ? m_ISDModel.GetSensorType(aImageUniqueID) : ISDViewModelCnst.STR_UPPER_UNKNOWN;
		}

		public virtual string GetSensorType(int aImageSegmentIdx)
		{
			return (aImageSegmentIdx >= 0) && (m_ISDModel != null) ? m_ISDModel.GetSensorType(aImageSegmentIdx) : ISDViewModelCnst.STR_UPPER_UNKNOWN;
		}

		public int IncreaseMSCount()
		{
			m_msCount++;

			return m_msCount;
		}

		public bool IsCloudCoverImageSegment(int aImgSegment)
		{
			return (aImgSegment >= 0) && (m_ISDModel != null) ? m_ISDModel.IsCloudCoverImageSegment(aImgSegment) : false;
		}


		public void OnPropertyChanged(string aPropName)
		{
			try
			{
				PropertyChangedEventHandler tmpEventHandler = this.PropertyChanged;

				// Raises the event only for a non-empty name that matches a public property of the
				// runtime type, found by reflection; a misspelled name is dropped silently. Any
				// exception, including one from a handler, is swallowed.
				if ((aPropName != null) && (aPropName.Length > 0) &&
					(GetType().GetProperty(aPropName) != null) &&
					(tmpEventHandler != null)
				)
				{
					tmpEventHandler(this, new PropertyChangedEventArgs(aPropName));
				}
			}
			catch (Exception) // Consume the exception...
			{
			}
		}
		#endregion // Member methods...

		#region INotifyPropertyChanged members...
		public event PropertyChangedEventHandler PropertyChanged;
		#endregion // INotifyPropertyChanged members...

		#region Abstract methods...

		public abstract ContextMenu AllowedOperations
		{
			get; protected set;
		}

		public abstract void FireAllowedOperationsPropertyChangedEvent();

		/// <summary>
		/// Derived classes build the context menu from these caption-to-command pairs, using
		/// captions such as the OPER_NITF_* constants.
		/// </summary>
		public abstract bool SetAllowedOperations(Dictionary<string, ICommand> aAllowedOperations);

		protected abstract bool SetISDModel(ImageSupportDataModel aISDModel);
		#endregion // Abstract methods...
	}
}
