/*
 * Groups NITF image support data view models into one named collection whose ISD type is the NITF
 * raster format. The constructor stores only entries whose ISDType equals that format and throws
 * on the first entry that does not. ISDNITFViewModels hands the stored entries back as a fresh
 * list typed to ISDViewModelNITF.
 */
using System;
using System.Collections.Generic;

namespace ArcGIS.Desktop.DataSourcesRaster.PulsarISD.SensorModel.CSM.ViewModels
{
    public class
    ISDViewModelNITFCollection : ISDViewModelCollection
    {
        //
        // default, non-public constructor (not allowed)
        //
        protected
        ISDViewModelNITFCollection()
            : base()
        {
        }

        //
        // primary constructor for creating an image support isd collection
        //
        public ISDViewModelNITFCollection(
             List<ISDViewModelNITF>      aISDViewModelNITFCollection
            ,string                      aCollectionName
        )
        {
            // A null or blank name leaves m_collectionName unchanged; otherwise the trimmed name
            // is used.
            string
            collectionName = (aCollectionName != null) ? aCollectionName.Trim() : "";

            if (collectionName.Length > 0)
            {
                m_collectionName = collectionName;
            }

            m_isdType = ISDViewModelCnst.STR_SUPPORTED_ISD_RASTER_FORMAT_NITF;

            bool
            isSuccess = true;

            if (aISDViewModelNITFCollection != null)
            {
                ImageSupportDataViewModel
                aIsdVM = null;

                string
                aIsdType = null;

                // The loop stops at the first null entry, entry with a null ISDType, or entry of
                // another type, and the constructor then throws; entries before it have already
                // been added to m_isdList. A null or empty input list is accepted and gives an
                // empty collection.
                for (int indexNitfISDs = 0;
                     indexNitfISDs < aISDViewModelNITFCollection.Count && isSuccess;
                     indexNitfISDs++)
                {
                    ISDViewModelNITF
                    nitfISD = aISDViewModelNITFCollection[indexNitfISDs];

                    if ((nitfISD != null) && ((aIsdType = (aIsdVM = nitfISD).ISDType) != null))
                        isSuccess = (aIsdType.CompareTo(m_isdType) == 0);
                    else
                        isSuccess = false;

                    if (isSuccess)
                        m_isdList.Add(aIsdVM);
                }
            }

            if (isSuccess)
                return;

            throw new ArgumentException("ERROR: null/Invalid required input parameter(s).");
        }

        public
        List<ISDViewModelNITF>
        ISDNITFViewModels
        {
            // Each read builds a new list, which is empty after the collection is cleaned up or
            // when m_isdList is null. The as cast turns any stored entry that is not an
            // ISDViewModelNITF into a null item.
            get
            {
                List<ISDViewModelNITF>
                nitfISDVMs = new List<ISDViewModelNITF>();

                if ((nitfISDVMs != null)            &&
                    !m_ISDViewModelCollectionCleaned &&
                    (m_isdList != null)
                   )
                {
                    for (int indexISDVM = 0;
                         indexISDVM < m_isdList.Count;
                         indexISDVM++
                    )
                    {
                        nitfISDVMs.Add(m_isdList[indexISDVM] as ISDViewModelNITF);
                    }
                }

                return nitfISDVMs;
            }

            private set
            {
            }
        }
    }
}
