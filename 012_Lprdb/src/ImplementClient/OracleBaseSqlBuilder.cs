/*
 * Builds Oracle SELECT text: ToSql fills Where according to the search method, then leaves the
 * rest to the base builder's SqlFormat placeholders. Row limits use ROWNUM. SEARCH_AS_SQL leaves
 * Where untouched.
 */
using System;
using CSharpMisc.Misc;
using Lprdb.InterfaceClient;

namespace Lprdb.ImplementClient
{
    internal class OracleBaseSqlBuilder : BaseSqlBuilder
    {
        public OracleBaseSqlBuilder()
        {
            SqlFormat = "SELECT %FIELD% FROM %TABLE% %WHERE% %TOP%";
        }

        /// <summary>
        /// Doubles single quotes so the plate stays inside its literal; O'B becomes O''B.
        /// </summary>
        private static string escape(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        public override string ToSql()
        {
            string orderBy = string.Empty;
            if (Method != EQueryMethod.SEARCH_AS_SQL)
            {
                switch (Method)
                {
                    case EQueryMethod.SEARCH_AS_EQUAL:
                        Where = string.Format(" WHERE LOWER({0}) = LOWER('{1}') ", PlateField, escape(Plate));
                        break;
                    case EQueryMethod.SEARCH_AS_LIKE:
                        Where = string.Format(" WHERE LOWER({0}) LIKE LOWER('%{1}%') ", PlateField, escape(Plate));
                        break;
                    case EQueryMethod.SEARCH_AS_PATTERN:
                        // Reversed match: the plate is the text and each stored value acts as the
                        // LIKE pattern.
                        Where = string.Format(" WHERE LOWER('{1}') LIKE LOWER({0}) ", PlateField, escape(Plate));
                        break;
                    // Transform runs MaxErrors - 1 times, so MaxErrors of 1 or less keeps the
                    // initial templates. Each template becomes one LIKE term joined by OR, and
                    // results are sorted by the plate field.
                    case EQueryMethod.SEARCH_AS_FUZZY:
                        var list = FuzzySearch.CreatePlateTemplates(Plate);
                        for (int counter = 1; counter < MaxErrors; counter++)
                        {
                            FuzzySearch.Transform(ref list);
                        }
                        string whereStatement = string.Empty;
                        foreach (object item in list)
                        {
                            if (!String.IsNullOrEmpty(whereStatement))
                            {
                                whereStatement += " OR ";
                            }
                            whereStatement += string.Format(" LOWER({0}) like LOWER('{1}') ", PlateField, escape(Convert.ToString(item)));
                        }
                        
                        Where = string.Format(" where ({0}) ", whereStatement);
                        orderBy = string.Format(" order by {0}", PlateField);
                        break;
                    default:
                        throw new NotSupportedException();
                }
            }
            return base.ToSql() + orderBy;
        }

        /// <summary>
        /// Starts with AND, so the limit joins the preceding WHERE condition; MaxItems of 0 or less
        /// falls back to the base value.
        /// </summary>
        protected override string FormatMaxItem
        {
            get
            {
                if (MaxItems > 0)
                    return String.Format(" AND ROWNUM <= {0}", MaxItems);
                return base.FormatMaxItem;
            }
        }
    }
}
