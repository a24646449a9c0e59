/*
 * Groups several NITFStdDataSegmentViewModel objects of one type under a shared name and type, and
 * exposes them through the same INITFStdDataSegmentViewModel interface as a single segment. The
 * constructor checks and copies the input list, then sets the name, and the members are afterwards
 * handed out only through new lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;



namespace ArcGIS.Desktop.DataSourcesRaster.PulsarISD.SensorModel.CSM.ViewModels
{
  public sealed class NITFStdDataSegmentViewModelCollection : INITFStdDataSegmentViewModel
  {
    private List<NITFStdDataSegmentViewModel> m_nitfStdDataSegmentViewModels = null;
    private string m_name = null;
    private string m_type = null;

    private NITFStdDataSegmentViewModelCollection()
    {
    }

    /// <summary>
    /// Requires a non-empty list with no nulls and every trimmed Type equal to the first entry's trimmed
    /// Type; otherwise it throws ArgumentException.
    /// </summary>
    public NITFStdDataSegmentViewModelCollection(List<NITFStdDataSegmentViewModel> aNITFStdDataSegmentVMs, 
                                                 string aName)
    {
      if ((aNITFStdDataSegmentVMs != null) && (aNITFStdDataSegmentVMs.Count > 0))
      {
        if ((m_nitfStdDataSegmentViewModels = new List<NITFStdDataSegmentViewModel>()) != null)
        {
          m_nitfStdDataSegmentViewModels.Clear();

          // format argument type
          //
          if (aNITFStdDataSegmentVMs[0] != null)
          {
            if ((m_type = aNITFStdDataSegmentVMs[0].Type) != null)
            {
              m_type = m_type.Trim();
            }
          }


          // The first entry's trimmed Type is the reference; if it is null, empty or whitespace,
          // aValid starts false, the loop never runs and the constructor throws.
          bool aValid = ((m_type != null) && (m_type.Length > 0)) ? (true) 
                                                                  : (false);
          string aVMType = null;
          for (int i = 0; ((i < aNITFStdDataSegmentVMs.Count) && (aValid == true)); i++)
          {
            // The comparison uses the trimmed Type of each entry against the trimmed first Type,
            // so padding on an entry's Type does not matter.
            if ((aValid = ((aNITFStdDataSegmentVMs[i] != null) && 
                           ((aVMType = aNITFStdDataSegmentVMs[i].Type) != null)) ? (m_type.CompareTo(aVMType.Trim()) == 0)
                                                                                 : (false)) == true)
            {
              m_nitfStdDataSegmentViewModels.Add(aNITFStdDataSegmentVMs[i]);
            }
          }

          if (aValid == true)
          {
            // format argument name
            //
            m_name = (aName != null) ? (aName.Trim()) 
                                     : (m_nitfStdDataSegmentViewModels[0].Name);
            if (m_name != null)
            {
              m_name = m_name.Trim();
            }
            if ((m_name != null) && (m_name.Length > 0))
            {
              return;
            }
          }
        }
      }

      throw new ArgumentException("ERROR: Invalid input parameter(s).");
    }


    #region INITFStdDataSegmentViewModel Members
    
    /// <summary>
    /// The zero branch applies only before the list exists; a constructed instance holds at least
    /// one member.
    /// </summary>
    public int Count
    {
      get 
      {
        if (m_nitfStdDataSegmentViewModels == null)
        {
          return 0;   
        }
        return m_nitfStdDataSegmentViewModels.Count; 
      }
      private set 
      { }
    }

    public string Name
    {
      get 
      { 
        return m_name; 
      }
      private set 
      { }
    }

    /// <summary>
    /// Returns a new list on each read, so callers can add or remove entries without changing this
    /// group; the member objects themselves are shared.
    /// </summary>
    public List<NITFStdDataSegmentViewModel> NITFStdDataSegmentViewModels
    {
      get 
      {
        List<NITFStdDataSegmentViewModel> aReturnViewModels = new List<NITFStdDataSegmentViewModel>();
        if ((m_nitfStdDataSegmentViewModels != null) && 
            (m_nitfStdDataSegmentViewModels.Count > 0) &&
            (aReturnViewModels != null))
        {
          for (int i = 0; (i < m_nitfStdDataSegmentViewModels.Count); i++)
          {
            aReturnViewModels.Add(m_nitfStdDataSegmentViewModels[i]);
          }
        }

        return aReturnViewModels;
      }
      private set 
      { }
    }

    public string Type
    {
      get 
      {
        return m_type; 
      }
      private set 
      { }
    }

    #endregion

    /// <summary>
    /// One DisplayHeader string per member, in input order.
    /// </summary>
    public string[] QuickView => NITFStdDataSegmentViewModels.Select(f => f.DisplayHeader).ToArray();
  }
}
