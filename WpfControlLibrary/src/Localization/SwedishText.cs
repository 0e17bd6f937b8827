/*
 * Builds the Swedish table registered under sv-SE. It is keyed by the same TextId values as the
 * English table, so SetCurrentLanguage can swap tables and every id still resolves. A new
 * dictionary is built on each call, and it is filled through the indexer, so a repeated key
 * overwrites the earlier text rather than throwing. An id missing from this table falls back to
 * the id string in LocalizedText.Get, not to the English text.
 */
#region Using Statements
using System.Collections.Generic;
#endregion

namespace WpfControlLibrary.Localization
{
   internal static class SwedishText
   {
      #region Methods

      public static Dictionary<string, string> GetTranslations()
      {
         var translations = new Dictionary<string, string>();

         // Default keeps the English word, so its value is the same as its key.
         translations[TextId.Default] = "Default";
         translations[TextId.Yes] = "Ja";
         translations[TextId.No] = "Nej";
         translations[TextId.Save] = "Spara";
         translations[TextId.Name] = "Namn";
         translations[TextId.All] = "Alla";
         // This is keyed by TextId.EqualsId, whose string is "EqualsId", not "Equals".
         translations[TextId.EqualsId] = "Är lika med";
         translations[TextId.LessThan] = "Mindre än";
         translations[TextId.GreaterThan] = "Större än";
         translations[TextId.Before] = "Före";
         translations[TextId.After] = "Efter";
         translations[TextId.Between] = "Mellan";
         translations[TextId.BeginsWith] = "Börjar med";
         translations[TextId.EndsWith] = "Slutar med";
         translations[TextId.Contains] = "Innehåller";
         translations[TextId.CurrentMonth] = "Nuvarande månad";
         translations[TextId.PreviousMonth] = "Föregående månad";
         translations[TextId.NextMonth] = "Nästa månad";

         //Shared strings used for both filtering and column layouts
         translations[TextId.GridSettings] = "Tabellinställningar";
         translations[TextId.ColumnLayouts] = "Tabellvyer";
         translations[TextId.AutoAdjustColumns] = "Autojustera kolumner";
         translations[TextId.HideFilterRow] = "Göm filterrad";
         translations[TextId.ShowFilterRow] = "Visa filterrad";

         //Column layout Strings
         translations[TextId.StandardLayout] = "Standard tabellvy";
         translations[TextId.UseDefaultLayout] = "Använd som standardvy";
         translations[TextId.DeleteLayout] = "Ta bort vy";
         translations[TextId.SaveCurentLayout] = "Spara nuvarande vy";
         translations[TextId.LayoutAlreadyExists] = "En tabellvy med detta namn finns redan.";

         //Filter Strings
         translations[TextId.ClearAllFilters] = "Töm alla filter";
         translations[TextId.SaveFilter] = "Spara filter";
         translations[TextId.StandardFilter] = "Standardfilter";
         translations[TextId.UseDefaultFilter] = "Använd som standardfilter";
         translations[TextId.DeleteFilter] = "Ta bort filter";
         translations[TextId.SaveCurentFilter] = "Spara nuvarande filter";
         translations[TextId.FilterAlreadyExists] = "Ett filter med detta namn finns redan.";
         translations[TextId.AdvancedFilteringOptions] = "Avancerade filteralternativ";
         translations[TextId.ClearFilter] = "Töm filter";
         translations[TextId.Filter] = "Filter";
         translations[TextId.NoItemsMatchingFilter] = "Inga poster matchar ditt filter";

         //Count Strings
         translations[TextId.DisplaysXofXSingular] = "Visar {0} av totalt {1} post";
         // The {0} and {1} placeholders must keep the same count and meaning as in the English
         // text. That way a caller formatting with the shown count and the total gets correct text
         // in either language.
         translations[TextId.DisplaysXofXPlural] = "Visar {0} av totalt {1} poster";
         // Singular and plural rows are separate ids, and the choice between them is made by the
         // caller, not here.
         translations[TextId.SelectedSingleItem] = "{0} markerad rad";
         translations[TextId.SelectedMultipleItems] = "{0} markerade rader";
         translations[TextId.NoItemsExist] = "Inga poster finns";

         //Copy Strings
         translations[TextId.Copy] = "Kopiera";
         translations[TextId.CopyWithHeader] = "Kopiera med rubrik";
         translations[TextId.ExportToExcel] = "Export till Excel";
         translations[TextId.ExportToExcelWithHeader] = "Export till Excel med rubrik";
         
         //Amount summation Strings
         translations[TextId.NumberOfSelectedCells] = "Antal markerade celler";
         translations[TextId.NumberOfSelectedAmountCells] = "Antal markerade beloppsceller";
         translations[TextId.SummationsAmountCells] = "Summering for beloppsceller";
         translations[TextId.Total] = "Totalt";
         translations[TextId.Maximum] = "Max";
         translations[TextId.Minimum] = "Min";
         translations[TextId.Average] = "Genomsnitt";

         // Each key here also appears in the English table and the other way round. Switching
         // between sv-SE and en-GB therefore never leaves one of these ids to the id-string
         // fallback.
         return translations;
      }

      #endregion
   }
}
