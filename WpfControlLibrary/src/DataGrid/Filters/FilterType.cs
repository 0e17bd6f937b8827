/*
 * Kinds of column value a filter reads; columns default to Text.
 */
namespace WpfControlLibrary.DataGrid.Filters
{
  public enum FilterType
  {
    Text,
    Numeric,
    Date
  }
}
