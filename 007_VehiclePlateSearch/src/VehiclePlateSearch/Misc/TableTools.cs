/*
 * Moves tabular data between database results, CSV text and domain objects. The two SaveCsv
 * overloads write quoted CSV into a StringBuilder. One takes DbRow arrays and writes a
 * seven-column header; the other takes query DataRows and writes an optional thirteen-column
 * header. LoadFromCsv reads the seven-column form back through ParseCsvLine. QuerySchema builds
 * column selections that include four key columns, TableRowConvertor changes DataTables in place,
 * and FactoryIntellectObject turns single rows into objects, returning null for rows it cannot or
 * does not convert.
 */
using Lprdb;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using DRAREREX.Misc.Database.Implementation;
using VehicleTracerCommon.GUI;
using VehicleTracerCommon.Interfaces;
using VehiclePlateSearch.Interface;
using VehiclePlateSearch.Properties;
using VehiclePlateSearch.Implementation;
using VehiclePlateSearch.Details;

namespace VehiclePlateSearch.Misc
{

    public static class TableTools
    {
        /// <summary>
        /// Writes the header, then one line per row, in the same seven-column order that
        /// LoadFromCsv reads by position, so the two must change together. Dates are written with
        /// ToString() in the current culture, so DateTime.Parse reads them back under the same
        /// culture.
        /// </summary>
        public static StringBuilder SaveCsv(DbRow[] rows)
        {
            var sb = new StringBuilder();

            string[] fields = new[]
                                          {
                                              "plate", "create_date", "finish_date", "is_activate", "comment", "user_name",
                                              "rights"
                                          };
            sb.AppendLine(string.Join(",", fields));

            foreach (var row in rows)
            {
                var csvLines = new List<string>
                                   {
                                       row.plate, row.create_date.ToString(), row.finish_date.ToString(),row.is_active.ToString(),
                                       row.comment, row.user_name,row.rights
                                   };

                // Each non-null field is wrapped in quotes with its inner quotes doubled. Newlines
                // then become the two characters \n and carriage returns are dropped, which keeps
                // one record per line. Example: say "hi" followed by CR LF becomes "say ""hi""\n".
                // A null field is written as nothing at all, so it reloads as an empty string, not
                // as null.
                var lines =
                    csvLines.Select(
                        field =>
                        field != null
                            ? ("\"" + field.ToString().Replace("\"", "\"\"") + "\"")
                                    .Replace("\n", "\\n").Replace("\r", "")
                            : "");
                sb.AppendLine(string.Join(",", lines));
            }

            return sb;
        }

        /// <summary>
        /// With setHeader false only data lines are written, so the output of several calls can be
        /// joined under one header.
        /// </summary>
        public static StringBuilder SaveCsv(DataRowCollection rows, bool setHeader)
        {
            var sb = new StringBuilder();

            if (setHeader)
            {
                string[] fields = new[]
                                          {
                                              "plate", "date", "detector", "country", "region", "db_name", "operator", "marked",
                                              "accept", "validity", "vehicle_type", "comment", "db_comment"
                                          };
                sb.AppendLine(string.Join(",", fields));
            }

            foreach (DataRow row in rows)
            {
                var dbComment = "";
                // db_info is deserialised as an XML DataSet, and the comment in its first row
                // becomes the last column. Any failure to read or deserialise it is traced and
                // leaves that column empty, so one bad value does not stop the export.
                try
                {
                    var dbInfo = new DRAREREX.Serialization.XmlStringSerializer<DataSet>(row["detection_events.db_info"].ToString()).Deserialize();
                    if (dbInfo != null && dbInfo.Tables.Count > 0 && dbInfo.Tables[0].Rows.Count > 0 && !dbInfo.Tables[0].Rows[0].IsNull("comment"))
                        dbComment = dbInfo.Tables[0].Rows[0]["comment"].ToString();
                }
                catch (Exception exc)
                {
                    System.Diagnostics.Trace.WriteLine(exc.Message);
                }

                // Every column name listed here must exist in the result set; a missing one throws
                // from the row indexer and ends the whole export. DBNull values become empty
                // strings through ToString().
                var csvLines = new[]
                {
                                       row["numbers.text"].ToString(), row["frames.time"].ToString(),
                                       row["detectors.name"].ToString(), row["countries.alpha_3_code"].ToString(),
                                       row["numbers.region"].ToString(), row["ext_dbs.db_name"].ToString(),
                                       row["detection_events_operator.user_name"].ToString(),
                                       row["detection_events_marked_operator.user_name"].ToString(),
                                       row["detection_events.processing_time"].ToString(),
                                       row["plate_numbers.validity"].ToString(), row["plate_numbers.vehicle_type"].ToString(),
                                       row["comments.comment"].ToString(),
                                       dbComment
                                   };

                // Uses the same quoting as the DbRow overload but has no null branch, because
                // every field here is already a string produced by ToString().
                var lines =
                    csvLines.Select(
                        field =>
                        ("\"" + field.ToString().Replace("\"", "\"\"") + "\"").Replace("\n", "\\n").Replace("\r", ""));
                sb.AppendLine(string.Join(",", lines));
            }

            return sb;
        }
        /// <summary>
        /// Splits one CSV line while honouring quotes. Commas inside quotes are kept, a doubled
        /// quote inside quotes yields one quote, and the enclosing quotes are dropped. Example:
        /// a,"b,c","d""e" gives a, then b,c, then d"e. The last field is always added, so an empty
        /// line gives one empty field and a trailing comma gives a trailing empty field. An escaped
        /// \n stays as the two characters.
        /// </summary>
        private static List<string> ParseCsvLine(string line)
        {
            var splittedLine = new List<string>();
            var sb = new StringBuilder();

            var inQuote = false;

            for (int i = 0; i < line.Length; i++)
            {
                var current = line[i];
                if (inQuote)
                {
                    if (current == '\"')
                    {
                        if (i + 1 < line.Length && line[i + 1] == '\"')
                        {
                            sb.Append('\"');
                            i++;
                        }
                        else
                        {
                            inQuote = false;
                        }
                    }
                    else
                    {
                        sb.Append(current);
                    }
                }
                else
                {
                    if (current == '\"')
                    {
                        inQuote = true;
                    }
                    else if (current == ',')
                    {
                        splittedLine.Add(sb.ToString());
                        sb.Clear();
                    }
                    else
                    {
                        sb.Append(current);
                    }
                }
            }

            splittedLine.Add(sb.ToString());

            return splittedLine;
        }

        /// <summary>
        /// The first line is consumed as the header, and each later line is mapped to DbRow by
        /// field position, not by header name. A line with fewer than seven fields, an unparsable
        /// date, or a value bool.Parse rejects throws, and the rows read so far are lost. An empty
        /// file makes ReadLine return null, and ParseCsvLine then throws on it.
        /// </summary>
        public static DbRow[] LoadFromCsv(string filename)
        {
            var dbRows = new List<DbRow>();

            using (var reader = new StreamReader(filename))
            {
                var splittedHeader = ParseCsvLine(reader.ReadLine());

                while (!reader.EndOfStream)
                {
                    var splittedLine = ParseCsvLine(reader.ReadLine());

                    dbRows.Add(new DbRow
                    {
                        plate = splittedLine[0],
                        create_date = DateTime.Parse(splittedLine[1]),
                        finish_date = DateTime.Parse(splittedLine[2]),
                        is_active = bool.Parse(splittedLine[3]),
                        comment = splittedLine[4],
                        user_name = splittedLine[5],
                        rights = splittedLine[6]
                    });
                }
            }

            return dbRows.ToArray();
        }
    }

    /// <summary>
    /// Builds Select lists of Fld entries whose alias equals the column name.
    /// </summary>
    internal static class QuerySchema
    {
        /// <summary>
        /// These four id columns are appended to every selection built below.
        /// </summary>
        public static Select GetKeyColumns()
        {
            var sel = new Select();
            sel.Add(new Fld { Name = "plate_numbers.id", Alias = "plate_numbers.id" });
            sel.Add(new Fld { Name = "detection_events.id", Alias = "detection_events.id" });
            sel.Add(new Fld { Name = "detectors.detector_id", Alias = "detectors.detector_id" });
            sel.Add(new Fld { Name = "cameras.camera_id", Alias = "cameras.camera_id" });
            return sel;
        }

        public static Select GetKeyColumns(List<string> columns)
        {
            var sel = GetKeyColumns();
            if (columns != null)
            {
                // Extra columns are placed after the keys in list order; names that are already
                // among the keys are not filtered out here.
                columns.ForEach(s => sel.Add(new Fld { Name = s, Alias = s }));
            }

            return sel;
        }

        public static Select GetAllColumns()
        {
            var sel = new Select();
            foreach (var column in DBMessage.ALL_FIELDS)
                sel.Add(new Fld { Name = column, Alias = column });
            return sel;
        }

        public static Select GetSelectedFields()
        {
            // Works on Clone() of the manager's current selection and appends the key columns at
            // its end.
            var sel = SelectFieldManager.Instance.SelectedFields.Clone();

            var keys = QuerySchema.GetKeyColumns();
            foreach (Fld key in keys.FldCollection)
                sel.Add(key);
            return sel;
        }
    }

    public static class TableRowConvertor
    {
        /// <summary>
        /// Converts every non-null value in every DateTime column, in place. DateTime.ToLocalTime
        /// treats a value whose Kind is Unspecified as UTC and returns a Local value unchanged.
        /// </summary>
        public static void ToLocalTime(this DataTable table)
        {
            foreach (DataColumn col in table.Columns)
            {
                if (col.DataType == typeof(DateTime))
                {
                    foreach (DataRow row in table.Rows)
                    {
                        if (row[col] != DBNull.Value)
                            row[col] = Convert.ToDateTime(row[col]).ToLocalTime();
                    }
                }
            }
        }
        /// <summary>
        /// An unknown column name leaves the current sort untouched instead of throwing. Only
        /// DefaultView is sorted, so the table's own rows keep their order. Example:
        /// ("frames.time", true) sets "frames.time DESC".
        /// </summary>
        public static void Sort(this DataTable table, string columnName, bool isDesc)
        {
            if (table.Columns.Contains(columnName))
                table.DefaultView.Sort = string.Format("{0} {1}", columnName, isDesc ? "DESC" : "ASC");
        }
    }

    /// <summary>
    /// Each method catches every exception, traces its message and returns null. A missing column
    /// or a DBNull in a cast field therefore yields null rather than an error, and callers must
    /// handle null.
    /// </summary>
    public static class FactoryIntellectObject
    {
        /// <summary>
        /// Values of the row's "state" column. Any other state falls out of the switch, and the
        /// method returns null.
        /// </summary>
        private const int STATE_ACTUALIZED = 1;
        private const int STATE_DELETED = 2;
        private const int STATE_DELETED_FOREVER = 3;

        /// <summary>
        /// Shared by every caller in the process. While it is true, rows in state 2 or 3 convert to
        /// null. When it is false, they become disabled objects that carry the removal time
        /// converted to local time.
        /// </summary>
        public static bool SkipDeletedItems = true;

        public static Country ToCountryObject(DataRow row)
        {
            try
            {
                // The country is looked up by its alpha-3 code. If the code is unknown, a new
                // Country is built whose Name is the id as text.
                Country country = new Countries()[(string)row["alpha_3_code"]];

                if (country == null)
                {
                    country = new Country();
                    country.Name = row["id"].ToString();
                    country.Numeric = (int)row["id"];
                }

                // A mismatch between the found country's number and the row id is only traced; the
                // found country is still returned.
                if (country.Numeric != (int)row["id"])
                {
                    Trace.Write("XML country id not equal database country id");

                }
                    
                return country;

            }
            catch (Exception exc)
            {
                Trace.Write(exc.Message);
            }
            return null;
        }

        public static IIntellectObject ToDetectorObject(DataRow row)
        {
            try
            {
                IIntellectObject detector;
                // The unboxing cast needs an int column; any other type, or DBNull, throws and
                // ends in null.
                var state = (int)row["state"];
                switch (state)
                {
                    case STATE_ACTUALIZED:
                        detector = new BaseIntellectObject((Guid)row["detector_id"],
                                                                      (string)row["name"],
                                                                      row["detector_type_id"].ToString(),
                                                                      (string)row["detector_type"]);
                        return detector;
                    case STATE_DELETED:
                    case STATE_DELETED_FOREVER:
                        // remove_date is read even when SkipDeletedItems is true, so a deleted row
                        // with a null remove_date is traced as an error and still returns null.
                        var removeDate = (DateTime)row["remove_date"];
                        detector = SkipDeletedItems ? null :  new DisableBaseIntellectObject((Guid)row["detector_id"],
                                                                      (string)row["name"],
                                                                      row["detector_type_id"].ToString(),
                                                                      (string)row["detector_type"],
                                                                      removeDate.ToLocalTime());
                        return detector;
                }
            }
            catch (Exception exc)
            {
                Trace.Write(exc.Message);
            }
            return null;
        }

        public static IIntellectObject ToLprDbObject(DataRow row)
        {
            try
            {
                IIntellectObject lprDb;
                var state = (int)row["state"];
                switch (state)
                {
                    case STATE_ACTUALIZED:
                        lprDb = new BaseIntellectObject((Guid)row["db_id"], (string)row["db_name"], null, null);
                        return lprDb;
                    case STATE_DELETED:
                    case STATE_DELETED_FOREVER:
                        var removeDate = (DateTime)row["remove_date"];
                        lprDb = SkipDeletedItems ? null : new DisableBaseIntellectObject((Guid)row["db_id"], (string)row["db_name"], null, null, removeDate.ToLocalTime());
                        return lprDb;
                }
            }
            catch (Exception exc)
            {
                Trace.Write(exc.Message);
            }
            return null;
        }


        public static NumberRegion ToNumberRegionObject(DataRow row)
        {
            try
            {
                return new NumberRegion(row["region"].ToString());

            }
            catch (Exception exc)
            {
                Trace.Write(exc.Message);
            }
            return null;
        }

        public static User ToUserObject(DataRow row)
        {
            try
            {
                // The id cast throws on DBNull, while the two `as string` reads give null for
                // DBNull or non-string values.
                return new User((Guid)row["user_id"], row["user_name"] as string, row["auth_data"] as string);
            }
            catch (Exception exc)
            {
                Trace.Write(exc.Message);
            }
            return null;
        }

        public static RegionText ToRegionTextObject(DataRow row)
        {
            try
            {
                // `as string` gives null for DBNull, so a RegionText is still created, with null
                // text.
                return new RegionText(row["region_text"] as string);

            }
            catch (Exception exc)
            {
                Trace.Write(exc.Message);
            }
            return null;
        }

        public static PlateColor ToPlateColorObject(DataRow row)
        {
            try
            {
                // basic and extra must be int columns; any other type throws and yields null.
                return new PlateColor((Guid)row["color_id"], (int)row["basic"], (int)row["extra"]);

            }
            catch (Exception exc)
            {
                Trace.Write(exc.Message);
            }
            return null;

        }


        public static PlateCategory ToPlateCategoryObject(DataRow row)
        {
            try
            {
                // A null number_type returns null without tracing. Known types come from
                // PlateCategories, and an unknown one gets a new category whose Type and Category
                // both equal the raw text.
                if (row["number_type"] != DBNull.Value)
                {
                    PlateCategory category = PlateCategories.Instance.At((string)row["number_type"]);

                    if (category == null)
                    {
                        category = new PlateCategory() { Type = row["number_type"].ToString(), Category = row["number_type"].ToString() };
                    }
                    return category;
                }
            }
            catch (Exception exc)
            {
                Trace.Write(exc.Message);
            }
            return null;
        }

        public static IIntellectObject ToCameraObject(DataRow row)
        {
            try
            {
                IIntellectObject camera;
                // Uses the same state handling as detectors and databases, reading camera_id and
                // camera_name.
                var state = (int)row["state"];
                switch (state)
                {
                    case STATE_ACTUALIZED:
                        camera = new BaseIntellectObject((Guid)row["camera_id"], (string)row["camera_name"], null, null);
                        return camera;
                    case STATE_DELETED:
                    case STATE_DELETED_FOREVER:
                        var removeDate = (DateTime)row["remove_date"];
                        camera = SkipDeletedItems ? null : new DisableBaseIntellectObject((Guid)row["camera_id"], (string)row["camera_name"], null, null, removeDate.ToLocalTime());
                        return camera;
                }
            }
            catch (Exception exc)
            {
                Trace.Write(exc.Message);
            }
            return null;
        }

    }
}
