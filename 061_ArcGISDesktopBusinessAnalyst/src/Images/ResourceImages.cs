/*
 * Builds a fixed catalog of ResourceImage objects, each made from an icon name string.
 * GetImageListByCategoryKey returns a freshly built list of images for one of five picker
 * categories. The nested static classes group named images by the part of the UI that shows them,
 * and their values are created once when each nested class is first used.
 * DataBrowser.GetImageByCategoryKey maps category labels to a single image and falls back to a
 * bullet-list icon for any label it does not know.
 */
using System.Collections.Generic;
using ArcGIS.Desktop.BusinessAnalyst.Images;

namespace ArcGIS.Desktop.BusinessAnalyst.Images
{
  /// <summary>
  /// Usage: ResourceImages.Folder or ResourceImages.Folder.BitmapImage
  /// </summary>
  internal static class ResourceImages
  {
    /// <summary>
    /// Return a list of resource images that match the given category key.
    /// </summary>
    /// <param name="key"></param>
    /// <returns></returns>
    public static IEnumerable<ResourceImage> GetImageListByCategoryKey(string key)
    {
      // The switch compares strings exactly and is case-sensitive, so "People" or " people"
      // matches no case and gets the empty list from default. A null key also reaches default,
      // because no case matches null.
      switch (key)
      {
        // Each case builds a new List on every call, so a caller may add, remove or reorder items
        // without changing what the next caller receives.
        case "people":
          // Items keep the order written here, so any picker that binds to this list directly
          // shows them in this order; entries with a "2_" or "3_" suffix are separate icons, not
          // duplicates.
          return new List<ResourceImage>
          {
            new ResourceImage("BusinessAnalystBabyBoomers"),
            new ResourceImage("BusinessAnalystBlueCollarWorker"),
            new ResourceImage("BusinessAnalystCategoriesBehavior"),
            new ResourceImage("BusinessAnalystCategoriesHouseholds"),
            new ResourceImage("BusinessAnalystCategoriesMaritalStatus"),
            new ResourceImage("BusinessAnalystCategoriesTapestry2_"),
            new ResourceImage("BusinessAnalystChlid"),
            new ResourceImage("BusinessAnalystFemalePopulation"),
            new ResourceImage("BusinessAnalystGenerationAlpha"),
            new ResourceImage("BusinessAnalystGenerationX"),
            new ResourceImage("BusinessAnalystGenerationZ"),
            new ResourceImage("BusinessAnalystGreatestGeneration"),
            new ResourceImage("BusinessAnalystGroup"),
            new ResourceImage("BusinessAnalystMalePopulation"),
            new ResourceImage("BusinessAnalystMillennials"),
            new ResourceImage("BusinessAnalystPerCapitaIncome"),
            new ResourceImage("BusinessAnalystRaceAndEthnicity"),
            new ResourceImage("BusinessAnalystSenior"),
            new ResourceImage("BusinessAnalystServiceWorker"),
            new ResourceImage("BusinessAnalystSupport"),
            new ResourceImage("BusinessAnalystUser2_"),
            new ResourceImage("BusinessAnalystUser"),
            new ResourceImage("BusinessAnalystWhiteCollarWorker"),
          };
        // Building and home-value icons; the names here do not appear in any other category list.
        case "buildings":
          return new List<ResourceImage>
          {
            new ResourceImage("BusinessAnalystAverageRent"),
            new ResourceImage("BusinessAnalystAvgHouseholdIncome"),
            new ResourceImage("BusinessAnalystBank"),
            new ResourceImage("BusinessAnalystBuilding"),
            new ResourceImage("BusinessAnalystBusiness"),
            new ResourceImage("BusinessAnalystClinic"),
            new ResourceImage("BusinessAnalystGroceries"),
            new ResourceImage("BusinessAnalystHome2_"),
            new ResourceImage("BusinessAnalystHome"),
            new ResourceImage("BusinessAnalystHomeGeneric"),
            new ResourceImage("BusinessAnalystHomeValue2_"),
            new ResourceImage("BusinessAnalystHomeValue"),
            new ResourceImage("BusinessAnalystHospital"),
            new ResourceImage("BusinessAnalystHouse2_"),
            new ResourceImage("BusinessAnalystHouse"),
            new ResourceImage("BusinessAnalystMortgagePayment"),
            new ResourceImage("BusinessAnalystPercentHomeOwners"),
            new ResourceImage("BusinessAnalystPolicy"),
          };
        // The smallest category, with five icons.
        case "transport":
          return new List<ResourceImage>
          {
            new ResourceImage("BusinessAnalystBoat"),
            new ResourceImage("BusinessAnalystBus"),
            new ResourceImage("BusinessAnalystCar"),
            new ResourceImage("BusinessAnalystTrain"),
            new ResourceImage("BusinessAnalystTravel"),
          };
        // Activity icons, in the same per-call new-list form as the other categories.
        case "sport":
          return new List<ResourceImage>
          {
            new ResourceImage("BusinessAnalystBaseball"),
            new ResourceImage("BusinessAnalystBasketball"),
            new ResourceImage("BusinessAnalystBicycle"),
            new ResourceImage("BusinessAnalystFootball"),
            new ResourceImage("BusinessAnalystHockey"),
            new ResourceImage("BusinessAnalystSportingEvents"),
            new ResourceImage("BusinessAnalystWalking"),
          };
        // Catch-all category holding every remaining icon name, including general UI shapes such
        // as arrows, circles and squares.
        case "other":
          return new List<ResourceImage>
          {
            new ResourceImage("BusinessAnalystAdd"),
            new ResourceImage("BusinessAnalystAdhesiveBandage"),
            new ResourceImage("BusinessAnalystApparel"),
            new ResourceImage("BusinessAnalystAuthorize"),
            new ResourceImage("BusinessAnalystAvgNetWorth"),
            new ResourceImage("BusinessAnalystBlankMapPin"),
            new ResourceImage("BusinessAnalystBurger"),
            new ResourceImage("BusinessAnalystCalendar"),
            new ResourceImage("BusinessAnalystCat"),
            new ResourceImage("BusinessAnalystCategoriesAge"),
            new ResourceImage("BusinessAnalystCategoriesJobs"),
            new ResourceImage("BusinessAnalystCategoriesKeyFacts"),
            new ResourceImage("BusinessAnalystCategoriesLanguage"),
            new ResourceImage("BusinessAnalystCategoriesPoverty"),
            new ResourceImage("BusinessAnalystChat"),
            new ResourceImage("BusinessAnalystCircle"),
            new ResourceImage("BusinessAnalystClock"),
            new ResourceImage("BusinessAnalystCloseCircled"),
            new ResourceImage("BusinessAnalystCollection"),
            new ResourceImage("BusinessAnalystComment"),
            new ResourceImage("BusinessAnalystCompass"),
            new ResourceImage("BusinessAnalystComputer"),
            new ResourceImage("BusinessAnalystComputersAndHardware"),
            new ResourceImage("BusinessAnalystContact"),
            new ResourceImage("BusinessAnalystCrime"),
            new ResourceImage("BusinessAnalystCross"),
            new ResourceImage("BusinessAnalystCup"),
            new ResourceImage("BusinessAnalystDashboard"),
            new ResourceImage("BusinessAnalystDescription"),
            new ResourceImage("BusinessAnalystDiningOut"),
            new ResourceImage("BusinessAnalystDirections"),
            new ResourceImage("BusinessAnalystDog"),
            new ResourceImage("BusinessAnalystDownArrow"),
            new ResourceImage("BusinessAnalystDrink"),
            new ResourceImage("BusinessAnalystEducation"),
            new ResourceImage("BusinessAnalystEntertainment2_"),
            new ResourceImage("BusinessAnalystEntertainment"),
            new ResourceImage("BusinessAnalystEnvironmentSettings"),
            new ResourceImage("BusinessAnalystError"),
            new ResourceImage("BusinessAnalystExperimental"),
            new ResourceImage("BusinessAnalystFavorites"),
            new ResourceImage("BusinessAnalystFinancialCharts2_"),
            new ResourceImage("BusinessAnalystFinancialCharts"),
            new ResourceImage("BusinessAnalystFurniture"),
            new ResourceImage("BusinessAnalystGames"),
            new ResourceImage("BusinessAnalystGasoline"),
            new ResourceImage("BusinessAnalystGlobe"),
            new ResourceImage("BusinessAnalystGrant"),
            new ResourceImage("BusinessAnalystHealth"),
            new ResourceImage("BusinessAnalystHeart"),
            new ResourceImage("BusinessAnalystKey"),
            new ResourceImage("BusinessAnalystLabels"),
            new ResourceImage("BusinessAnalystLayers"),
            new ResourceImage("BusinessAnalystLeftArrow"),
            new ResourceImage("BusinessAnalystLine"),
            new ResourceImage("BusinessAnalystLineChart"),
            new ResourceImage("BusinessAnalystList"),
            new ResourceImage("BusinessAnalystMap"),
            new ResourceImage("BusinessAnalystMapPin"),
            new ResourceImage("BusinessAnalystMarketplace"),
            new ResourceImage("BusinessAnalystMedia2_"),
            new ResourceImage("BusinessAnalystMedia"),
            new ResourceImage("BusinessAnalystMedicine"),
            new ResourceImage("BusinessAnalystMobile"),
            new ResourceImage("BusinessAnalystMoney2_"),
            new ResourceImage("BusinessAnalystMoney"),
            new ResourceImage("BusinessAnalystMoney3_"),
            new ResourceImage("BusinessAnalystMusicHeadphones"),
            new ResourceImage("BusinessAnalystPencil"),
            new ResourceImage("BusinessAnalystPet"),
            new ResourceImage("BusinessAnalystPhone"),
            new ResourceImage("BusinessAnalystRestaurantSpending"),
            new ResourceImage("BusinessAnalystRightArrow"),
            new ResourceImage("BusinessAnalystRoundedRect"),
            new ResourceImage("BusinessAnalystServices"),
            new ResourceImage("BusinessAnalystShopping"),
            new ResourceImage("BusinessAnalystSmartPhone"),
            new ResourceImage("BusinessAnalystSocialMediaLikes"),
            new ResourceImage("BusinessAnalystSquare"),
            new ResourceImage("BusinessAnalystSupplyAndDemand"),
            new ResourceImage("BusinessAnalystTablet"),
            new ResourceImage("BusinessAnalystTapestry"),
            new ResourceImage("BusinessAnalystUnemploymentRate"),
            new ResourceImage("BusinessAnalystUpArrow")
          };
        // Unknown keys yield an empty list rather than null, so callers can enumerate the result
        // without a null check.
        default:
          return new List<ResourceImage>();
      }
    }

    /// <summary>
    /// Shared images used across several areas. These are public static fields rather than get-only
    /// properties, and each is created once when Common is first touched, so every reader gets the
    /// same instance.
    /// </summary>
    internal static class Common
    {
      public static ResourceImage Portal = new("Online");
      public static ResourceImage PortalDataBrowser = new("GlobeUI");
      public static ResourceImage Computer = new("GenericDesktopComputer");
      public static ResourceImage ComputerDataBrowser = new("Desktop");
      /// <summary>
      /// Home is shown with the "Map" icon; BenchmarkComparisons.Map is a separate instance built
      /// from the same name.
      /// </summary>
      public static ResourceImage Home = new("Map");
      public static ResourceImage Folder = new("Folder");
      public static ResourceImage Group = new("LayerGroup");

      /// <summary>
      /// Globe and BusinessAnalystLayers sit apart from the navigation icons above;
      /// BusinessAnalystLayers uses the same name as an entry in the "other" category list but is a
      /// different object.
      /// </summary>
      public static ResourceImage Globe = new("ArcGlobe");
      public static ResourceImage BusinessAnalystLayers = new("BusinessAnalystLayers");

      /// <summary>
      /// Status icons for messages and validation states.
      /// </summary>
      public static ResourceImage GenericExclamation = new("GenericExclamation");
      public static ResourceImage GenericCheckMark = new("GenericCheckMark");
      public static ResourceImage GenericWarning = new("GenericWarning");
      public static ResourceImage GenericError = new("GenericError");
    }

    /// <summary>
    /// Icons for ribbon commands. Property names do not always match icon names: BusinessListings
    /// is built from "SearchForBusiness".
    /// </summary>
    internal static class AnalysisRibbon
    {
      public static ResourceImage BusinessAnalyst { get; } = new("BusinessAnalyst");
      public static ResourceImage SuitabilityAnalysis { get; } = new("SuitabilityAnalysis");
      public static ResourceImage TerritoryDesign { get; } = new("TerritoryDesign");
      public static ResourceImage ColorCodedMaps { get; } = new("ColorCodedMaps");
      public static ResourceImage BusinessListings { get; } = new("SearchForBusiness");
    }

    internal static class EvaluateSite
    {
      public static ResourceImage PointOnTheMap { get; } = new("PointOnTheMap");
      public static ResourceImage Find { get; } = new("Find");
    }

    /// <summary>
    /// Icons for the suitability workflow. Most names carry the "Suitability" prefix, but the three
    /// ideal-value icons at the end do not.
    /// </summary>
    internal static class Suitability
    {
      public static ResourceImage AddCriteria { get; } = new("SuitabilityAddCriteria");
      public static ResourceImage AttributeTable { get; } = new("SuitabilityAttributeTable");
      public static ResourceImage CriteriaWindow { get; } = new("SuitabilityCriteriaWindow");
      /// <summary>
      /// The icon name here has a different form, with an underscore, from the other suitability
      /// names, and must be kept exactly as written.
      /// </summary>
      public static ResourceImage SuitabilityPanel { get; } = new("SuitabilityModeler_SuitabilityPanel");
      public static ResourceImage FilterResults { get; } = new("SuitabilityFilterResults");
      public static ResourceImage ImportCriteria { get; } = new("SuitabilityImportCriteria");
      public static ResourceImage RecalculateScores { get; } = new("SuitabilityRecalculateScores");
      public static ResourceImage ResetWeights { get; } = new("SuitabilityResetWeights");
      public static ResourceImage SaveCriteria { get; } = new("SuitabilitySaveCriteria");
      public static ResourceImage SetIdeal { get; } = new("SetIdeal");
      public static ResourceImage AddSetIdeal { get; } = new("AddSetIdeal");
      public static ResourceImage RemoveSetIdeal { get; } = new("RemoveSetIdeal");
    }

    /// <summary>
    /// A single bullet icon; DataBrowser uses the same name for its fallback and for two of its
    /// properties.
    /// </summary>
    internal static class VariableList
    {
      public static ResourceImage ListBullet { get; } = new("ListBulletUI");
    }

    /// <summary>
    /// Report editor buttons. NewClassicReportsButton and ClassicReports are built from the same
    /// icon name but are distinct instances, so changing one property does not change the other.
    /// </summary>
    internal static class ReportEditor
    {
      public static ResourceImage SaveButton { get; } = new("GenericSave");
      public static ResourceImage NewButton { get; } = new("NewInfographicAndSummaryReport");
      public static ResourceImage NewInfographicButton { get; } = new("NewInfographicEditor");
      public static ResourceImage NewClassicReportsButton { get; } = new("NewSummaryReportEditor");
      public static ResourceImage Infographics { get; } = new("InfographicEditor");
      public static ResourceImage ClassicReports { get; } = new("NewSummaryReportEditor");
    }

    /// <summary>
    /// Median, Mean and StandardDeviation all use the "BANumber" icon, so they look identical on
    /// screen while remaining three separate objects.
    /// </summary>
    internal static class BenchmarkComparisons
    {
      public static ResourceImage Benchmark { get; } = new("Benchmark");
      public static ResourceImage Median { get; } = new("BANumber");
      public static ResourceImage Mean { get; } = new("BANumber");
      public static ResourceImage StandardDeviation { get; } = new("BANumber");
      /// <summary>
      /// Neighboring geographies reuse the block-group summary icon also used by
      /// ColorCodedLayer.ResultsSummaryAreas.
      /// </summary>
      public static ResourceImage NeighboringGeographies { get; } = new("BusinessAnalystSummaryViewBlockGroups");
      public static ResourceImage Map { get; } = new("Map");
    }

    /// <summary>
    /// Icons for how a web app site is defined: by polygon, by point or by geography.
    /// </summary>
    internal static class WebAppSites
    {
      public static ResourceImage Polygon { get; } = new("ElementPolygon");
      /// <summary>
      /// Same icon name as EvaluateSite.PointOnTheMap, held in a separate instance.
      /// </summary>
      public static ResourceImage Point { get; } = new("PointOnTheMap");
      public static ResourceImage Geography { get; } = new("Geographies");
    }

    /// <summary>
    /// Data browser icons: a lookup method for category labels plus fixed images for browser views.
    /// </summary>
    internal static class DataBrowser
    {
      /// <summary>
      /// Returns a new ResourceImage on each call, even for the same key. For example, "Income"
      /// gives "CreditsUI", while "income" matches no case and gives the "ListBulletUI" fallback.
      /// </summary>
      public static ResourceImage GetImageByCategoryKey(string key)
      {
        // Labels are matched exactly, so they must equal the incoming category text character for
        // character, spaces and commas included. A null key falls through to default.
        switch (key)
        {
          case "Age":
            return new ResourceImage("CalendarUI");
          case "At Risk":
            return new ResourceImage("ExclamationMarkTriangleUI");
          case "Behaviors":
            return new ResourceImage("BikingUI");
          case "Crime":
            return new ResourceImage("FingerprintUI");
          case "Education":
            return new ResourceImage("EducationUI");
          case "Business":
            return new ResourceImage("OrganizationUI");
          case "Households":
            return new ResourceImage("LocatorUI");
          case "Housing":
            return new ResourceImage("UrbanModelUI");
          case "Jobs":
            return new ResourceImage("ProjectsGreyUI");
          case "Income":
            return new ResourceImage("CreditsUI");
          case "KeyFacts":
            return new ResourceImage("ChartMagnifyingGlassUI");
          case "Landscape":
            return new ResourceImage("VariableCategoryLandscape");
          // This label contains a comma and a space, and only that exact string selects the
          // speech-bubble icon; "Psychographics" maps to the same icon.
          case "Language, Immigration":
            return new ResourceImage("SpeechBubbleUI");
          case "MaritalStatus":
            return new ResourceImage("HeartUI");
          case "Policy":
            return new ResourceImage("CheckShieldUI");
          case "Poverty":
            return new ResourceImage("GlobeUI");
          case "Population":
            return new ResourceImage("UsersUI");
          case "Race":
            return new ResourceImage("GroupUI");
          case "Segmentation":
            return new ResourceImage("MapUI");
          // Two different labels share one icon by stacking their case labels.
          case "RetailDemand":
          case "Supply and Demand":
            return new ResourceImage("GraphTimeSeriesUI");
          case "Spending":
            return new ResourceImage("CreditCardUI");
          // Both capitalizations are listed because matching is case-sensitive; any other casing,
          // such as "TAPESTRY", gets the default icon. "Segmentation" also maps to "MapUI".
          case "Tapestry":
          case "tapestry":
            return new ResourceImage("MapUI");
          case "Health":
            return new ResourceImage("ActivityMonitorUI");
          case "Psychographics":
            return new ResourceImage("SpeechBubbleUI");
          // The last three labels name browser sections rather than data categories. Note that
          // "SharedData" here gives "GroupUI", while the SharedData property below uses
          // "CollaborationUI".
          case "AllCategories":
            return new ResourceImage("VariableCategories");
          case "SharedData":
            return new ResourceImage("GroupUI");
          case "MyData":
            return new ResourceImage("Geodatabase");
          // Any label not listed, including null, gets the bullet-list icon, so the method never
          // returns null.
          default:
            return new ResourceImage("ListBulletUI");
        }
      }

      /// <summary>
      /// Fixed images for browser views and variable entries. SavedVariables and ShowAll use the
      /// same icon name as the fallback above.
      /// </summary>
      public static ResourceImage Variable { get; } = new("LayerGeneric");
      public static ResourceImage Categories { get; } = new("AppLauncherUI");
      public static ResourceImage SavedVariables { get; } = new("ListBulletUI");
      public static ResourceImage Favorites { get; } = new("StarUI");
      public static ResourceImage VariableList { get; } = new("ListData");
      /// <summary>
      /// The icon names here and on "textbullets" are lowercase and must be kept exactly as
      /// written.
      /// </summary>
      public static ResourceImage BySource { get; } = new("genericreduce");
      public static ResourceImage SharedData { get; } = new("CollaborationUI");
      public static ResourceImage ShowAll { get; } = new("ListBulletUI");
      public static ResourceImage Recent { get; } = new("textbullets");
      public static ResourceImage Custom { get; } = new("LayerData");
    }

    /// <summary>
    /// Icons for color-coded layer results. The summary entries match the Top, Bottom, Average,
    /// Areas and Hexagons views of the results pane.
    /// </summary>
    internal static class ColorCodedLayer
    {
      public static ResourceImage Symbology { get; } = new("GenericLayerSymbology");
      public static ResourceImage ResultsPane { get; } = new("ResultsWindowBusinessAnalyst");
      public static ResourceImage ResultsSummaryTop { get; } = new("BusinessAnalystSummaryViewTop");
      public static ResourceImage ResultsSummaryBottom { get; } = new("BusinessAnalystSummaryViewBottom");
      public static ResourceImage ResultsSummaryAverage { get; } = new("BusinessAnalystSummaryViewAverage");
      public static ResourceImage ResultsSummaryAreas { get; } = new("BusinessAnalystSummaryViewBlockGroups");
      public static ResourceImage ResultsSummaryHexagons { get; } = new("HexagonResultsWindow");
    }

    /// <summary>
    /// Icons for result tabs and charts.
    /// </summary>
    internal static class Results
    {
      /// <summary>
      /// This getter returns the same instance as TableTab, so both tabs always show the same icon.
      /// </summary>
      public static ResourceImage BenchmarkComparisonsTab
      {
        get
        {
          // The value is read when the getter runs, not during static initialization. So it is not
          // affected by TableTab being declared further down. A property initializer such as "{
          // get; } = TableTab" would run in textual order and store null.
          return TableTab;
        }
      }

      /// <summary>
      /// Summary, histogram and bubble chart each have their own icon.
      /// </summary>
      public static ResourceImage SummaryTab { get; } = new("SummaryViewResultsWindow");
      public static ResourceImage HistogramTab { get; } = new("Histogram");
      public static ResourceImage BubbleChart { get; } = new("BubbleChart");
      public static ResourceImage TableTab { get; } = new("TableOpen");
    }

    /// <summary>
    /// Images used for Point of Interest searches.
    /// </summary>
    internal static class POISearch
    {
      /// <summary>
      /// The two names carry a "POI_" prefix that separates location results from place results.
      /// </summary>
      public static ResourceImage Locations { get; } = new("POI_Location");
      public static ResourceImage Places { get; } = new("POI_Place");
    }
  }
}
