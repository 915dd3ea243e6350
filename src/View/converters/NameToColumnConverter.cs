/*
 * Picks the first column whose SortMemberPath equals a name, using an ordinal, case-sensitive
 * comparison; it expects values in the order name, columns, fallback.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Data;
using JetBrains.UI.Controls.TreeGrid.Revised;

namespace JetBrains.dotTrace.VS.Product.View.converters
{
    public class NameToColumnConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Too few values or wrongly typed inputs give null, and no match gives values[2]: the
            // name "Time" with paths "Name" and "Time" yields the second column, while "Size"
            // yields the fallback.
            if (values.Length < 3)
              return null;
            var name = values[0] as string;
            var columns = values[1] as IEnumerable<TreeGridColumnDefinition>;
            if (name == null || columns == null) return null;
            foreach (var c in columns)
            {
              if (c.SortMemberPath == name)
                return c;
            }
            return values[2];
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            var column = value as TreeGridColumnDefinition;
            // Only the name is sent back, and the column and fallback slots receive null.
            return column == null ? null : new object[] {column.SortMemberPath, null, null};
        }
    }
}
