/*
 * Decodes MISB ST 0903 VMTI data from KLV bytes into typed objects. The parser's CreateDataSet
 * supplies an empty Klv0903VMTIStruct, and each local-set item given to its AddItem is decoded by
 * tag. The VTARGET series item is split into packs by BER length. Each pack is parsed by
 * ParsVTarget into a Klv0903VTarget, whose AddItem passes nested values to ParseLocationStructure,
 * ParseVObject and ParseVTracker. Klv0903VTracker.AddItem in turn calls ParseLocusArray and
 * ParseVelocity. Every decoded value is stored twice: in a public field and in the item's
 * DecodedValue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.Drawing;

namespace ArcGIS.Desktop.FullMotionVideo.Klv
{
  //MISB ST 0903

  /// <summary>
  /// Parses a MISB ST 0903 VTARGET PACKAGE
  /// </summary>
  public class Klv0903Parser : KlvLocalDataSetParser
  {
    #region Constructor
    /// <summary>
    /// The key is handed to the base local-set parser unchanged.
    /// </summary>
    public Klv0903Parser(byte[] key) : base(key) { }
    #endregion

    #region Overrides
    /// <summary>
    /// Returns a new, empty VMTI container; its AddItem is what turns raw items into decoded
    /// fields.
    /// </summary>
    public override KlvDataSet CreateDataSet()
    {
      return new Klv0903VMTIStruct();
    }

    /// <summary>
    /// Accepts two shapes of input: a universal item whose key equals the 0903 parser key, or a
    /// local item with tag 74 in a set whose key equals the 0601 parser key. Keys are compared byte
    /// by byte with SequenceEqual.
    /// </summary>
    public override bool CanParse(KlvDataItem item)
    {
      KlvUniversalDataSetItem u = item as KlvUniversalDataSetItem;
      //Don't think will ever see the full universal item, will get either a reference to the raw Key or more likely a
      //LocalDataSetItem with a tag value of 74
      if (u != null)
      {
        // If the Key matches, this item can be parsed by this parser.
        if (u.Key.SequenceEqual(KlvParserDictionary.Klv0903ParserKey))
          return true;
      }
      // This check is reached whether or not the universal-item check failed, so an item of either
      // type is tested against its own rule.
      KlvLocalDataSetItem l = item as KlvLocalDataSetItem;
      if(l != null)
      {
        if( (l.Key.SequenceEqual(KlvParserDictionary.Klv0601ParserKey)) && (l.Tag == 74))
          return true;
      }
      // Any other item type, key or tag is rejected.
      return false;
    }
    #endregion
    #region Public Methods
    /// <summary>
    /// Parses a 0903 VTARGET SERIES
    /// </summary>
    /// <param name="data"></param>
    /// <param name="targets"></param>
    public static void ParseVTargetSeries(byte[] data, List<Klv0903VTarget> targets)
    {
      // Each series element is a BER length followed by that many bytes of one VTARGET pack. For
      // example, bytes 03 a b c 02 d e give two targets, built from 3 bytes and 2 bytes.
      int index = 0;
      while (index < data.Length)
      {
        int length = 0;
        KlvParser.KlvParseBERLength (data, ref index, ref length);
        // Take stops at the end of the array, so a length that runs past the data gives a shorter
        // pack. index then moves past data.Length, which ends the loop.
        byte[] b = data.Skip(index).Take(length).ToArray();
        index += length;
        Klv0903VTarget target = new Klv0903VTarget();
        // Each pack gets a fresh target, so targets share no state; the list keeps them in stream
        // order.
        ParsVTarget(b, ref target);
        targets.Add(target);
      }
    }
    /// <summary>
    /// Parses a 0903 VTARGET TRACKER
    /// </summary>
    /// <param name="data"></param>
    /// <param name="vtracker"></param>
    public static void ParseVTracker(byte[] data, ref Klv0903VTracker vtracker)
    {
      // Reads consecutive local-set items until the bytes are used up. Decoding by tag happens
      // inside the tracker's AddItem.
      int index = 0;
      while(index < data.Length)
      {
        KlvLocalDataSetItem item;
        KlvParseLocalSetitem(data, ref index, out item);
        vtracker.AddItem(item);
      }
    }
    /// <summary>
    /// Parses a 0903 Locus Array
    /// </summary>
    /// <param name="data"></param>
    /// <param name="locus"></param>
    public static void ParseLocusArray(byte[] data, ref List<KlvLocationStruct> locus)
    {
      // Locations are packed back to back with no length prefix. ParseLocationStructure reports
      // how many bytes it used, which is 22 for a full structure (4+4+2+2·3+2·3).
      int index = 0;
      while (index < data.Length)
      {
        KlvLocationStruct loc = new KlvLocationStruct();
        // Each call sees only the remaining bytes. For non-empty input it returns at least 4, so
        // the loop always advances. For example, 44 bytes give two full locations.
        index += ParseLocationStructure(data.Skip(index).ToArray(), ref loc);
        locus.Add (loc);
      }
    }

    /// <summary>
    /// parses 0903 location structure
    /// </summary>
    /// <param name="data"></param>
    /// <param name="loc"></param>
    /// <returns></returns>
    public static int ParseLocationStructure(byte[] data, ref KlvLocationStruct loc) 
    {
      // Fields are read in a fixed order, and each is read only while bytes remain. Missing
      // trailing fields keep the zeros of the freshly allocated arrays. The return value is the
      // number of bytes consumed.
      int index = 0;
      // The index order is [0] latitude-range value, [1] longitude-range value, [2] height; the
      // Location property relies on this order.
      loc.GeoCoordinates = new double[3];
      loc.StandardDeviations = new double[3];
      loc.CorrelationCoefficients = new double[3];
      if (data.Length > index)
      {
        byte[] d = data.Skip(index).Take( 4).ToArray();
        // Decoded over -90..90 from 4 bytes.
        loc.GeoCoordinates[0] = KlvParser.KlvDecodeFloatIMAPB(d, -90, 90, 4);
        index += 4;
      }
      if (data.Length > index)
      {
        byte[] d = data.Skip(index).Take( 4).ToArray();
        // Decoded over -180..180 from 4 bytes.
        loc.GeoCoordinates[1] = KlvParser.KlvDecodeFloatIMAPB(d, -180, 180, 4);
        index += 4;
      }
      if (data.Length > index)
      {
        byte[] d = data.Skip(index).Take( 2).ToArray();
        // Height is decoded over -900..19000 from 2 bytes.
        loc.GeoCoordinates[2] = KlvParser.KlvDecodeFloatIMAPB(d, -900, 19000, 2);
        index += 2;
      }
      // The three standard deviations each use 2 bytes over 0..650.
      if (data.Length > index)
      {
        byte[] d = data.Skip(index).Take( 2).ToArray();
        loc.StandardDeviations[0] = KlvParser.KlvDecodeFloatIMAPB(d, 0, 650, 2);
        index += 2;
      }
      if (data.Length > index)
      {
        byte[] d = data.Skip(index).Take( 2).ToArray();
        loc.StandardDeviations[1] = KlvParser.KlvDecodeFloatIMAPB(d, 0, 650, 2);
        index += 2;
      }
      if (data.Length > index)
      {
        byte[] d =data.Skip(index).Take( 2).ToArray();
        loc.StandardDeviations[2] = KlvParser.KlvDecodeFloatIMAPB(d, 0, 650, 2);
        index += 2;
      }
      // The three correlation coefficients each use 2 bytes over -1..1.
      if (data.Length > index)
      {
        byte[] d =data.Skip(index).Take( 2).ToArray();
        loc.CorrelationCoefficients[0] = KlvParser.KlvDecodeFloatIMAPB(d, -1, 1, 2);
        index += 2;
      }
      if (data.Length > index)
      {
        byte[] d =data.Skip(index).Take( 2).ToArray();
        loc.CorrelationCoefficients[1] = KlvParser.KlvDecodeFloatIMAPB(d, -1, 1, 2);
        index += 2;
      }
      if (data.Length > index)
      {
        byte[] d =data.Skip(index).Take( 2).ToArray();
        loc.CorrelationCoefficients[2] = KlvParser.KlvDecodeFloatIMAPB(d, -1, 1, 2);
        index += 2;
      }
      // index grows by each field's full width even when Take returned fewer bytes. A 9-byte tail
      // therefore reports 10, and ParseLocusArray's loop then stops.
      return index;
    }

    /// <summary>
    /// Parses a 0903 VTARGET pack
    /// </summary>
    /// <param name="data"></param>
    /// <param name="target"></param>
    public static void ParsVTarget(byte[] data, ref Klv0903VTarget target) 
    {
      // A pack starts with the target ID in BER-OID form, followed by local-set items for the rest
      // of the bytes.
      int index = 0;
      //get the ID
      long oid = 0;
      KlvParser.KlvParseBerOid(data, ref index, ref oid); 
      // The decoded long is cast to uint, so only its low 32 bits are kept.
      target.ID = (uint)oid;
      while (index < data.Length)
      {
        KlvLocalDataSetItem item;
        KlvParseLocalSetitem(data, ref index, out item);
        target.AddItem(item);
      }
   }
    /// <summary>
    /// This method is used for parsing out the VELOCITY and ACCELERATION information stored in the Velocity and Acceleration structrues.
    /// </summary>
    /// <param name="data"></param>
    /// <param name="velocity"></param>
    public static void ParseVelocity(byte[] data, Klv0903VelocityStruct velocity)
    {
      // Serves both velocity and acceleration, because the two share one structure. It writes into
      // the given object, so fields not covered by the data keep whatever values the object
      // already had.
      int index = 0;
      if (data.Length > index)
      {
        byte[] d = data.Skip(index).Take( 2).ToArray();
        // The three components are each 2 bytes over -900..900.
        velocity.XComponent = KlvParser.KlvDecodeFloatIMAPB(d, -900, 900, 2);
        index += 2;
      }
      if (data.Length > index)
      {
        byte[] d = data.Skip(index).Take( 2).ToArray();
        velocity.YComponent = KlvParser.KlvDecodeFloatIMAPB(d, -900, 900, 2);
        index += 2;
      }
      if (data.Length > index)
      {
        byte[] d =data.Skip(index).Take( 2).ToArray();
        velocity.ZComponent = KlvParser.KlvDecodeFloatIMAPB(d, -900, 900, 2);
        index += 2;
      }
      // The three sigmas are each 2 bytes over 0..650.
      if (data.Length > index)
      {
        byte[] d =data.Skip(index).Take( 2).ToArray();
        velocity.XSigma = KlvParser.KlvDecodeFloatIMAPB(d, 0, 650, 2);
        index += 2;
      }
      if (data.Length > index)
      {
        byte[] d =  data.Skip(index).Take( 2).ToArray();
        velocity.YSigma = KlvParser.KlvDecodeFloatIMAPB(d, 0, 650, 2);
        index += 2;
      }
      if (data.Length > index)
      {
        byte[] d =  data.Skip(index).Take( 2).ToArray();
        velocity.ZSigma = KlvParser.KlvDecodeFloatIMAPB(d, 0, 650, 2);
        index += 2;
      }
      // The three correlations are each 2 bytes over -1..1.
      if (data.Length > index)
      {
        byte[] d =  data.Skip(index).Take( 2).ToArray();
        velocity.RhoXY = KlvParser.KlvDecodeFloatIMAPB(d, -1, 1, 2);
        index += 2;
      }
      if (data.Length > index)
      {
        byte[] d =  data.Skip(index).Take( 2).ToArray();
        velocity.RhoXZ = KlvParser.KlvDecodeFloatIMAPB(d, -1, 1, 2);
        index += 2;
      }
      if (data.Length > index)
      {
        byte[] d =  data.Skip(index).Take( 2).ToArray();
        velocity.RhoYZ = KlvParser.KlvDecodeFloatIMAPB(d, -1, 1, 2);
        index += 2;
      }
    }
    /// <summary>
    /// Parses a 0903 VObject
    /// </summary>
    /// <param name="data"></param>
    /// <param name="vobject"></param>
    public static void ParseVObject(byte[] data, ref Klv0903VObject vobject)
    {
      // Walks every item but keeps only tags 1 and 2 as UTF-8 text. Other tags are read past and
      // dropped, and a repeated tag overwrites the earlier value.
      int index = 0;
      while (index < data.Length)
      {
        KlvLocalDataSetItem l;
        KlvParseLocalSetitem(data, ref index, out l);
        if (l.Tag == 1)
        {
          vobject.Ontology = Encoding.UTF8.GetString(l.Value);
        }
        else if (l.Tag == 2)
        {
          vobject.OntologyClass = Encoding.UTF8.GetString(l.Value);
        }
      }
    }
    #endregion
    /// <summary>
    /// class to hold a 0903 VTARGET package
    /// </summary>
    public class Klv0903VTarget : KlvLocalDataSet 
    {
      #region Public Variables
      /// <summary>
      /// Set by ParsVTarget from the BER-OID at the start of the pack, not from a tagged item.
      /// </summary>
      public uint ID;
      public ulong CenterPixel;
      public ulong TopLeftPixel;
      public ulong BottomRightPixel;
      public ushort Priority;
      public ushort ConfidentLevel;
      /// <summary>
      /// The nullable fields stay null when their tag never arrives, which tells absent apart from
      /// zero.
      /// </summary>
      public ushort? DetectionHistory;
      public ushort PixelPercentage;
      public Color? ObjectColor;
      public uint PixelRow;
      public uint PixelColumn;
      public uint? Intensity;
      public double? LocationLatitudeOffset;
      public double? LocationLongitudeOffset;
      public double? Height;
      /// <summary>
      /// Left null unless a tag 17 item arrives; Location depends on this.
      /// </summary>
      public KlvLocationStruct LocationPack;
      public Klv0903VObject VObject;
      public Klv0903VTracker VTracker;
      #endregion

      #region Constructor
      /// <summary>
      /// Created with the VTARGET key; ParseVTargetSeries builds one of these for each pack.
      /// </summary>
      public Klv0903VTarget() : base(KlvParserDictionary.KlvVtargetParserKey)
      {
        Name = "VTARGET_PACK";
      }
      #endregion

      #region overrides

      /// <summary>
      /// A known tag gets a name and, for the tags handled here, a decoded value in both a field
      /// and item.DecodedValue. Known tags without decoding are still stored with only their name.
      /// An unknown tag is not stored at all.
      /// </summary>
      public override void AddItem(KlvDataItem item)
      {
        bool add = true;

        switch (item.Tag)
        {
          case UID_TARGET_CENTER_PIXEL:
            item.Name = "TARGET_CENTER_PIXEL";
            // The raw bytes are read as an unsigned integer. The three pixel fields hold whatever
            // the conversion returns, with no further splitting.
            item.DecodedValue = CenterPixel = KlvParser.KlvConvertBytesToUInt64(item.Value);
            break;
          case UID_TARGET_TOPLEFT_PIXEL:
            item.Name = "TARGET_TOPLEFT_PIXEL";
            item.DecodedValue = TopLeftPixel = KlvParser.KlvConvertBytesToUInt64(item.Value);
            break;
          case UID_TARGET_BOTTOMRIGHT_PIXEL:
            item.Name = "TARGET_BOTTOMRIGHT_PIXEL";
            item.DecodedValue = BottomRightPixel = KlvParser.KlvConvertBytesToUInt64(item.Value);
            break;
          case UID_TARGET_PRIORITY:
            item.Name = "TARGET_PRIORITY";
            break;
          case UID_TARGET_CONFIDENT_LEVEL:
            item.Name = "TARGET_CONFIDENT_LEVEL";
            item.DecodedValue = ConfidentLevel = KlvParser.KlvConvertBytesToUInt16(item.Value);
            break;
          case UID_TARGET_DETECTION_HISTORY:
            item.Name = "TARGET_DETECTION_HISTORY";
            item.DecodedValue = DetectionHistory = KlvParser.KlvConvertBytesToUInt16(item.Value);
            break;
          case UID_TARGET_PIXEL_PERCENTAGE:
            item.Name = "TARGET_PIXEL_PERCENTAGE";
            break;
          case UID_TARGET_COLOR:
            item.Name = "TARGET_COLOR";
            // Only an exact 3-byte value is used, read as red, green and blue with full alpha. Any
            // other length leaves ObjectColor null but still stores the named item.
            if (item.Value.Length == 3)
            {
              item.DecodedValue = ObjectColor = Color.FromArgb(item.Value[0], item.Value[1], item.Value[2]);
            }
            break;
          case UID_TARGET_INTENSITY:
            item.Name = "TARGET_INTENSITY";
            item.DecodedValue = Intensity = KlvParser.KlvConvertBytesToUInt(item.Value);
            break;
          case UID_TARGET_LOCATION_LATITUDE_OFFSET:
            item.Name = "TARGET_LOCATION_LATITUDE_OFFSET";
            // Both offsets use 3 bytes over -19.2..19.2.
            item.DecodedValue = LocationLatitudeOffset = KlvParser.KlvDecodeFloatIMAPB(item.Value,-19.2, 19.2,3);
            break;
          case UID_TARGET_LOCATION_LONGITUDE_OFFSET:
            item.Name = "TARGET_LOCATION_LONGITUDE_OFFSET";
            item.DecodedValue = LocationLongitudeOffset = KlvParser.KlvDecodeFloatIMAPB(item.Value,-19.2, 19.2,3);
            break;
          case UID_TARGET_HEIGHT:
            item.Name = "TARGET_HEIGHT";
            item.DecodedValue = Height = KlvParser.KlvDecodeFloatIMAPB(item.Value,-900, 19000,2);
            break;
          case UID_TARGET_TOP_LEFT_LATITUDE_OFFSET:
            item.Name = "TARGET_TOP_LEFT_LATITUDE_OFFSET";
            break;
          case UID_TARGET_TOP_LEFT_LONGITUDE_OFFSET:
            item.Name = "TARGET_TOP_LEFT_LONGITUDE_OFFSET";
            break;
          case UID_TARGET_BOTTOM_RIGHT_LATITUDE_OFFSET:
            item.Name = "TARGET_BOTTOM_RIGHT_LATITUDE_OFFSET";
            break;
          case UID_TARGET_BOTTOM_RIGHT_LONGITUDE_OFFSET:
            item.Name = "TARGET_BOTTOM_RIGHT_LONGITUDE_OFFSET";
            break;
          case UID_TARGET_LOCATION:
            item.Name = "TARGET_LOCATION";
            // A new location object is made for each tag 17 item, so a repeated tag replaces the
            // earlier one.
            item.DecodedValue = LocationPack = new KlvLocationStruct();
            ParseLocationStructure(item.Value, ref LocationPack);
            break;
          case UID_TARGET_BOUNDARY:
            item.Name = "TARGET_BOUNDARY";
            break;
          case UID_TARGET_PIXEL_ROW:
            item.Name = "TARGET_PIXEL_ROW";
            item.DecodedValue = PixelRow = KlvParser.KlvConvertBytesToUInt(item.Value);
            break;
          case UID_TARGET_PIXEL_COLUMN:
            item.Name = "TARGET_PIXEL_COLUMN";
            item.DecodedValue = PixelColumn = KlvParser.KlvConvertBytesToUInt(item.Value);
            break;
          case UID_TARGET_FPA_INDEX:
            item.Name = "TARGET_FPA_INDEX";
            break;
          case UID_TARGET_VMASK:
            item.Name = "TARGET_VMASK";
            break;
          case UID_TARGET_VOBJECT:
            item.Name = "TARGET_VOBJECT";
            // VObject is a class, so DecodedValue and the field point to the same object that
            // ParseVObject then fills.
            item.DecodedValue = VObject = new Klv0903VObject();
            ParseVObject(item.Value, ref VObject);
            break;
          case UID_TARGET_VFEATURE:
            item.Name = "TARGET_VFEATURE";
            break;
          case UID_TARGET_VTRACKER:
            item.Name = "TARGET_VTRACKER";
            // The same sharing applies to the tracker, which ParseVTracker fills through its own
            // AddItem.
            item.DecodedValue = VTracker = new Klv0903VTracker();
            ParseVTracker(item.Value, ref VTracker);
            break;
          case UID_TARGET_VCHIP:
            item.Name = "TARGET_VCHIP";
            break;
          case UID_TARGET_VCHIP_SERIES:
            item.Name = "TARGET_VCHIP_SERIES";
            break;
          default:
            add = false;
            break;
        }

        // Only items that matched a known tag reach the base list that ToXml and ToString iterate.
        if (add)
          base.AddItem(item);
      }


      public override string ToXml()
      {
        // Items are written in the order they were added. A VCHIP series item is written as an
        // empty element rather than through its own ToXml.
        string xml = "<Klv0903VTarget>";
        foreach (KlvDataItem i in Items)
        {
          if (i.Tag == UID_TARGET_VCHIP_SERIES)
          {
            xml += "<KlvVChipSeries></KlvVChipSeries>";
          }
          else
          {
            xml += i.ToXml();
          }
        }
        xml += "</Klv0903VTarget>";
        return xml;
      }

      public override string ToString()
      {
        string myReturn = string.Empty;
        // Concatenates each item's text and leaves out VCHIP series items entirely.
        foreach (KlvDataItem i in Items)
        {
          if (i.Tag != UID_TARGET_VCHIP_SERIES)
          {
            myReturn += i.ToString();
          }
        }
        return myReturn;
      }
      #endregion

      #region Properties
      /// <summary>
      /// Returns a point with X from index 1, Y from index 0 and Z from index 2 of the location. It
      /// returns null when no location item has been parsed.
      /// </summary>
      public ArcGIS.Desktop.Internal.DesktopService.WKSPointZ? Location
      {
        get
        {
          if (LocationPack != null && LocationPack.GeoCoordinates != null)
          {
            return new ArcGIS.Desktop.Internal.DesktopService.WKSPointZ()
            {
              X = LocationPack.GeoCoordinates[1],
              Y = LocationPack.GeoCoordinates[0],
              Z = LocationPack.GeoCoordinates[2]
            };
          }
          return null;
        }
      }
      #endregion

      #region Local Variables
      /// <summary>
      /// Tag numbers matched against item.Tag in AddItem, ToXml and ToString.
      /// </summary>
      public const int UID_TARGET_ID = 0;
      public const int UID_TARGET_CENTER_PIXEL = 1;
      public const int UID_TARGET_TOPLEFT_PIXEL = 2;
      public const int UID_TARGET_BOTTOMRIGHT_PIXEL = 3;
      public const int UID_TARGET_PRIORITY = 4;
      public const int UID_TARGET_CONFIDENT_LEVEL = 5;
      public const int UID_TARGET_DETECTION_HISTORY = 6;
      public const int UID_TARGET_PIXEL_PERCENTAGE = 7;
      public const int UID_TARGET_COLOR = 8;
      public const int UID_TARGET_INTENSITY = 9;
      public const int UID_TARGET_LOCATION_LATITUDE_OFFSET = 10;
      public const int UID_TARGET_LOCATION_LONGITUDE_OFFSET = 11;
      public const int UID_TARGET_HEIGHT = 12;
      public const int UID_TARGET_TOP_LEFT_LATITUDE_OFFSET = 13;
      public const int UID_TARGET_TOP_LEFT_LONGITUDE_OFFSET = 14;
      public const int UID_TARGET_BOTTOM_RIGHT_LATITUDE_OFFSET = 15;
      public const int UID_TARGET_BOTTOM_RIGHT_LONGITUDE_OFFSET = 16;
      public const int UID_TARGET_LOCATION = 17;
      public const int UID_TARGET_BOUNDARY = 18;
      public const int UID_TARGET_PIXEL_ROW = 19;
      public const int UID_TARGET_PIXEL_COLUMN = 20;
      public const int UID_TARGET_FPA_INDEX = 21;
      public const int UID_TARGET_VMASK = 101;
      public const int UID_TARGET_VOBJECT = 102;
      public const int UID_TARGET_VFEATURE = 103;
      public const int UID_TARGET_VTRACKER = 104;
      public const int UID_TARGET_VCHIP = 105;
      public const int UID_TARGET_VCHIP_SERIES = 106;
      #endregion
    }

    /// <summary>
    /// 0903 VOBJECT
    /// </summary>
    public class Klv0903VObject
    {
      #region Public Variables
      /// <summary>
      /// Filled from tag 1 and tag 2 by ParseVObject; a tag that is absent leaves its field null.
      /// </summary>
      public string Ontology;
      public string OntologyClass;
      #endregion

      #region Overrides

      /// <summary>
      /// A null field prints as an empty value after its label.
      /// </summary>
      public override string ToString()
      {
        string myReturn = string.Empty;
        myReturn += "ONTOLOGY=" + Ontology + "\n";
        myReturn += "ONTOLOGYS_CLASS=" + OntologyClass + "\n";
        return myReturn;
      }
      #endregion
    }

    /// <summary>
    /// Class to hold Velocity and Acceleration information.
    /// </summary>
    public class Klv0903VelocityStruct
    {
      #region Public Variables
      /// <summary>
      /// The meaning of these fields depends on the item that filled them: tag 10 for velocity or
      /// tag 11 for acceleration in the tracker.
      /// </summary>
      public double XComponent;
      public double YComponent;
      public double ZComponent;
      public double XSigma;
      public double YSigma;
      public double ZSigma;
      public double RhoXY;
      public double RhoXZ;
      public double RhoYZ;
      #endregion

      #region overrides
      public override string ToString()
      {
        string myReturn = string.Empty;
        myReturn += string.Format("XComponent={0}\n", XComponent);
        myReturn += string.Format("YComponent={0}\n", YComponent);
        myReturn += string.Format("ZComponent={0}\n", ZComponent);
        myReturn += string.Format("XSigma={0}\n", XSigma);
        myReturn += string.Format("YSigma={0}\n", YSigma);
        myReturn += string.Format("ZSigma={0}\n", ZSigma);
        myReturn += string.Format("RhoXY={0}\n", RhoXY);
        myReturn += string.Format("RhoXZ={0}\n", RhoXZ);
        myReturn += string.Format("RhoYZ={0}\n", RhoYZ);

        return myReturn;
      }
      #endregion
    }

    /// <summary>
    /// Class to hold 0903 VTRACKER data
    /// </summary>
    public class Klv0903VTracker : KlvLocalDataSet
    {
      #region Public Variables
      /// <summary>
      /// Fields without a matching decode in AddItem keep their default values.
      /// </summary>
      public ushort TrackID;
      public Klv0903DetectionStatus DetectionStatus;
      public DateTime StartTimeStamp;
      public DateTime EndTimeStamp;
      public string Algorithm;
      public ushort Confidence;
      public ushort TrackPointsCount;
      public List<KlvLocationStruct> Locus;
      public Klv0903VelocityStruct Velocity;
      public Klv0903VelocityStruct Acceleration;
      #endregion

      #region Constructor
      /// <summary>
      /// Created by the target's AddItem for a tag 104 item.
      /// </summary>
      public Klv0903VTracker() : base(KlvParserDictionary.KlvVtrackerParserKey)
      {
        Name = "Klv0903VTracker";
      }
      #endregion

      #region overides

      public override void AddItem(KlvDataItem item)
      {
        bool add = true;

        switch (item.Tag)
        {
          // Unknown tags are dropped and named-only tags are stored undecoded, following the same
          // scheme as the target.
          case UID_TRACK_ID:
            item.Name = "TRACK_ID";
            item.DecodedValue = TrackID = KlvParser.KlvConvertBytesToUInt16(item.Value);
            break;
          case UID_DETECTION_STATUS:
            item.Name = "DETECTION_STATUS";
            // A number outside 0..3 is still cast, giving an enum value with no named member.
            item.DecodedValue = DetectionStatus = (Klv0903DetectionStatus)KlvParser.KlvConvertBytesToUInt(item.Value);
            break;
          case UID_START_TIME_STAMP:
            item.Name = "START_TIME_STAMP";
            // The 8-byte value is treated as microseconds after KlvParser.UnixTime1970. Each unit
            // becomes 10 ticks of 100 ns, so 1,000,000 adds one second.
            item.DecodedValue = StartTimeStamp = KlvParser.UnixTime1970.AddTicks((long)KlvParser.KlvConvertBytesToUInt64(item.Value) * (long)10);
            break;
          case UID_END_TIME_STAMP:
            item.Name = "END_TIME_STAMP";
            item.DecodedValue = EndTimeStamp = KlvParser.UnixTime1970.AddTicks((long)KlvParser.KlvConvertBytesToUInt64(item.Value) * (long)10);
            break;
          case UID_BOUNDING_BOX:
            item.Name = "BOUNDING_BOX";
            break;
          case UID_ALGORITHM:
            item.Name = "ALGORITHM";
            break;
          case UID_CONFIDENCE:
            item.Name = "CONFIDENCE";
            break;
          case UID_TRACK_POINTS_COUNT:
            item.Name = "TRACK_POINTS_COUNT";
            break;
          case UID_LOCUS:
            item.Name = "LOCUS";
            // A new list is made for each locus item, so a repeated item replaces the earlier
            // list.
            Locus = new List<KlvLocationStruct>();
            ParseLocusArray(item.Value, ref Locus);
            item.DecodedValue = Locus;
            break;
          case UID_VELOCITY:
            item.Name = "VELOCITY";
            // An existing Velocity object is reused. A second velocity item therefore overwrites
            // only the fields its bytes cover, and the rest keep the first item's values.
            if (Velocity == null)
            {
              item.DecodedValue = Velocity = new Klv0903VelocityStruct();
            }
            ParseVelocity(item.Value, Velocity);
            item.DecodedValue = Velocity;
            break;
          case UID_ACCELERATION:
            item.Name = "ACCELERATION";
            // Acceleration follows the same reuse rule as Velocity.
            if (Acceleration == null)
            {
              item.DecodedValue = Acceleration = new Klv0903VelocityStruct();
            }
            ParseVelocity(item.Value, Acceleration);
            item.DecodedValue = Acceleration;
            break;
          default:
            add = false;
            break;
        }

        if (add)
          base.AddItem(item);
      }
      #endregion

      #region LocalVariables
      public const int UID_TRACK_ID = 1;
      public const int UID_DETECTION_STATUS = 2;
      public const int UID_START_TIME_STAMP = 3;
      public const int UID_END_TIME_STAMP = 4;
      public const int UID_BOUNDING_BOX = 5;
      public const int UID_ALGORITHM = 6;
      public const int UID_CONFIDENCE = 7;
      public const int UID_TRACK_POINTS_COUNT = 8;
      public const int UID_LOCUS = 9;
      public const int UID_VELOCITY = 10;
      public const int UID_ACCELERATION = 11;
      #endregion
    }

    /// <summary>
    /// Raw class to hold 0903 VMTI data
    /// </summary>
    public class Klv0903VMTIStruct : KlvLocalDataSet
    {
      #region Public Variables

      /// <summary>
      /// Fields whose tags never arrive keep default values.
      /// </summary>
      public DateTime TimeStamp;
      public string SystemName;
      public ushort Version;
      public uint DetectedTargetCount;
      public uint ReportedTargetCount;
      public uint FrameNumber;
      public uint FrameWidth;
      public uint FrameHeight;
      public string SourceSensor;
      public double SensorHFOV;
      public double SensorVFOV;
      public byte[] MotionImageryID;
      public List<Klv0903VTarget> VTargets;
      #endregion

      #region Constructor
      /// <summary>
      /// Created by Klv0903Parser.CreateDataSet as the top-level container.
      /// </summary>
      public Klv0903VMTIStruct() : base(KlvParserDictionary.Klv0903ParserKey)
      {
        Name = "Klv0903VMTIStruct";
      }
      #endregion

      #region Overrides
      public override void AddItem(KlvDataItem item)
      {
        bool add = true;

        switch (item.Tag)
        {
          // The checksum is stored by name only; nothing here checks it.
          case UID_CHECKSUM:
            item.Name = "CHECKSUM";
            break;
          case UID_TIME_STAMP:
            item.Name = "TIME_STAMP";
            // Uses the same microsecond-to-ticks conversion as the tracker's time stamps: for
            // example, 2,500,000 becomes 25,000,000 ticks, which is 2.5 s.
            item.DecodedValue = TimeStamp = KlvParser.UnixTime1970.AddTicks((long)KlvParser.KlvConvertBytesToUInt64(item.Value) * (long)10);
            break;
          case UID_SYSTEM_NAME:
            item.Name = "SYSTEM_NAME";
            item.DecodedValue = SystemName = System.Text.Encoding.UTF8.GetString(item.Value);
            break;
          case UID_VERSION_NUMBER:
            item.Name = "VERSION_NUMBER";
            item.DecodedValue = Version = KlvParser.KlvConvertBytesToUInt16(item.Value);
            break;
          case UID_TARGET_DETECTED:
            item.Name = "TARGET_DETECTED";
            item.DecodedValue = DetectedTargetCount = KlvParser.KlvConvertBytesToUInt(item.Value);
            break;
          case UID_TARGET_REPORTED:
            item.Name = "TARGET_REPORTED";
            item.DecodedValue = ReportedTargetCount = KlvParser.KlvConvertBytesToUInt(item.Value);
            break;
          case UID_FRAME_NUMBER:
            item.Name = "FRAME_NUMBER";
            item.DecodedValue = FrameNumber = KlvParser.KlvConvertBytesToUInt(item.Value);
            break;
          case UID_FRAME_WIDTH:
            item.Name = "FRAME_WIDTH";
            item.DecodedValue = FrameWidth = KlvParser.KlvConvertBytesToUInt(item.Value);
            break;
          case UID_FRAME_HEIGHT:
            item.Name = "FRAME_HEIGHT";
            item.DecodedValue = FrameHeight = KlvParser.KlvConvertBytesToUInt(item.Value);
            break;
          case UID_SOURCE_SENSOR:
            item.Name = "SOURCE_SENSOR";
            item.DecodedValue = SourceSensor = System.Text.Encoding.UTF8.GetString(item.Value);
            break;
          case UID_SENSOR_HFOV:
            item.Name = "SENSOR_HFOV";
            // Both fields of view are 2 bytes over 0..180.
            item.DecodedValue = SensorHFOV = KlvParser.KlvDecodeFloatIMAPB(item.Value, 0, 180, 2);
            break;
          case UID_SENSOR_VFOV:
            item.Name = "SENSOR_VFOV";
            item.DecodedValue = SensorVFOV = KlvParser.KlvDecodeFloatIMAPB(item.Value, 0, 180, 2);
            break;
          case UID_MOTION_IMAGERY_ID:
            item.Name = "MOTION_IMAGERY_ID";
            // The raw bytes themselves become the decoded value.
            item.DecodedValue = item.Value;
            break;
          case UID_VTARGET_SERIES:
            item.Name = "VTARGET_SERIES";
            // A fresh list for each series item: ToXml and ToString read VTargets when they meet a
            // tag 101 item.
            VTargets = new List<Klv0903VTarget>();
            ParseVTargetSeries(item.Value, VTargets);
            item.DecodedValue = VTargets;
            break;
          default:
            add = false;
            break;
        }

        if (add)
          base.AddItem(item);
      }


      public override string ToXml()
      {
        string xml = "<Klv0903VMTIStruct>";
        foreach (KlvDataItem i in Items)
        {
          // When a tag 101 item was added through AddItem, VTargets was set at the same time, so
          // the loop has a list to walk. The series is written as each target's XML inside one
          // wrapper element.
          if (i.Tag == UID_VTARGET_SERIES)
          {
            xml += "<Klv0903VTargetSeries>";
            foreach (Klv0903VTarget t in VTargets)
            {
              xml += t.ToXml();
            }
            xml += "</Klv0903VTargetSeries>";
          }
          else
          {
            xml += i.ToXml();
          }
        }
        xml += "</Klv0903VMTIStruct>";
        return xml;
      }

      public override string ToString()
      {
        string myReturn = string.Empty;
        foreach (KlvDataItem i in Items)
        {
          // The series item's own text is replaced by the concatenated text of each target.
          if (i.Tag == UID_VTARGET_SERIES)
          {
            foreach (Klv0903VTarget t in VTargets)
            {
              myReturn += t.ToString();
            }
          }
          else
          {
            myReturn += i.ToString();
          }
        }
        return myReturn;
      }

      #endregion

      #region Local Variables
      public const int UID_CHECKSUM = 1;
      public const int UID_TIME_STAMP = 2;
      public const int UID_SYSTEM_NAME = 3;
      public const int UID_VERSION_NUMBER = 4;
      public const int UID_TARGET_DETECTED = 5;
      public const int UID_TARGET_REPORTED = 6;
      public const int UID_FRAME_NUMBER = 7;
      public const int UID_FRAME_WIDTH = 8;
      public const int UID_FRAME_HEIGHT = 9;
      public const int UID_SOURCE_SENSOR = 10;
      public const int UID_SENSOR_HFOV = 11;
      public const int UID_SENSOR_VFOV = 12;
      public const int UID_MOTION_IMAGERY_ID = 13;
      public const int UID_VTARGET_SERIES = 101;
      #endregion
    }

    /// <summary>
    /// Values cast from the tracker's detection status item.
    /// </summary>
    public enum Klv0903DetectionStatus
    {
      Inactive = 0, Active = 1, Dropped = 2, Stopped = 3
    }
  }
}
