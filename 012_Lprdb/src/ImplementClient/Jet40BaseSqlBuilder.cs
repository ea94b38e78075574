/*
 * Jet 4.0 dialect of the builder. It swaps in a template without the NOLOCK hint, emits TOP n only
 * for a positive MaxItems, and, before delegating to the base ToSql, builds a Where clause for the
 * chosen Method. Every comparison goes through LCASE on both sides, so matches ignore letter case,
 * and results are ordered by PlateField.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Lprdb.InterfaceClient;
using CSharpMisc.Misc;

namespace Lprdb.ImplementClient
{
    internal class Jet40BaseSqlBuilder : BaseSqlBuilder
    {
        public Jet40BaseSqlBuilder()
            : base()
        {
            SqlFormat = "select %TOP% %FIELD% from %TABLE% %WHERE%";
        }

        protected override string FormatMaxItem
        {
            get
            {
                if (MaxItems > 0)
                {
                    // MaxItems 50 gives " TOP 50"; zero or negative falls back to no limit.
                    return String.Format(" TOP {0}", MaxItems);
                }
                else
                {
                    return base.FormatMaxItem;
                }
            }
        }

        public override string ToSql()
        {
            if (Method != EQueryMethod.SEARCH_AS_SQL)
            {
                switch (Method)
                {
                    case EQueryMethod.SEARCH_AS_EQUAL:
                        {
                            Where = String.Format(" where LCASE({0}) = LCASE('{1}') order by {0}", PlateField, EscapedPlate);
                            break;
                        }

                    case EQueryMethod.SEARCH_AS_LIKE:
                        {
                            // Contains match: plate A12 becomes LIKE '%A12%', and any * in the
                            // plate has already become %.
                            Where = String.Format(" where LCASE({0}) LIKE LCASE('%{1}%') order by {0}", PlateField, EscapedPlate);
                            break;
                        }

                    case EQueryMethod.SEARCH_AS_PATTERN:
                        {
                            // Reversed match: the stored column values serve as LIKE patterns
                            // tested against the given plate.
                            Where = String.Format(" where LCASE('{1}') LIKE LCASE({0}) order by {0}", PlateField, EscapedPlate);
                            break;
                        }

                    case EQueryMethod.SEARCH_AS_FUZZY:
                        {
                            // Transform runs MaxErrors - 1 times, so MaxErrors of 0 or 1 keeps the
                            // initial templates. Each template becomes its own LIKE test, joined
                            // with OR, and its quotes are doubled at 444.
                            List<object> templates = FuzzySearch.CreatePlateTemplates(Plate);
                            for (int i = 1; i < MaxErrors; ++i)
                            {
                                FuzzySearch.Transform(ref templates);
                            }
                            string wheres = String.Empty;
                            foreach (var num in templates)
                            {
                                if (!String.IsNullOrEmpty(wheres))
                                {
                                    wheres += " OR ";
                                }
                                wheres += String.Format(" LCASE({0}) like LCASE('{1}') ", PlateField, num.ToString().Replace("'", "''"));
                            }

                            Where = String.Format(" where {1} order by {0}", PlateField, wheres);
                            break;
                        }

                    default:
                        {
                            // Unlisted methods throw here; SEARCH_AS_SQL skips the switch and
                            // leaves Where as it was.
                            throw new NotSupportedException();
                        }
                }
            }
            return base.ToSql();
        }
    }
}
