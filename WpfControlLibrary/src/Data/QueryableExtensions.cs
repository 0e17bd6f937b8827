/*
 * Each method wraps one of Queryable's generic methods in an expression over the source's own
 * expression, with ElementType as the type argument, and hands it to the source's provider. The
 * Where filters stay composable queries. Count runs at once, and GetPage and SelectDistinct
 * enumerate their results into an array or a list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace WpfControlLibrary.Data
{
    /// <summary>
    /// Builds queries over an IQueryable whose element type is known only at run time.
    /// </summary>
    internal static class QueryableExtensions
    {
        public static ParameterExpression CreateParameterExpression(this IQueryable source)
        {
            return Expression.Parameter(source.ElementType, "item");
        }

        /// <summary>
        /// Applies a filter lambda that takes the element type and returns bool.
        /// </summary>
        public static IQueryable WhereFilter(this IQueryable source, LambdaExpression filter)
        {
            // Quote keeps the lambda an expression tree argument, and its parameter must be of
            // ElementType for Queryable.Where to match.
            return source.Provider.CreateQuery(Call("Where", source, Expression.Quote(filter)));
        }

        /// <summary>
        /// Items whose property (a dotted path) equals value.
        /// </summary>
        public static IQueryable WhereEquals(this IQueryable source, string propertyPath, object value)
        {
            var parameter = source.CreateParameterExpression();
            var property = Property(parameter, propertyPath);
            // The constant takes the property's type so that Equal's operands match; a value not
            // assignable to that type, including null for an int, makes Expression.Constant throw.
            return source.WhereFilter(Expression.Lambda(Expression.Equal(property, Expression.Constant(value, property.Type)), parameter));
        }

        /// <summary>
        /// The distinct values of a property, in order of first appearance.
        /// </summary>
        public static List<object> SelectDistinct(this IQueryable source, string propertyPath)
        {
            var parameter = source.CreateParameterExpression();
            // Converting to object boxes value types, so one Select to object fits any property
            // type.
            var selector = Expression.Lambda(Expression.Convert(Property(parameter, propertyPath), typeof(object)), parameter);
            var call = Expression.Call(typeof(Queryable), "Select", new[] { source.ElementType, typeof(object) }, source.Expression, Expression.Quote(selector));
            return source.Provider.CreateQuery<object>(call).Distinct().ToList();
        }

        public static int Count(this IQueryable source)
        {
            return source.Provider.Execute<int>(Call("Count", source));
        }

        public static object[] GetPage(this IQueryable source, int startIndex, int length)
        {
            // For 100 and 50 this reads items 100 to 149; near the end fewer come back, and past
            // the end none do.
            var skipped = source.Provider.CreateQuery(Call("Skip", source, Expression.Constant(startIndex)));
            var page = skipped.Provider.CreateQuery(Call("Take", skipped, Expression.Constant(length)));
            return ((IEnumerable)page).Cast<object>().ToArray();
        }

        private static MethodCallExpression Call(string method, IQueryable source, params Expression[] arguments)
        {
            return Expression.Call(typeof(Queryable), method, new[] { source.ElementType }, new[] { source.Expression }.Concat(arguments).ToArray());
        }

        private static Expression Property(Expression instance, string propertyPath)
        {
            // Each segment reads a member of the previous result, so "Address.City" gives
            // item.Address.City.
            return propertyPath.Split('.').Aggregate(instance, Expression.PropertyOrField);
        }
    }
}
