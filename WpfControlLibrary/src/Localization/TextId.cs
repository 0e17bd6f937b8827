/*
 * Defines the string keys the library uses to look up user-visible text through LocalizedText.
 * EnglishText and SwedishText store their translations under these fields, so both tables and
 * every caller share one spelling. The tables use the default case-sensitive dictionary comparer,
 * so the string value decides a match, not the field name.
 */
namespace WpfControlLibrary.Localization
{
   public static class TextId
   {
      /// <summary>
      /// These are static readonly rather than const, so their values are read at run time and they
      /// cannot be used as attribute arguments or switch case labels.
      /// </summary>
      public static readonly string Default = "Default";
      public static readonly string Yes = "Yes";
      public static readonly string No = "No";
      public static readonly string Save = "Save";
      public static readonly string Name = "Name";
      public static readonly string All = "All";

      /// <summary>
      /// The key is "EqualsId", so a lookup with the literal "Equals" misses and LocalizedText.Get
      /// returns "Equals" unchanged.
      /// </summary>
      public static readonly string EqualsId = "EqualsId";
      public static readonly string LessThan = "LessThan";
      public static readonly string GreaterThan = "GreaterThan";
      public static readonly string Before = "Before";
      public static readonly string After = "After";
      public static readonly string Between = "Between";
      public static readonly string BeginsWith = "BeginsWith";
      public static readonly string EndsWith = "EndsWith";
      public static readonly string Contains = "Contains";
      public static readonly string CurrentMonth = "CurrentMonth";
      public static readonly string PreviousMonth = "PreviousMonth";
      public static readonly string NextMonth = "NextMonth";

      //Shared strings used for both filtering and column layouts
      public static readonly string GridSettings = "GridSettings";
      public static readonly string ColumnLayouts = "ColumnLayouts";
      public static readonly string AutoAdjustColumns = "AutoAdjustColumns";
      public static readonly string HideFilterRow = "HideFilterRow";
      public static readonly string ShowFilterRow = "ShowFilterRow";

      //Column Layout Strings
      public static readonly string StandardLayout = "StandardLayout";
      public static readonly string UseDefaultLayout = "UseDefaultLayout";
      public static readonly string DeleteLayout = "DeleteLayout";
      public static readonly string SaveCurentLayout = "SaveCurentLayout";
      public static readonly string LayoutAlreadyExists = "LayoutAlreadyExists";

      //Filter Strings
      public static readonly string ClearAllFilters = "ClearAllFilters";
      public static readonly string SaveFilter = "SaveFilter";
      public static readonly string StandardFilter = "StandardFilter";
      public static readonly string UseDefaultFilter = "UseDefaultFilter";
      public static readonly string DeleteFilter = "DeleteFilter";
      public static readonly string SaveCurentFilter = "SaveCurentFilter";
      public static readonly string FilterAlreadyExists = "FilterAlreadyExists";
      public static readonly string AdvancedFilteringOptions = "AdvancedFilteringOptions";
      public static readonly string ClearFilter = "ClearFilter";
      public static readonly string Filter = "Filter";
      public static readonly string NoItemsMatchingFilter = "NoItemsMatchingFilter";

      //Count Strings
      public static readonly string DisplaysXofXSingular = "DisplaysXOfXSingular";
      /// <summary>
      /// Both count keys spell "XOf" with a capital O while the field names use "Xof". The tables
      /// key by the value, so only a literal written with the field's casing would miss.
      /// </summary>
      public static readonly string DisplaysXofXPlural = "DisplaysXOfXPlural";
      public static readonly string SelectedSingleItem = "SelectedSingleItem";
      public static readonly string SelectedMultipleItems = "SelectedMultipleItems";
      public static readonly string NoItemsExist = "NoItemsExist";

      //Copy Strings
      public static readonly string Cut = "Cut";
      public static readonly string Copy = "Copy";
      /// <summary>
      /// Paste, like Cut above, has no entry in either translation table, so LocalizedText.Get
      /// returns "Paste" or "Cut" unchanged unless a resolver set through Initialize supplies text.
      /// </summary>
      public static readonly string Paste = "Paste";
      public static readonly string CopyWithHeader = "CopyWithHeader";
      public static readonly string ExportToExcel = "ExportToExcel";
      public static readonly string ExportToExcelWithHeader = "ExportToExcelWithHeader";

      //Amount summation Strings
      public static readonly string NumberOfSelectedCells = "NumberOfSelectedCells";
      /// <summary>
      /// A resolver passed to LocalizedText.Initialize receives these exact strings as ids, so
      /// changing a value changes what it is asked for.
      /// </summary>
      public static readonly string NumberOfSelectedAmountCells = "NumberOfSelectedAmountCells";
      public static readonly string SummationsAmountCells = "SummationsAmountCells";
      public static readonly string Total = "Total";
      public static readonly string Maximum = "Maximum";
      public static readonly string Minimum = "Minimum";
      public static readonly string Average = "Average";
   }
}
