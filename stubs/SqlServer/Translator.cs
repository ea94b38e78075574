// Part of the SQL Server stand-in: the T-SQL that the programs send, made fit for PostgreSQL.
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServer
{
    internal static class Translator
    {
        /// <summary>
        /// [name] becomes name (or "name" when it is no plain identifier) and N'text' becomes 'text';
        /// text inside string literals stays as it is. Table hints WITH (NOLOCK) go, and a statement
        /// that starts SELECT TOP n ends LIMIT n instead. The catalogue master.dbo.sysdatabases lists
        /// PostgreSQL's databases by name.
        /// </summary>
        public static string Sql(string tsql)
        {
            tsql = Regex.Replace(tsql, @"\bmaster\.dbo\.sysdatabases\b", "(SELECT datname AS name FROM pg_database) AS sysdatabases", RegexOptions.IgnoreCase);
            tsql = Regex.Replace(tsql, @"\s+WITH\s*\(\s*NOLOCK\s*\)", " ", RegexOptions.IgnoreCase);
            var top = Regex.Match(tsql, @"^\s*SELECT\s+TOP\s+(\d+)\s", RegexOptions.IgnoreCase);
            if (top.Success)
                tsql = "SELECT " + tsql.Substring(top.Length) + " LIMIT " + top.Groups[1].Value;
            var sql = new StringBuilder(tsql.Length);
            for (int i = 0; i < tsql.Length; i++)
            {
                char c = tsql[i];
                if (c == '\'')
                {
                    int end = i + 1;
                    while (end < tsql.Length)
                    {
                        if (tsql[end] == '\'' && (end + 1 >= tsql.Length || tsql[end + 1] != '\''))
                            break;
                        end += tsql[end] == '\'' ? 2 : 1;
                    }
                    end = System.Math.Min(end, tsql.Length - 1);
                    sql.Append(tsql, i, end - i + 1);
                    i = end;
                }
                else if (c == '[')
                {
                    int end = tsql.IndexOf(']', i);
                    if (end < 0)
                        end = tsql.Length;
                    sql.Append(Identifier(tsql.Substring(i + 1, end - i - 1)));
                    i = end;
                }
                else if ((c == 'N' || c == 'n') && i + 1 < tsql.Length && tsql[i + 1] == '\''
                    && (i == 0 || !IsIdentifierChar(tsql[i - 1])))
                {
                    // the literal follows
                }
                else
                {
                    sql.Append(c);
                }
            }
            return sql.ToString();
        }

        /// <summary>
        /// The call of a stored procedure: its parameters by name, in lower case as PostgreSQL folds
        /// them, in dbo unless it names a schema.
        /// </summary>
        public static string Call(string procedure, IEnumerable<string> parameterNames)
        {
            string name = Sql(procedure);
            if (!name.Contains("."))
                name = "dbo." + name;
            var arguments = new List<string>();
            foreach (var parameter in parameterNames)
                arguments.Add("\"" + parameter.ToLowerInvariant().Replace("\"", "\"\"") + "\" => @" + parameter);
            return "SELECT * FROM " + name + "(" + string.Join(", ", arguments) + ")";
        }

        private static string Identifier(string name)
        {
            foreach (char c in name)
                if (!IsIdentifierChar(c))
                    return "\"" + name.Replace("\"", "\"\"") + "\"";
            return name;
        }

        private static bool IsIdentifierChar(char c)
        {
            return char.IsLetterOrDigit(c) || c == '_';
        }
    }
}
