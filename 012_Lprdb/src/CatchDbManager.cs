/*
 * Keeps the plate lists in the SQL Server table dbo.LprdbPlates through one shared instance. Each
 * public method opens its own connection from the "lprdb" connection string, runs parameterised
 * commands and disposes it. Create writes a plate by removing any matching row first and then
 * inserting, so an update is a delete plus an insert. Delete only sets a flag on rows. Info counts
 * only unflagged rows, while List returns flagged rows as well.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using DRAREREX.IIDK;
using DRAREREX.Misc;
using Newtonsoft.Json;

namespace Lprdb
{
    /// <summary>
    /// The plate lists behind the REST API: table dbo.LprdbPlates of the database that the
    /// connection string "lprdb" names, one row a plate of a list (db_id). This is the internal
    /// database that an LPRDB object set up with it looks plates up in. Deleted plates stay, marked,
    /// so that replication can pass the deletion on.
    /// </summary>
    public class CatchDbManager
    {
        private const string CONNECTION_NAME = "lprdb";
        /// <summary>
        /// The INSERT in Create lists its values in this order, and List reads its columns by these
        /// positions, so adding or moving a column means changing both.
        /// </summary>
        private const string COLUMNS = "id, db_id, plate, is_active, create_date, finish_date, comment, user_name, deleted, rights, server_name, revisions";

        /// <summary>
        /// This is the only instance, because the constructor is private; the class holds no state
        /// of its own between calls.
        /// </summary>
        public static readonly CatchDbManager Instance = new CatchDbManager();

        private CatchDbManager()
        {
        }

        private static SqlConnection open()
        {
            // The named connection string is passed through Oledb2Sql before SqlConnection gets
            // it. The caller owns the opened connection and disposes it with a using block.
            var connection = new SqlConnection(DRAREREXConnectionStringUtils.Oledb2Sql(DrarerexConnectionString.Get(CONNECTION_NAME)));
            connection.Open();
            return connection;
        }

        /// <summary>
        /// The number of plates of each list.
        /// </summary>
        public object Info()
        {
            var lists = new Dictionary<string, int>();
            using (var connection = open())
            using (var command = new SqlCommand("SELECT db_id, count(*) FROM dbo.LprdbPlates WHERE deleted = 0 GROUP BY db_id", connection))
            using (var reader = command.ExecuteReader())
                while (reader.Read())
                    lists[reader.GetGuid(0).ToString("D")] = Convert.ToInt32(reader.GetValue(1));
            return new { lists };
        }

        /// <summary>
        /// A new plate, or with update the plate's row anew; a deleted plate of the same text is
        /// replaced. False when an update finds no such plate.
        /// </summary>
        public bool Create(Guid dbId, DbRow row, bool update)
        {
            using (var connection = open())
            {
                // With update, every row of this plate in the list goes, whether it is deleted or
                // not. Without update, only a deleted row goes, so a plate that was deleted can be
                // created again with fresh values.
                using (var remove = new SqlCommand("DELETE FROM dbo.LprdbPlates WHERE db_id = @db_id AND plate = @plate" + (update ? string.Empty : " AND deleted = 1"), connection))
                {
                    remove.Parameters.AddWithValue("@db_id", dbId);
                    remove.Parameters.AddWithValue("@plate", row.plate ?? string.Empty);
                    // On an update, zero removed rows means there was no such plate. On a create,
                    // zero is the normal case.
                    if (remove.ExecuteNonQuery() == 0 && update)
                        return false;
                }
                using (var insert = new SqlCommand("INSERT INTO dbo.LprdbPlates (" + COLUMNS + ") VALUES (@id, @db_id, @plate, @is_active, @create_date, @finish_date, @comment, @user_name, 0, @rights, @server_name, @revisions)", connection))
                {
                    // A row sent without an id gets a new guid.
                    insert.Parameters.AddWithValue("@id", row.id == Guid.Empty ? Guid.NewGuid() : row.id);
                    insert.Parameters.AddWithValue("@db_id", dbId);
                    insert.Parameters.AddWithValue("@plate", row.plate ?? string.Empty);
                    insert.Parameters.AddWithValue("@is_active", row.is_active ? 1 : 0);
                    insert.Parameters.AddWithValue("@create_date", row.create_date);
                    insert.Parameters.AddWithValue("@finish_date", row.finish_date);
                    insert.Parameters.AddWithValue("@comment", (object)row.comment ?? DBNull.Value);
                    insert.Parameters.AddWithValue("@user_name", (object)row.user_name ?? DBNull.Value);
                    insert.Parameters.AddWithValue("@rights", (object)row.rights ?? DBNull.Value);
                    insert.Parameters.AddWithValue("@server_name", (object)row.server_name ?? DBNull.Value);
                    // Revisions are stored as JSON text, and a null array is stored as "[]".
                    insert.Parameters.AddWithValue("@revisions", JsonConvert.SerializeObject(row.revisions ?? new Revision[0]));
                    // True only when exactly one row was inserted.
                    return insert.ExecuteNonQuery() == 1;
                }
            }
        }

        /// <summary>
        /// Every plate of the list, the deleted ones too.
        /// </summary>
        public DbRow[] List(Guid dbId)
        {
            var rows = new List<DbRow>();
            using (var connection = open())
            using (var command = new SqlCommand("SELECT " + COLUMNS + " FROM dbo.LprdbPlates WHERE db_id = @db_id ORDER BY plate", connection))
            {
                command.Parameters.AddWithValue("@db_id", dbId);
                using (var reader = command.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        // Flags are read as integers where any nonzero value means true. A NULL
                        // revisions column is read as "[]", so revisions is never null here.
                        rows.Add(new DbRow
                        {
                            id = reader.GetGuid(0),
                            plate = reader.GetString(2),
                            is_active = Convert.ToInt32(reader.GetValue(3)) != 0,
                            create_date = reader.GetDateTime(4),
                            finish_date = reader.GetDateTime(5),
                            comment = reader.IsDBNull(6) ? null : reader.GetString(6),
                            user_name = reader.IsDBNull(7) ? null : reader.GetString(7),
                            deleted = Convert.ToInt32(reader.GetValue(8)) != 0,
                            rights = reader.IsDBNull(9) ? null : reader.GetString(9),
                            server_name = reader.IsDBNull(10) ? null : reader.GetString(10),
                            revisions = JsonConvert.DeserializeObject<Revision[]>(reader.IsDBNull(11) ? "[]" : reader.GetString(11))
                        });
                    }
                }
            }
            return rows.ToArray();
        }

        /// <summary>
        /// Marks the plates deleted, by whom and on which server; true when each was found.
        /// </summary>
        public bool Delete(Guid dbId, string[] plates, string user_name, string server_name)
        {
            int found = 0;
            using (var connection = open())
            {
                // Null plates count as an empty array: no rows are touched, and the method returns
                // true, since 0 equals 0.
                foreach (var plate in plates ?? new string[0])
                {
                    // Only live rows match, so deleting a plate a second time changes nothing and
                    // makes the result false.
                    using (var command = new SqlCommand("UPDATE dbo.LprdbPlates SET deleted = 1, user_name = @user_name, server_name = @server_name WHERE db_id = @db_id AND plate = @plate AND deleted = 0", connection))
                    {
                        command.Parameters.AddWithValue("@user_name", (object)user_name ?? DBNull.Value);
                        command.Parameters.AddWithValue("@server_name", (object)server_name ?? DBNull.Value);
                        command.Parameters.AddWithValue("@db_id", dbId);
                        command.Parameters.AddWithValue("@plate", plate);
                        // ExecuteNonQuery returns the number of rows changed. If a list held two
                        // live rows of plate "A", deleting ["A"] gives found 2 against a length of
                        // 1, so the result is false.
                        found += command.ExecuteNonQuery();
                    }
                }
            }
            return found == (plates ?? new string[0]).Length;
        }
    }
}
