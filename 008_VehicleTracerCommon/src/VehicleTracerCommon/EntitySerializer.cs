/*
 * Converts between DataTable rows and ContactRow objects in both directions as extension methods.
 * ToContactRows requires the numbers_text, count, frame_id, frame_url and plate_url columns and
 * reads the image and tags columns only when they are present. ToDatatable always writes all eight
 * columns, so ToContactRows can read its output back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace VehicleTracerCommon
{
    public static class EntitySerializer
    {
        public static ContactRow[] ToContactRows(this DataTable table)
        {
            // IndexOf returns -1 for a missing column; these flags make the three columns optional
            // instead of letting the row indexer throw.
            bool frame_image_column_exist = !(table.Columns.IndexOf("frame_image") == -1);
            bool plate_image_column_exist = !(table.Columns.IndexOf("plate_image") == -1);
            bool tags_column_exist = !(table.Columns.IndexOf("tags") == -1);

            // count must hold a boxed int and frame_id a Guid, or the casts throw
            // InvalidCastException. A DBNull image gives null through as, while DBNull text gives
            // an empty string.
            return table.Rows
                    .OfType<DataRow>()
                    .Select(row => new ContactRow
                    {
                        numbers_text = row["numbers_text"].ToString(),
                        count = (int)row["count"],
                        frame_id = (Guid)row["frame_id"],
                        frame_url = row["frame_url"].ToString(),
                        plate_url = row["plate_url"].ToString(),
                        frame_image = frame_image_column_exist ? row["frame_image"] as Byte[] : null,
                        plate_image = plate_image_column_exist ? row["plate_image"] as Byte[] : null,
                        tags = tags_column_exist ? row["tags"].ToString() : null
                    })
                    .ToArray();
        }

        /// <summary>
        /// Column names and types mirror what ToContactRows reads; rows are added in input order.
        /// </summary>
        public static DataTable ToDatatable(this IEnumerable<ContactRow> rows)
        {
            DataTable table = new DataTable();
            table.Columns.Add("numbers_text", typeof(string));
            table.Columns.Add("count", typeof(int));
            table.Columns.Add("frame_id", typeof(Guid));
            table.Columns.Add("frame_url", typeof(string));
            table.Columns.Add("plate_url", typeof(string));
            table.Columns.Add("frame_image", typeof(Byte[]));
            table.Columns.Add("plate_image", typeof(Byte[]));
            table.Columns.Add("tags", typeof(string));

            foreach (var row in rows)
            {
                DataRow dr = table.NewRow();
                dr["numbers_text"] = row.numbers_text;
                dr["count"] = row.count;
                dr["frame_id"] = row.frame_id;
                dr["frame_url"] = row.frame_url;
                dr["plate_url"] = row.plate_url;
                dr["frame_image"] = row.frame_image;
                dr["plate_image"] = row.plate_image;
                dr["tags"] = row.tags;

                table.Rows.Add(dr);
            }
            return table;
        }
    }
}
