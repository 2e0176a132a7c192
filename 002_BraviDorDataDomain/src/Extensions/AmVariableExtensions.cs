/*
 * Sorts variables by DisplayOrderNumber, then by FriendlyName, with zero sent last via
 * int.MaxValue. For example, orders 2, 0, 1 become 1, 2, 0.
 */
using System.Collections.Generic;
using System.Linq;
using BraviDor.Data.Domain.Models;

namespace BraviDor.Data.Domain.Extensions
{
    public static class AmVariableExtensions
    {
        public static IOrderedEnumerable<IAmVariable> OrderByDisplayOrderNumber(this IEnumerable<IAmVariable> source)
        {
            return source.OrderBy(var => var.DisplayOrderNumber == 0 ? int.MaxValue : var.DisplayOrderNumber)
                    .ThenBy(var => var.FriendlyName);
        }
    }
}
