using System.Linq.Expressions;

namespace WpfControlLibrary.Data
{
    /// <summary>
    /// A view whose source query is narrowed by a filter lambda over the item type. Null means no
    /// filter.
    /// </summary>
    public interface IFilterableCollection
    {
        LambdaExpression Filter { get; set; }
    }
}
