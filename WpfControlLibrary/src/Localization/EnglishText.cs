/*
 * Builds the English lookup table that LocalizedText registers under en-GB and en-US. Each key is
 * a TextId value and each value is the text shown to the user. A new dictionary is built on each
 * call, but LocalizedText calls this once and shares that one instance between both cultures. Keys
 * come from the TextId fields rather than literals, so a key stays in step if a field's string
 * changes.
 */
#region Using Statements
using System.Collections.Generic;
#endregion

namespace WpfControlLibrary.Localization
{
   internal static class EnglishText
   {
      #region Methods

      public static Dictionary<string, string> GetTranslations()
      {
         // Entries are set through the indexer, so a repeated key overwrites the earlier text
         // instead of throwing as Add would.
         Dictionary<string, string> translations = new Dictionary<string, string>();

         translations[TextId.Default] = "Default";
         translations[TextId.Yes] = "Yes";
         translations[TextId.No] = "No";
         translations[TextId.Save] = "Save";
         translations[TextId.Name] = "Name";
         translations[TextId.All] = "All";
         translations[TextId.EqualsId] = "Equals";
         translations[TextId.LessThan] = "Less than";
         translations[TextId.GreaterThan] = "Greater than";
         translations[TextId.Before] = "Before";
         translations[TextId.After] = "After";
         translations[TextId.Between] = "Between";
         translations[TextId.BeginsWith] = "Begins with";
         translations[TextId.EndsWith] = "Ends with";
         translations[TextId.Contains] = "Contains";
         translations[TextId.CurrentMonth] = "Current month";
         translations[TextId.PreviousMonth] = "Previous month";
         translations[TextId.NextMonth] = "Next month";

         //Shared strings used for both filtering and column layouts
         translations[TextId.GridSettings] = "Grid settings";
         translations[TextId.ColumnLayouts] = "Column layouts";
         translations[TextId.AutoAdjustColumns] = "Auto adjust columns";
         translations[TextId.HideFilterRow] = "Hide filter row";
         translations[TextId.ShowFilterRow] = "Show filter row";

         //Column layout Strings
         translations[TextId.StandardLayout] = "Standard layout";
         translations[TextId.UseDefaultLayout] = "Use as default layout";
         translations[TextId.DeleteLayout] = "Delete layout";
         translations[TextId.SaveCurentLayout] = "Save curent layout";
         translations[TextId.LayoutAlreadyExists] = "A layout with this name already exists.";

         //Filter Strings
         translations[TextId.ClearAllFilters] = "Clear all filters";
         translations[TextId.SaveFilter] = "Save filter";
         translations[TextId.StandardFilter] = "Standard filter";
         translations[TextId.UseDefaultFilter] = "Use as default filter";
         translations[TextId.DeleteFilter] = "Delete filter";
         translations[TextId.SaveCurentFilter] = "Save current filter";
         translations[TextId.FilterAlreadyExists] = "A filter with this name already exists.";
         translations[TextId.AdvancedFilteringOptions] = "Advanced filtering options";
         translations[TextId.ClearFilter] = "Clear filter";
         translations[TextId.Filter] = "Filter";
         translations[TextId.NoItemsMatchingFilter] = "No items matching your filter";

         //Count Strings
         translations[TextId.DisplaysXofXSingular] = "Displays {0} of totally {1} item";
         // {0} and {1} stay in the returned text for the displaying code to fill, for example
         // string.Format(text, 3, 10) gives "Displays 3 of totally 10 items". TextWrapper's Format
         // does not fill them, because it passes the translated text itself as {0}. Choosing the
         // singular or the plural id is left to the caller.
         translations[TextId.DisplaysXofXPlural] = "Displays {0} of totally {1} items";
         translations[TextId.SelectedSingleItem] = "{0} selected row";
         translations[TextId.SelectedMultipleItems] = "{0} selected rows";
         translations[TextId.NoItemsExist] = "No items exist";

         //Copy Strings
         translations[TextId.Copy] = "Copy";
         // These values are the id strings themselves, which is also what LocalizedText.Get
         // returns for an id that has no entry.
         translations[TextId.CopyWithHeader] = "CopyWithHeader";
         translations[TextId.ExportToExcel] = "ExportToExcel";
         translations[TextId.ExportToExcelWithHeader] = "ExportToExcelWithHeader"; 

         //Amount summation Strings
         translations[TextId.NumberOfSelectedCells] = "NumberOfSelectedCells";
         // As with the copy entries, these summation values match their key strings, so a user
         // sees the same text whether the id is found here or not.
         translations[TextId.NumberOfSelectedAmountCells] = "NumberOfSelectedAmountCells";
         translations[TextId.SummationsAmountCells] = "SummationsAmountCells";         
         translations[TextId.Total] = "Total";
         translations[TextId.Maximum] = "Maximum";
         translations[TextId.Minimum] = "Minimum";
         translations[TextId.Average] = "Average";

         // There are no entries for TextId.Cut or TextId.Paste, so lookups for those return the id
         // string unless a resolver supplies text.
         return translations;
      }

      #endregion
   }
}
