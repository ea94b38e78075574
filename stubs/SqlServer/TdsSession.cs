// Part of the SQL Server stand-in: one client connection, spoken in TDS 7.4 without encryption.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Text;
using Npgsql;

namespace SqlServer
{
    internal sealed class TdsSession
    {
        private const byte SqlBatch = 0x01, Rpc = 0x03, TabularResult = 0x04, Attention = 0x06, Login7 = 0x10, PreLogin = 0x12;
        private const ushort DoneMore = 0x01, DoneError = 0x02, DoneCount = 0x10, DoneAttention = 0x20;
        private const ushort ProcIdExecuteSql = 10;
        private const byte ParamByRef = 0x01, ParamDefault = 0x02;

        private readonly TcpClient _client;
        private readonly Stream _stream;
        private readonly string _postgres;
        private NpgsqlConnection _connection;
        private int _packetSize = 4096;

        public TdsSession(TcpClient client, string postgres)
        {
            _client = client;
            _stream = client.GetStream();
            _postgres = postgres;
        }

        public void Run()
        {
            try
            {
                byte type;
                byte[] message;
                while ((message = Read(out type)) != null)
                {
                    switch (type)
                    {
                        case PreLogin: Send(PreLoginAnswer()); break;
                        case Login7: Send(Login(message)); break;
                        case SqlBatch: Send(Batch(message)); break;
                        case Rpc: Send(Call(message)); break;
                        // Each request runs to completion before the next message is read, so an
                        // attention only gets its acknowledging DONE and nothing is cancelled,
                        // unlike SQL Server, which stops the running request.
                        case Attention: Send(new TdsWriter().Done(0xFD, DoneAttention, 0)); break;
                        default: Send(Error("Unsupported request " + type, new TdsWriter()).Done(0xFD, DoneError, 0)); break;
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (Exception ex)
            {
                Console.WriteLine("[sqlserver] " + ex);
            }
            _connection?.Dispose();
            _client.Close();
        }

        #region packets

        /// <summary>
        /// One whole message, gathered from its packets; null at the end of the stream.
        /// </summary>
        private byte[] Read(out byte type)
        {
            type = 0;
            var message = new MemoryStream();
            var header = new byte[8];
            while (true)
            {
                if (!Fill(header))
                    return null;
                type = header[0];
                int length = (header[2] << 8) | header[3];
                var body = new byte[length - 8];
                if (!Fill(body))
                    return null;
                message.Write(body, 0, body.Length);
                if ((header[1] & 0x01) != 0)
                    return message.ToArray();
            }
        }

        private bool Fill(byte[] buffer)
        {
            int done = 0;
            while (done < buffer.Length)
            {
                int read = _stream.Read(buffer, done, buffer.Length - done);
                if (read == 0)
                    return false;
                done += read;
            }
            return true;
        }

        private void Send(TdsWriter answer)
        {
            byte[] data = answer.ToArray();
            int chunk = _packetSize - 8;
            byte id = 1;
            for (int offset = 0; offset < data.Length || offset == 0; offset += chunk)
            {
                int length = Math.Min(chunk, data.Length - offset);
                bool last = offset + length >= data.Length;
                var header = new byte[] { TabularResult, (byte)(last ? 1 : 0), (byte)((length + 8) >> 8), (byte)(length + 8), 0, 0, id++, 0 };
                _stream.Write(header, 0, 8);
                _stream.Write(data, offset, length);
                if (last)
                    break;
            }
            _stream.Flush();
        }

        #endregion

        #region login

        private static TdsWriter PreLoginAnswer()
        {
            // VERSION, ENCRYPTION (not supported), INSTOPT, THREADID, MARS
            var options = new[] { (0, new byte[] { 15, 0, 0x07, 0xD0, 0, 0 }), (1, new byte[] { 2 }), (2, new byte[] { 0 }), (3, new byte[0]), (4, new byte[] { 0 }) };
            var answer = new TdsWriter();
            int offset = options.Length * 5 + 1;
            foreach (var (token, data) in options)
            {
                answer.Byte((byte)token).UInt16BigEndian((ushort)offset).UInt16BigEndian((ushort)data.Length);
                offset += data.Length;
            }
            answer.Byte(0xFF);
            foreach (var (_, data) in options)
                answer.Bytes(data);
            return answer;
        }

        /// <summary>
        /// The user name and password in the login record are never read: login succeeds whenever
        /// PostgreSQL opens the named database, lower-cased, with the fixed connection string,
        /// unlike SQL Server, which checks the credentials.
        /// </summary>
        private TdsWriter Login(byte[] login)
        {
            _packetSize = Math.Max(512, Math.Min(32767, BitConverter.ToInt32(login, 8)));
            string database = Text(login, BitConverter.ToUInt16(login, 68), BitConverter.ToUInt16(login, 70));
            if (string.IsNullOrEmpty(database))
                database = "postgres";
            var answer = new TdsWriter();
            try
            {
                _connection = new NpgsqlConnection(_postgres + ";Database=" + database.ToLowerInvariant());
                _connection.Open();
            }
            catch (Exception ex)
            {
                return Error("Login failed: " + ex.Message, answer, 18456, 14).Done(0xFD, DoneError, 0);
            }
            answer.EnvChange(1, database, "master");
            answer.EnvChange(4, _packetSize.ToString(), "4096");
            // SQL collation Latin1_General_CI_AS
            answer.Byte(0xE3).UInt16(8).Byte(7).Byte(5).Bytes(TdsWriter.Collation).Byte(0);
            var name = Encoding.Unicode.GetBytes("Microsoft SQL Server");
            answer.Byte(0xAD).UInt16((ushort)(1 + 4 + 1 + name.Length + 4)).Byte(1).Bytes(new byte[] { 0x74, 0, 0, 4 })
                .Byte((byte)(name.Length / 2)).Bytes(name).Bytes(new byte[] { 15, 0, 0x07, 0xD0 });
            return answer.Done(0xFD, 0, 0);
        }

        private static string Text(byte[] data, int offset, int chars)
        {
            return chars == 0 ? string.Empty : Encoding.Unicode.GetString(data, offset, chars * 2);
        }

        #endregion

        #region requests

        /// <summary>
        /// The ALL_HEADERS block before the text is skipped by its total length, so any transaction
        /// descriptor in it is ignored; the translated batch runs on PostgreSQL as one command.
        /// </summary>
        private TdsWriter Batch(byte[] message)
        {
            int start = BitConverter.ToInt32(message, 0);
            string sql = Encoding.Unicode.GetString(message, start, message.Length - start);
            var answer = new TdsWriter();
            try
            {
                using (var command = new NpgsqlCommand(Translator.Sql(sql), _connection))
                    Execute(command, answer, 0xFD, null);
            }
            catch (Exception ex)
            {
                Error(ex, answer).Done(0xFD, DoneError, 0);
            }
            return answer;
        }

        private TdsWriter Call(byte[] message)
        {
            var reader = new TdsReader(message, BitConverter.ToInt32(message, 0));
            var answer = new TdsWriter();
            while (reader.More)
            {
                ushort nameLength = reader.UInt16();
                string procedure = null;
                ushort procId = 0;
                if (nameLength == 0xFFFF)
                    procId = reader.UInt16();
                else
                    procedure = reader.Chars(nameLength);
                // The option flags of each call are read and ignored.
                reader.UInt16();
                var parameters = new List<Parameter>();
                while (reader.More && reader.Peek != 0xFF && reader.Peek != 0x80)
                    parameters.Add(reader.Parameter());
                if (reader.More)
                    reader.Byte();
                try
                {
                    Procedure(procedure, procId, parameters, answer);
                }
                catch (Exception ex)
                {
                    Error(ex, answer).Done(0xFE, DoneError, 0);
                }
            }
            return answer;
        }

        /// <summary>
        /// sp_executesql is the only system procedure accepted. Any other name is called as a
        /// PostgreSQL function in its own transaction. The return status sent is always 0, unlike
        /// SQL Server, which sends the procedure's RETURN value.
        /// </summary>
        private void Procedure(string procedure, ushort procId, List<Parameter> parameters, TdsWriter answer)
        {
            string sql;
            List<Parameter> inputs;
            if (procedure == null && procId == ProcIdExecuteSql || string.Equals(procedure, "sp_executesql", StringComparison.OrdinalIgnoreCase))
            {
                sql = Translator.Sql((string)parameters[0].Value);
                parameters = parameters.Skip(2).ToList();
                inputs = parameters.Where(p => !p.Default).ToList();
            }
            else if (procedure != null)
            {
                // A procedure's output parameters are the columns its function returns.
                inputs = parameters.Where(p => !p.Default && !p.Output).ToList();
                sql = Translator.Call(procedure, inputs.Select(p => p.Name.TrimStart('@')));
            }
            else
            {
                throw new NotSupportedException("System procedure " + procId + " is not supported");
            }
            // A cursor that the function returns lives until its transaction ends.
            using (var transaction = _connection.BeginTransaction())
            using (var command = new NpgsqlCommand(sql, _connection, transaction))
            {
                foreach (var parameter in inputs)
                    command.Parameters.Add(parameter.ToNpgsql());
                Execute(command, answer, 0xFF, parameters.Where(p => p.Output).ToList());
                transaction.Commit();
            }
            answer.Byte(0x79).Int32(0);
            answer.Done(0xFE, 0, 0);
        }

        /// <summary>
        /// Sends each result set with its DONE token; a cursor that is returned, with the rows it
        /// holds. For a procedure, the columns of its first row that name an output parameter come
        /// back as that parameter's value instead.
        /// </summary>
        private static void Execute(NpgsqlCommand command, TdsWriter answer, byte doneToken, List<Parameter> outputs)
        {
            var cursors = new List<string>();
            using (var reader = command.ExecuteReader())
            {
                do
                {
                    if (reader.FieldCount == 0 || (reader.FieldCount == 1 && reader.GetDataTypeName(0) == "void"))
                        continue;
                    if (reader.FieldCount == 1 && reader.GetDataTypeName(0) == "refcursor")
                    {
                        while (reader.Read())
                            cursors.Add(reader.GetString(0));
                        continue;
                    }
                    var columns = Enumerable.Range(0, reader.FieldCount).Select(i => new Column(reader.GetName(i), reader.GetFieldType(i))).ToArray();
                    if (outputs != null && outputs.Count > 0)
                    {
                        if (reader.Read())
                            foreach (var output in outputs)
                            {
                                int index = Array.FindIndex(columns, c => string.Equals(c.Name, output.Name.TrimStart('@'), StringComparison.OrdinalIgnoreCase));
                                output.Value = index < 0 || reader.IsDBNull(index) ? null : reader.GetValue(index);
                            }
                        continue;
                    }
                    answer.ColumnMetadata(columns);
                    long rows = 0;
                    while (reader.Read())
                    {
                        answer.Byte(0xD1);
                        for (int i = 0; i < columns.Length; i++)
                            answer.Value(columns[i], reader.IsDBNull(i) ? null : reader.GetValue(i));
                        rows++;
                    }
                    answer.Done(doneToken, DoneCount | DoneMore, rows);
                } while (reader.NextResult());
                // SqlClient counts the rows of a DONE only when its command is not a SELECT.
                if (doneToken == 0xFD)
                    answer.Done(0xFD, (ushort)(reader.RecordsAffected >= 0 ? DoneCount : 0), Math.Max(0, reader.RecordsAffected), 0);
                else if (reader.RecordsAffected >= 0)
                    answer.Done(0xFF, DoneCount | DoneMore, reader.RecordsAffected, 0);
            }
            foreach (var cursor in cursors)
                using (var fetch = new NpgsqlCommand("FETCH ALL FROM \"" + cursor.Replace("\"", "\"\"") + "\"", command.Connection, command.Transaction))
                    Execute(fetch, answer, doneToken, null);
            if (outputs != null)
                for (int i = 0; i < outputs.Count; i++)
                    answer.ReturnValue(outputs[i], i);
        }

        private static TdsWriter Error(Exception ex, TdsWriter answer)
        {
            return Error((ex as PostgresException)?.MessageText ?? ex.Message, answer);
        }

        private static TdsWriter Error(string text, TdsWriter answer, int number = 50000, byte severity = 16)
        {
            var message = Encoding.Unicode.GetBytes(text);
            var server = Encoding.Unicode.GetBytes("sqlserver");
            answer.Byte(0xAA).UInt16((ushort)(4 + 1 + 1 + 2 + message.Length + 1 + server.Length + 1 + 4))
                .Int32(number).Byte(1).Byte(severity).UInt16((ushort)(message.Length / 2)).Bytes(message)
                .Byte((byte)(server.Length / 2)).Bytes(server).Byte(0).Int32(1);
            return answer;
        }

        #endregion
    }
}
