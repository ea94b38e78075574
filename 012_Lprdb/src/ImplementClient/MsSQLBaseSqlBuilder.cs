/*
 * Produces Microsoft SQL Server text for a plate search. It fills the inherited Where clause
 * according to the search method, then lets the base builder assemble the statement. Row limits
 * are written as TOP n. When InternalDatabase is set, each condition is narrowed to undeleted,
 * active rows of this Id whose validity window contains the current UTC time.
 */
using System;
using System.Collections.Generic;
using CSharpMisc.Misc;
using Lprdb.InterfaceClient;

namespace Lprdb.ImplementClient
{
    internal class MsSQLBaseSqlBuilder : BaseSqlBuilder
    {
        protected override string FormatMaxItem
        {
            get
            {
                //  TOP max_value
                if (MaxItems > 0)
                    return string.Format(" TOP {0}", MaxItems);
                // A MaxItems of zero or less leaves the limit to the base builder.
                return base.FormatMaxItem;
            }
        }

        public override string ToSql()
        {
            string internalDatabase = string.Empty;
            if (InternalDatabase)
            {
                DateTime now = DateTime.UtcNow;
                var strNow = now.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                // The filter begins with AND so that it can follow the plate condition inside each
                // WHERE built below; when empty it adds nothing.
                internalDatabase = string.Format("AND deleted = 0 AND db_id = '{0}' AND is_active = 1 AND create_date <= '{1}' AND finish_date >= '{1}'", Id, strNow);
            }

            if (Method != EQueryMethod.SEARCH_AS_SQL)
            {
                // Quotes are doubled for the SQL literal: the plate O'K becomes N'O''K'.
                var plate = (base.Plate ?? string.Empty).Replace("'", "''");
                switch (Method)
                {
                    case EQueryMethod.SEARCH_AS_EQUAL:
                        Where = string.Format(" where lower({0}) = lower(N'{1}') {2} order by {0}",
                            this.PlateField, plate, internalDatabase);
                        break;
                    case EQueryMethod.SEARCH_AS_LIKE:
                        Where = string.Format(" where lower({0}) LIKE lower(N'%{1}%') {2} order by {0}",
                            this.PlateField, plate, internalDatabase);
                        break;
                    // This test is reversed: the stored field value acts as the LIKE pattern and
                    // the searched plate as the text, so wildcards such as % in stored values
                    // match.
                    case EQueryMethod.SEARCH_AS_PATTERN:
                        Where = string.Format(" where lower(N'{1}') LIKE lower({0}) {2} order by {0}",
                            this.PlateField, plate, internalDatabase);
                        break;
                    case EQueryMethod.SEARCH_AS_FUZZY:

                        List<object> templates = FuzzySearch.CreatePlateTemplates(Plate);
                        // Starting at 1 applies Transform MaxErrors - 1 times: MaxErrors 3 gives
                        // two passes, and 1 or less gives the plain templates.
                        for (int i = 1; i < MaxErrors; i++)
                        {
                            FuzzySearch.Transform(ref templates);
                        }

                        var str = string.Empty;
                        foreach (var t in templates)
                        {
                            if (str != string.Empty)
                                str += "OR";
                            str += string.Format(" lower({0}) LIKE lower('{1}') ", PlateField, t.ToString().Replace("'", "''"));
                        }

                        // The templates are joined with OR and wrapped in parentheses, so the AND
                        // of the internal filter applies to the whole group.
                        Where = string.Format(" where ({1}) {2} order by {0}", this.PlateField, str, internalDatabase);
                        break;
                    default:
                        throw new NotSupportedException();
                }
            }
            // SEARCH_AS_SQL skips the switch and leaves Where as it was set before.
            return base.ToSql();
        }
    }
}
