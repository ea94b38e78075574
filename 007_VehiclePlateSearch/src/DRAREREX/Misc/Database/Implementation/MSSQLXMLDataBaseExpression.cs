using System;
using System.Globalization;
using DRAREREX.Misc.Database.Interface;

namespace DRAREREX.Misc.Database.Implementation
{
    /// <summary>
    /// The T-SQL conditions of a filter, as they go in the Val of its Cond elements: the operator and
    /// its literal, for example =N'A123' or BETWEEN '2020-01-01T00:00:00' AND '2020-01-02T00:00:00'.
    /// Text comes with its quotes already doubled by the filter creator; '*' in a LIKE pattern matches
    /// any text.
    /// </summary>
    public class MSSQLXMLDataBaseExpression : IDataBaseExpression
    {
        public string Less(object value) { return "<" + literal(value); }

        public string Great(object value) { return ">" + literal(value); }

        public string LessOrEqual(object value) { return "<=" + literal(value); }

        public string GreatOrEqual(object value) { return ">=" + literal(value); }

        public string Between(object min, object max) { return "BETWEEN " + literal(min) + " AND " + literal(max); }

        public string Equal(object value) { return "=" + literal(value); }

        public string Not(object value) { return "<>" + literal(value); }

        public string Like(string value) { return "LIKE " + literal(value.Replace('*', '%')); }

        public char[] SearchTextExpression() { return new[] { '*', '%', '_' }; }

        public string GetOperation(FieldCompareOperation operation)
        {
            return operation == FieldCompareOperation.AND ? " AND " : " OR ";
        }

        private static string literal(object value)
        {
            if (value is DateTime)
                return "'" + ((DateTime)value).ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture) + "'";
            if (value is string)
                return "N'" + value + "'";
            if (value is IFormattable)
                return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
            return "'" + Convert.ToString(value, CultureInfo.InvariantCulture).Replace("'", "''") + "'";
        }
    }
}
