/*
 * Loads one numbered section of a locator definition into bindable values for a property page, and
 * writes edits back as an XML section fragment. InitializeAsync takes the first find provider that
 * yields both a definition to modify and locator properties. It reads five numeric settings with
 * their range bounds into PropertyTextVM objects and reads the rest as strings, building label
 * lists for the settings that have a domain. Setters raise IsModified, and CommitAsync does
 * nothing until it is set; it then rereads the stored values and sends a fragment with the numeric
 * settings plus only the changed strings. Loading must come first, because the section name and
 * raw domains used in the fragment are filled only then.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Xml;
using ArcGIS.Desktop.Internal.Catalog;
using ArcGIS.Desktop.Catalog.PropertyPages;
using ArcGIS.Desktop.Framework.Threading.Tasks;
using ArcGIS.Desktop.Internal.Mapping.LocalResources;
using ArcGIS.Core.CIM;

namespace ArcGIS.Desktop.Internal.Mapping.PropertyPages
{
  /// <summary>
  /// Page view model for one section of a locator definition; it pairs each string setting with a
  /// backing field and, where the setting has a domain, with a raw DomainValue list and a label
  /// list for display.
  /// </summary>
  internal class LocatorGeocodingOptionsViewModel : LocatorPropertyPage
  {
    /// <summary>
    /// Section number passed to every GetPropertyValue, GetPropertyDomain and
    /// GetPropertyDoubleValue call here and written as the sectionid of the committed fragment, so
    /// reads and writes always target the same section.
    /// </summary>
    private int _sectionID;
    /// <summary>
    /// Locator properties taken from the manager during load; InitializeAsync stops at the first
    /// provider only when this is non-null.
    /// </summary>
    private LocProps _lp;
    /// <summary>
    /// Filled by GetSectionName during load and written as the name element on commit; it stays
    /// empty if no provider produced a definition.
    /// </summary>
    private string _sectionName = "";
    /// <summary>
    /// Each string setting starts as the Loading resource text, so the view shows that placeholder
    /// until InitializeAsync replaces it with the stored value.
    /// </summary>
    private string _match_if_best_candidates_tie = GeneralViewRes.Loading;
    /// <summary>
    /// Raw domain entries keep the full DomainValue items, which CommitAsync hands to
    /// GetLabelOrValue; the matching string collection holds only their labels for binding.
    /// </summary>
    private System.Collections.ObjectModel.ObservableCollection<DomainValue> _match_if_best_candidates_tieRawDomain = new System.Collections.ObjectModel.ObservableCollection<DomainValue>();
    /// <summary>
    /// Label list bound by the view; load replaces this instance rather than filling it, which is
    /// why the matching Domain property is notified afterwards.
    /// </summary>
    private System.Collections.ObjectModel.ObservableCollection<string> _match_if_best_candidates_tieDomain = new System.Collections.ObjectModel.ObservableCollection<string>();
    private string _side_offset_units = GeneralViewRes.Loading;
    private System.Collections.ObjectModel.ObservableCollection<DomainValue> _side_offset_unitsRawDomain = new System.Collections.ObjectModel.ObservableCollection<DomainValue>();
    private System.Collections.ObjectModel.ObservableCollection<string> _side_offset_unitsDomain = new System.Collections.ObjectModel.ObservableCollection<string>();
    private string _end_offset_units = GeneralViewRes.Loading;
    private System.Collections.ObjectModel.ObservableCollection<DomainValue> _end_offset_unitsRawDomain = new System.Collections.ObjectModel.ObservableCollection<DomainValue>();
    private System.Collections.ObjectModel.ObservableCollection<string> _end_offset_unitsDomain = new System.Collections.ObjectModel.ObservableCollection<string>();
    /// <summary>
    /// Free-text setting with no domain list; CommitAsync writes it through XmlTextWriter instead
    /// of string.Format.
    /// </summary>
    private string _intersection_connectors = GeneralViewRes.Loading;
    private string _match_without_house_number = GeneralViewRes.Loading;
    private System.Collections.ObjectModel.ObservableCollection<DomainValue> _match_without_house_numberRawDomain = new System.Collections.ObjectModel.ObservableCollection<DomainValue>();
    private System.Collections.ObjectModel.ObservableCollection<string> _match_without_house_numberDomain = new System.Collections.ObjectModel.ObservableCollection<string>();
    private string _match_with_no_zones = GeneralViewRes.Loading;
    private System.Collections.ObjectModel.ObservableCollection<DomainValue> _match_with_no_zonesRawDomain = new System.Collections.ObjectModel.ObservableCollection<DomainValue>();
    private System.Collections.ObjectModel.ObservableCollection<string> _match_with_no_zonesDomain = new System.Collections.ObjectModel.ObservableCollection<string>();
    /// <summary>
    /// Side and parity values have no domain either; on commit they are escaped with
    /// SecurityElement.Escape.
    /// </summary>
    private string _left_side_value = GeneralViewRes.Loading;
    private string _right_side_value = GeneralViewRes.Loading;
    private string _parity_both_value = GeneralViewRes.Loading;
    private string _parity_even_value = GeneralViewRes.Loading;
    private string _parity_odd_value = GeneralViewRes.Loading;
    private string _geometry_from_display_fields = GeneralViewRes.Loading;
    private System.Collections.ObjectModel.ObservableCollection<DomainValue> _geometry_from_display_fieldsRawDomain = new System.Collections.ObjectModel.ObservableCollection<DomainValue>();
    private System.Collections.ObjectModel.ObservableCollection<string> _geometry_from_display_fieldsDomain = new System.Collections.ObjectModel.ObservableCollection<string>();

    /// <summary>
    /// Numeric settings are created here so bindings have non-null objects before InitializeAsync;
    /// load later replaces them with instances that carry the stored value and bounds.
    /// </summary>
    public LocatorGeocodingOptionsViewModel()
    {
      _sectionID = 5;
      this.MinimumMatchScore = new PropertyTextVM<double?>(this, "MinimumMatchScore");
      this.MinimumCandidateScore = new PropertyTextVM<double?>(this, "MinimumCandidateScore");
      this.SpellingSensitivity = new PropertyTextVM<double?>(this, "SpellingSensitivity");
      this.SideOffset = new PropertyTextVM<double?>(this, "SideOffset");
      this.EndOffset = new PropertyTextVM<double?>(this, "EndOffset");
    }

    ~LocatorGeocodingOptionsViewModel()
    {
    }

    /// <summary>
    /// Reads the stored settings from the first usable provider, then notifies the view of every
    /// bound property and enables the page.
    /// </summary>
    protected override async Task InitializeAsync()
    {
      await base.InitializeAsync();
      // With no manager or no find providers the method returns before IsEnabled is set, so the
      // page stays disabled.
      if ((LocatorPropertiesManager == null) || (LocatorPropertiesManager.FindProviders == null) || (LocatorPropertiesManager.FindProviders.Count < 1))
        return;
      // Providers whose definition to modify is null or empty are skipped, and so is a provider
      // whose manager returns null locator properties; the loop moves on to the next one.
      foreach (FindProvider pFindProviders in LocatorPropertiesManager.FindProviders)
      {
        string strLocatorProps = LocatorPropertiesManager.GetLocatorDefinitionToModify(pFindProviders);
        if ((strLocatorProps != null) && (strLocatorProps.Length > 0))
        {
          // PropertiesXml is assigned before any GetSectionName or GetProperty call in this block,
          // so every read below uses this provider's definition.
          this.PropertiesXml = strLocatorProps;
          _sectionName = GetSectionName(_sectionID);
          _lp = LocatorPropertiesManager.LocatorProperties;
          if (_lp != null)
          {
            _lp.SetParent(this);
            // A new PropertyTextVM is built, then given its value and the four bounds read from
            // the same property's value, maxInclusive, minInclusive, maxExclusive and minExclusive
            // attributes; ValidateProperty on this object answers validation requests for the
            // setting.
            this.MinimumMatchScore = new PropertyTextVM<double?>(this, "MinimumMatchScore");
            this.MinimumMatchScore.Value = GetPropertyDoubleValue(_sectionID, this.MinimumMatchScore.PropName, "value");
            this.MinimumMatchScore.MaxInclusive = GetPropertyDoubleValue(_sectionID, this.MinimumMatchScore.PropName, "maxInclusive");
            this.MinimumMatchScore.MinInclusive = GetPropertyDoubleValue(_sectionID, this.MinimumMatchScore.PropName, "minInclusive");
            this.MinimumMatchScore.MaxExclusive = GetPropertyDoubleValue(_sectionID, this.MinimumMatchScore.PropName, "maxExclusive");
            this.MinimumMatchScore.MinExclusive = GetPropertyDoubleValue(_sectionID, this.MinimumMatchScore.PropName, "minExclusive");

            this.MinimumCandidateScore = new PropertyTextVM<double?>(this, "MinimumCandidateScore");
            this.MinimumCandidateScore.Value = GetPropertyDoubleValue(_sectionID, this.MinimumCandidateScore.PropName, "value");
            this.MinimumCandidateScore.MaxInclusive = GetPropertyDoubleValue(_sectionID, this.MinimumCandidateScore.PropName, "maxInclusive");
            this.MinimumCandidateScore.MinInclusive = GetPropertyDoubleValue(_sectionID, this.MinimumCandidateScore.PropName, "minInclusive");
            this.MinimumCandidateScore.MaxExclusive = GetPropertyDoubleValue(_sectionID, this.MinimumCandidateScore.PropName, "maxExclusive");
            this.MinimumCandidateScore.MinExclusive = GetPropertyDoubleValue(_sectionID, this.MinimumCandidateScore.PropName, "minExclusive");

            // The stored value is kept as text; the setting's domain is read next, and when it is
            // empty the label collection stays empty, so the view offers no choices.
            _match_if_best_candidates_tie = GetPropertyValue(_sectionID, "MatchIfScoresTie", "value");
            List<DomainValue> _match_if_best_candidates_tieDomainsList = GetPropertyDomain(_sectionID, "MatchIfScoresTie");
            if (_match_if_best_candidates_tieDomainsList.Count > 0)
            {
              foreach (DomainValue item in _match_if_best_candidates_tieDomainsList)
              {
                _match_if_best_candidates_tieRawDomain.Add(item);
              }
              // Labels are projected from the raw items in the same order, so position n in the
              // label list matches DomainValue n in the raw list.
              _match_if_best_candidates_tieDomain = new System.Collections.ObjectModel.ObservableCollection<string>(_match_if_best_candidates_tieRawDomain.Select(item => item.Label).ToList());
            }

            this.SpellingSensitivity = new PropertyTextVM<double?>(this, "SpellingSensitivity");
            this.SpellingSensitivity.Value = GetPropertyDoubleValue(_sectionID, this.SpellingSensitivity.PropName, "value");
            this.SpellingSensitivity.MaxInclusive = GetPropertyDoubleValue(_sectionID, this.SpellingSensitivity.PropName, "maxInclusive");
            this.SpellingSensitivity.MinInclusive = GetPropertyDoubleValue(_sectionID, this.SpellingSensitivity.PropName, "minInclusive");
            this.SpellingSensitivity.MaxExclusive = GetPropertyDoubleValue(_sectionID, this.SpellingSensitivity.PropName, "maxExclusive");
            this.SpellingSensitivity.MinExclusive = GetPropertyDoubleValue(_sectionID, this.SpellingSensitivity.PropName, "minExclusive");

            this.SideOffset = new PropertyTextVM<double?>(this, "SideOffset");
            this.SideOffset.Value = GetPropertyDoubleValue(_sectionID, this.SideOffset.PropName, "value");
            this.SideOffset.MaxInclusive = GetPropertyDoubleValue(_sectionID, this.SideOffset.PropName, "maxInclusive");
            this.SideOffset.MinInclusive = GetPropertyDoubleValue(_sectionID, this.SideOffset.PropName, "minInclusive");
            this.SideOffset.MaxExclusive = GetPropertyDoubleValue(_sectionID, this.SideOffset.PropName, "maxExclusive");
            this.SideOffset.MinExclusive = GetPropertyDoubleValue(_sectionID, this.SideOffset.PropName, "minExclusive");

            _side_offset_units = GetPropertyValue(_sectionID, "SideOffsetUnits", "value");
            List<DomainValue> _side_offset_unitsDomainsList = GetPropertyDomain(_sectionID, "SideOffsetUnits");
            if (_side_offset_unitsDomainsList.Count > 0)
            {
              foreach (DomainValue item in _side_offset_unitsDomainsList)
              {
                _side_offset_unitsRawDomain.Add(item);
              }
              _side_offset_unitsDomain = new System.Collections.ObjectModel.ObservableCollection<string>(_side_offset_unitsRawDomain.Select(item => item.Label).ToList());
            }

            this.EndOffset = new PropertyTextVM<double?>(this, "EndOffset");
            this.EndOffset.Value = GetPropertyDoubleValue(_sectionID, this.EndOffset.PropName, "value");
            this.EndOffset.MaxInclusive = GetPropertyDoubleValue(_sectionID, this.EndOffset.PropName, "maxInclusive");
            this.EndOffset.MinInclusive = GetPropertyDoubleValue(_sectionID, this.EndOffset.PropName, "minInclusive");
            this.EndOffset.MaxExclusive = GetPropertyDoubleValue(_sectionID, this.EndOffset.PropName, "maxExclusive");
            this.EndOffset.MinExclusive = GetPropertyDoubleValue(_sectionID, this.EndOffset.PropName, "minExclusive");

            _end_offset_units = GetPropertyValue(_sectionID, "EndOffsetUnits", "value");
            List<DomainValue> _end_offset_unitsDomainsList = GetPropertyDomain(_sectionID, "EndOffsetUnits");
            if (_end_offset_unitsDomainsList.Count > 0)
            {
              foreach (DomainValue item in _end_offset_unitsDomainsList)
              {
                _end_offset_unitsRawDomain.Add(item);
              }
              _end_offset_unitsDomain = new System.Collections.ObjectModel.ObservableCollection<string>(_end_offset_unitsRawDomain.Select(item => item.Label).ToList());
            }

            // Intersection connectors get no domain lookup, only the stored text.
            _intersection_connectors = GetPropertyValue(_sectionID, "IntersectionConnectors", "value");

            _match_without_house_number = GetPropertyValue(_sectionID, "supportsEmptyHouseNumber", "value");
            List<DomainValue> _match_without_house_numberDomainsList = GetPropertyDomain(_sectionID, "supportsEmptyHouseNumber");
            if (_match_without_house_numberDomainsList.Count > 0)
            {
              foreach (DomainValue item in _match_without_house_numberDomainsList)
              {
                _match_without_house_numberRawDomain.Add(item);
              }
              _match_without_house_numberDomain = new System.Collections.ObjectModel.ObservableCollection<string>(_match_without_house_numberRawDomain.Select(item => item.Label).ToList());
            }

            _match_with_no_zones = GetPropertyValue(_sectionID, "supportsOptionalZone", "value");
            List<DomainValue> _match_with_no_zonesDomainsList = GetPropertyDomain(_sectionID, "supportsOptionalZone");
            if (_match_with_no_zonesDomainsList.Count > 0)
            {
              foreach (DomainValue item in _match_with_no_zonesDomainsList)
              {
                _match_with_no_zonesRawDomain.Add(item);
              }
              _match_with_no_zonesDomain = new System.Collections.ObjectModel.ObservableCollection<string>(_match_with_no_zonesRawDomain.Select(item => item.Label).ToList());
            }

            // Side and parity values are plain text read straight from the value attribute, with
            // no domain or bounds.
            _left_side_value = GetPropertyValue(_sectionID, "Interpolate.SideValue.Left", "value");
            _right_side_value = GetPropertyValue(_sectionID, "Interpolate.SideValue.Right", "value");
            _parity_both_value = GetPropertyValue(_sectionID, "ParityBothValue", "value");
            _parity_even_value = GetPropertyValue(_sectionID, "ParityEvenValue", "value");
            _parity_odd_value = GetPropertyValue(_sectionID, "ParityOddValue", "value");

            _geometry_from_display_fields = GetPropertyValue(_sectionID, "GeometryFromDisplayFields", "value");
            List<DomainValue> _geometry_from_display_fieldsDomainsList = GetPropertyDomain(_sectionID, "GeometryFromDisplayFields");
            if (_geometry_from_display_fieldsDomainsList.Count > 0)
            {
              foreach (DomainValue item in _geometry_from_display_fieldsDomainsList)
              {
                _geometry_from_display_fieldsRawDomain.Add(item);
              }
              _geometry_from_display_fieldsDomain = new System.Collections.ObjectModel.ObservableCollection<string>(_geometry_from_display_fieldsRawDomain.Select(item => item.Label).ToList());
            }

            // Loading stops after the first provider that supplied both a definition and locator
            // properties; later providers are not read.
            break;
          }
        }
      }

      // Notifications run whether or not a provider was loaded, so bindings pick up the replaced
      // PropertyTextVM instances or keep showing the placeholder text.
      NotifyPropertyChanged(() => MinimumMatchScore);
      NotifyPropertyChanged(() => MinimumCandidateScore);
      NotifyPropertyChanged(() => Match_if_best_candidates_tie);
      NotifyPropertyChanged(() => SpellingSensitivity);
      NotifyPropertyChanged(() => SideOffset);
      NotifyPropertyChanged(() => Side_offset_units);
      NotifyPropertyChanged(() => EndOffset);
      NotifyPropertyChanged(() => End_offset_units);
      NotifyPropertyChanged(() => Intersection_connectors);
      NotifyPropertyChanged(() => Match_without_house_number);
      NotifyPropertyChanged(() => Match_with_no_zones);
      NotifyPropertyChanged(() => Left_side_value);
      NotifyPropertyChanged(() => Right_side_value);

      // The Domain collections were replaced with new instances during load, and the view sees
      // them only through these notifications.
      NotifyPropertyChanged(() => this.Match_if_best_candidates_tieDomain);
      NotifyPropertyChanged(() => this.Side_offset_unitsDomain);
      NotifyPropertyChanged(() => this.End_offset_unitsDomain);
      NotifyPropertyChanged(() => this.Match_without_house_numberDomain);
      NotifyPropertyChanged(() => this.Match_with_no_zonesDomain);

      NotifyPropertyChanged(() => Parity_both_value);
      NotifyPropertyChanged(() => Parity_even_value);
      NotifyPropertyChanged(() => Parity_odd_value);

      NotifyPropertyChanged(() => Geometry_from_display_fields);
      NotifyPropertyChanged(() => Geometry_from_display_fieldsDomain);

      // Reached after a full load and also when the loop found no usable provider, in which case
      // the page is enabled still showing the Loading text.
      this.IsEnabled = true;
    }

    /// <summary>
    /// Numeric settings delegate to their PropertyTextVM, which holds the bounds read during load.
    /// </summary>
    protected override Task<string> ValidatePropertyAsync(string propertyName)
    {
      if (propertyName == "MinimumMatchScore")
        return Task.FromResult(this.MinimumMatchScore.ValidateProperty());

      if (propertyName == "MinimumCandidateScore")
        return Task.FromResult(this.MinimumCandidateScore.ValidateProperty());

      if (propertyName == "SpellingSensitivity")
        return Task.FromResult(this.SpellingSensitivity.ValidateProperty());

      if (propertyName == "SideOffset")
        return Task.FromResult(this.SideOffset.ValidateProperty());

      if (propertyName == "EndOffset")
        return Task.FromResult(this.EndOffset.ValidateProperty());

      // A null result means no error; the string settings are never validated here.
      return Task.FromResult<string>(null);
    }

    protected override Task CommitAsync()
    {
      // Without any edit that set IsModified, the method returns a completed task and the
      // definition is left as it was.
      if (!this.IsModified || (this.LocatorPropertiesManager == null))
        return Task.FromResult(0);

      if ((LocatorPropertiesManager == null) || (LocatorPropertiesManager.FindProviders == null) || (LocatorPropertiesManager.FindProviders.Count < 1))
        return Task.FromResult(0);

      // Uses the first provider with a non-empty definition to modify and stops after writing to
      // it.
      foreach (FindProvider pFindProviders in LocatorPropertiesManager.FindProviders)
      {
        string strLocatorProps = LocatorPropertiesManager.GetLocatorDefinitionToModify(pFindProviders);
        if ((strLocatorProps != null) && (strLocatorProps.Length > 0))
        {
          // PropertiesXml is refreshed from this provider before the GetPropertyValue comparisons
          // below, which set the stored text against the edited field.
          this.PropertiesXml = strLocatorProps;
          // The fragment has the form <section><name>…</name><sectionid>…</sectionid> followed by
          // property elements and </section>.
          string xmlFragment = "<section>";
          xmlFragment = xmlFragment + string.Format("<name>{0}</name>", _sectionName);
          xmlFragment = xmlFragment + string.Format("<sectionid>{0}</sectionid>", _sectionID);
          // Each numeric setting is appended through its own ToXml without a change check, unlike
          // the string settings below.
          xmlFragment = xmlFragment + this.MinimumMatchScore.ToXml();
          xmlFragment = xmlFragment + this.MinimumCandidateScore.ToXml();
          xmlFragment = xmlFragment + this.SpellingSensitivity.ToXml();
          xmlFragment = xmlFragment + this.SideOffset.ToXml();
          xmlFragment = xmlFragment + this.EndOffset.ToXml();

          // A setting is written only when its text differs from the stored value; string.Compare
          // returns 0 only for equal text, and a null on just one side counts as a difference.
          if (string.Compare(GetPropertyValue(_sectionID, "MatchIfScoresTie", "value"), _match_if_best_candidates_tie) != 0)
          {
            // Domain settings pass the mode string "GetValue", the selected text and the raw
            // DomainValue list to GetLabelOrValue, and its result becomes the value attribute.
            xmlFragment = xmlFragment + string.Format("<property ref=\"MatchIfScoresTie\" value=\"{0}\" />", GetLabelOrValue("GetValue", _match_if_best_candidates_tie, _match_if_best_candidates_tieRawDomain));
          }

          if (string.Compare(GetPropertyValue(_sectionID, "SideOffsetUnits", "value"), _side_offset_units) != 0)
          {
            xmlFragment = xmlFragment + string.Format("<property ref=\"SideOffsetUnits\" value=\"{0}\" />", GetLabelOrValue("GetValue", _side_offset_units, _side_offset_unitsRawDomain));
          }

          if (string.Compare(GetPropertyValue(_sectionID, "EndOffsetUnits", "value"), _end_offset_units) != 0)
          {
            xmlFragment = xmlFragment + string.Format("<property ref=\"EndOffsetUnits\" value=\"{0}\" />", GetLabelOrValue("GetValue", _end_offset_units, _end_offset_unitsRawDomain));
          }

          // IntersectionConnectors is free text with no domain, so it goes through XmlTextWriter,
          // which escapes the attribute value. For example, a typed " a&b " is written as
          // value="a&amp;b". The comparison above uses the untrimmed text, so changing only the
          // surrounding spaces still triggers a write of the trimmed value.
          if (string.Compare(GetPropertyValue(_sectionID, "IntersectionConnectors", "value"), _intersection_connectors) != 0)
          {
            // we have to encode domain values in the xml.
            System.IO.TextWriter tw = new System.IO.StringWriter();
            XmlTextWriter writer = new XmlTextWriter(tw);
            writer.WriteStartElement("property");
            writer.WriteAttributeString("ref", "IntersectionConnectors");
            writer.WriteAttributeString("value", _intersection_connectors.Trim());
            writer.WriteEndElement();
            writer.Close();
            xmlFragment = xmlFragment + tw.ToString();
          }

          if (string.Compare(GetPropertyValue(_sectionID, "supportsEmptyHouseNumber", "value"), _match_without_house_number) != 0)
          {
            xmlFragment = xmlFragment + string.Format("<property ref=\"supportsEmptyHouseNumber\" value=\"{0}\" />", GetLabelOrValue("GetValue", _match_without_house_number, _match_without_house_numberRawDomain));
          }

          if (string.Compare(GetPropertyValue(_sectionID, "supportsOptionalZone", "value"), _match_with_no_zones) != 0)
          {
            xmlFragment = xmlFragment + string.Format("<property ref=\"supportsOptionalZone\" value=\"{0}\" />", GetLabelOrValue("GetValue", _match_with_no_zones, _match_with_no_zonesRawDomain));
          }

          // With only the left side value edited, this is the sole string setting added, so the
          // fragment holds the name, sectionid, the five numeric entries and this one property
          // element.
          if (string.Compare(GetPropertyValue(_sectionID, "Interpolate.SideValue.Left", "value"), _left_side_value) != 0)
          {
            // Side and parity values have no domain, so the typed text is escaped and inserted.
            xmlFragment = xmlFragment + string.Format("<property ref=\"Interpolate.SideValue.Left\" value=\"{0}\" />", System.Security.SecurityElement.Escape(_left_side_value));
          }

          if (string.Compare(GetPropertyValue(_sectionID, "Interpolate.SideValue.Right", "value"), _right_side_value) != 0)
          {
            // SecurityElement.Escape turns characters such as <, >, &, " and ' into entities, so a
            // typed R"1 is written as value="R&quot;1".
            xmlFragment = xmlFragment + string.Format("<property ref=\"Interpolate.SideValue.Right\" value=\"{0}\" />", System.Security.SecurityElement.Escape(_right_side_value));
          }

          if (string.Compare(GetPropertyValue(_sectionID, "ParityBothValue", "value"), _parity_both_value) != 0)
          {
            xmlFragment = xmlFragment + string.Format("<property ref=\"ParityBothValue\" value=\"{0}\" />", System.Security.SecurityElement.Escape(_parity_both_value));
          }

          if (string.Compare(GetPropertyValue(_sectionID, "ParityEvenValue", "value"), _parity_even_value) != 0)
          {
            xmlFragment = xmlFragment + string.Format("<property ref=\"ParityEvenValue\" value=\"{0}\" />", System.Security.SecurityElement.Escape(_parity_even_value));
          }

          if (string.Compare(GetPropertyValue(_sectionID, "ParityOddValue", "value"), _parity_odd_value) != 0)
          {
            xmlFragment = xmlFragment + string.Format("<property ref=\"ParityOddValue\" value=\"{0}\" />", System.Security.SecurityElement.Escape(_parity_odd_value));
          }

          if (string.Compare(GetPropertyValue(_sectionID, "GeometryFromDisplayFields", "value"), _geometry_from_display_fields) != 0)
          {
            xmlFragment = xmlFragment + string.Format("<property ref=\"GeometryFromDisplayFields\" value=\"{0}\" />", GetLabelOrValue("GetValue", _geometry_from_display_fields, _geometry_from_display_fieldsRawDomain));
          }

          // Closes the section opened above; the fragment is not checked as XML before it is
          // handed to the manager.
          xmlFragment = xmlFragment + string.Format("</section>");

          // The fragment goes to the same provider whose definition was read above, under the same
          // section number.
          LocatorPropertiesManager.UpdateLocatorDefinitionToModify(pFindProviders, _sectionID, xmlFragment, false);
          // Set only when a fragment was actually sent; if no provider had a definition, the flag
          // is left unchanged.
          this.LocatorDefinitionModified = true;
          break;
        }
      }
      return Task.FromResult(0);
    }

    /// <summary>
    /// Lets an internal caller supply the manager and run the normal load without going through the
    /// page host.
    /// </summary>
    internal async Task InitializeAsync(LocatorPropertyManager locatorPropertiesManager)
    {
      this.LocatorPropertiesManager = locatorPropertiesManager;
      await InitializeAsync();
    }

    /// <summary>
    /// Gives internal callers access to the protected commit, with the same IsModified and provider
    /// checks.
    /// </summary>
    internal async Task CommitAsyncInternal()
    {
      await CommitAsync();
    }

    /// <summary>
    /// Numeric settings are replaced during load, so the view must rebind through the property
    /// change notifications rather than keep the constructor instances.
    /// </summary>
    public PropertyTextVM<double?> MinimumMatchScore { get; set; }
    public PropertyTextVM<double?> MinimumCandidateScore { get; set; }
    public PropertyTextVM<double?> SpellingSensitivity { get; set; }
    public PropertyTextVM<double?> SideOffset { get; set; }
    public PropertyTextVM<double?> EndOffset { get; set; }

    public string Match_if_best_candidates_tie
    {
      get { return _match_if_best_candidates_tie; }
      // IsModified is set only when SetProperty reports a change, so assigning the current value
      // leaves the page unmodified and commit skips the write.
      set { if (SetProperty(ref _match_if_best_candidates_tie, value, () => Match_if_best_candidates_tie)) this.IsModified = true; }
    }

    /// <summary>
    /// Read-only label list; its order matches the raw domain used when the selected text is
    /// resolved on commit.
    /// </summary>
    public System.Collections.ObjectModel.ObservableCollection<string> Match_if_best_candidates_tieDomain
    {
      get { return _match_if_best_candidates_tieDomain; }
    }

    public string Side_offset_units
    {
      get { return _side_offset_units; }
      set { if (SetProperty(ref _side_offset_units, value, () => Side_offset_units)) this.IsModified = true; }
    }

    public System.Collections.ObjectModel.ObservableCollection<string> Side_offset_unitsDomain
    {
      get { return _side_offset_unitsDomain; }
    }

    public string End_offset_units
    {
      get { return _end_offset_units; }
      set { if (SetProperty(ref _end_offset_units, value, () => End_offset_units)) this.IsModified = true; }
    }

    public System.Collections.ObjectModel.ObservableCollection<string> End_offset_unitsDomain
    {
      get { return _end_offset_unitsDomain; }
    }

    /// <summary>
    /// Free text, written on commit trimmed and escaped by XmlTextWriter.
    /// </summary>
    public string Intersection_connectors
    {
      get { return _intersection_connectors; }
      set { if (SetProperty(ref _intersection_connectors, value, () => Intersection_connectors)) this.IsModified = true; }
    }

    public string Match_without_house_number
    {
      get { return _match_without_house_number; }
      set { if (SetProperty(ref _match_without_house_number, value, () => Match_without_house_number)) this.IsModified = true; }
    }

    public System.Collections.ObjectModel.ObservableCollection<string> Match_without_house_numberDomain
    {
      get { return _match_without_house_numberDomain; }
    }

    public string Match_with_no_zones
    {
      get { return _match_with_no_zones; }
      set { if (SetProperty(ref _match_with_no_zones, value, () => Match_with_no_zones)) this.IsModified = true; }
    }

    public System.Collections.ObjectModel.ObservableCollection<string> Match_with_no_zonesDomain
    {
      get { return _match_with_no_zonesDomain; }
    }

    public string Left_side_value
    {
      get { return _left_side_value; }
      set { if (SetProperty(ref _left_side_value, value, () => Left_side_value)) this.IsModified = true; }
    }

    public string Right_side_value
    {
      get { return _right_side_value; }
      set { if (SetProperty(ref _right_side_value, value, () => Right_side_value)) this.IsModified = true; }
    }

    public string Parity_both_value
    {
      get { return _parity_both_value; }
      set { if (SetProperty(ref _parity_both_value, value, () => Parity_both_value)) this.IsModified = true; }
    }

    public string Parity_even_value
    {
      get { return _parity_even_value; }
      set { if (SetProperty(ref _parity_even_value, value, () => Parity_even_value)) this.IsModified = true; }
    }

    public string Parity_odd_value
    {
      get { return _parity_odd_value; }
      set { if (SetProperty(ref _parity_odd_value, value, () => Parity_odd_value)) this.IsModified = true; }
    }

    /// <summary>
    /// Has a domain like the other choice settings, so its commit value also goes through
    /// GetLabelOrValue.
    /// </summary>
    public string Geometry_from_display_fields
    {
      get { return _geometry_from_display_fields; }
      set { if (SetProperty(ref _geometry_from_display_fields, value, () => Geometry_from_display_fields)) this.IsModified = true; }
    }

    /// <summary>
    /// Filled only when the stored definition supplies domain entries for
    /// GeometryFromDisplayFields; otherwise it stays empty.
    /// </summary>
    public System.Collections.ObjectModel.ObservableCollection<string> Geometry_from_display_fieldsDomain
    {
      get { return _geometry_from_display_fieldsDomain; }
    }

  }
}
