/*
 * Enumerates the three kinds a filter criterion can be declared as.
 */
namespace WpfControlLibrary.DataGrid.Filters
{
  public enum FilterCriterionType
  {
    Expression,
    Auto,
    Custom
  }
}
