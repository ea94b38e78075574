// Part of the SQL Server stand-in: reading the parameters of a TDS request and writing the tokens of
// an answer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Numerics;
using System.Text;
using Npgsql;
using NpgsqlTypes;

namespace SqlServer
{
    internal sealed class Parameter
    {
        public string Name;
        public bool Output;
        public bool Default;
        public Type Type;
        public object Value;

        public NpgsqlParameter ToNpgsql()
        {
            var parameter = new NpgsqlParameter(Name.TrimStart('@'), Value ?? DBNull.Value);
            // Text goes untyped, so that PostgreSQL reads it as the type the statement needs.
            if (Type == typeof(string))
                parameter.NpgsqlDbType = NpgsqlDbType.Unknown;
            return parameter;
        }
    }

    internal sealed class Column
    {
        public Column(string name, Type type)
        {
            Name = name;
            // SQL Server reports each column's own type, but here every column is narrowed to a
            // few types. Smallint and tinyint values go out as int, and real and decimal values go
            // out as float. Datetimeoffset goes out as datetime2 without its offset, and any other
            // type, such as TimeSpan, goes out as text.
            Type = type == typeof(short) || type == typeof(byte) ? typeof(int)
                : type == typeof(float) || type == typeof(decimal) ? typeof(double)
                : type == typeof(DateTimeOffset) ? typeof(DateTime)
                : type == typeof(int) || type == typeof(long) || type == typeof(double) || type == typeof(bool)
                  || type == typeof(Guid) || type == typeof(DateTime) || type == typeof(byte[]) ? type
                : typeof(string);
        }

        public string Name { get; }
        public Type Type { get; }
    }

    internal sealed class TdsReader
    {
        private readonly byte[] _data;
        private int _position;

        public TdsReader(byte[] data, int position)
        {
            _data = data;
            _position = position;
        }

        public bool More => _position < _data.Length;
        public byte Peek => _data[_position];

        public byte Byte() => _data[_position++];
        public ushort UInt16() { var value = BitConverter.ToUInt16(_data, _position); _position += 2; return value; }
        public byte[] Bytes(int count) { var value = new byte[count]; Array.Copy(_data, _position, value, 0, count); _position += count; return value; }
        public string Chars(int count) => Encoding.Unicode.GetString(Bytes(count * 2));

        public Parameter Parameter()
        {
            var parameter = new Parameter { Name = Chars(Byte()) };
            byte status = Byte();
            parameter.Output = (status & 0x01) != 0;
            parameter.Default = (status & 0x02) != 0;
            byte type = Byte();
            switch (type)
            {
                case 0x26: case 0x6D: case 0x68: case 0x24: case 0x6F: case 0x6E:
                    {
                        Byte();
                        var value = LengthBytes(Byte());
                        // A money or smallmoney parameter (0x6E) is read here as a double, where
                        // SQL Server keeps it as an exact money value.
                        parameter.Type = type == 0x26 ? typeof(long) : type == 0x68 ? typeof(bool) : type == 0x24 ? typeof(Guid) : type == 0x6F ? typeof(DateTime) : typeof(double);
                        parameter.Value = value == null ? null : Fixed(type, value);
                        break;
                    }
                case 0x30: case 0x32: case 0x34: case 0x38: case 0x7F: case 0x3E: case 0x3B: case 0x3D:
                    {
                        int size = type == 0x30 || type == 0x32 ? 1 : type == 0x34 ? 2 : type == 0x38 || type == 0x3B ? 4 : 8;
                        parameter.Value = Fixed(type, Bytes(size));
                        parameter.Type = parameter.Value.GetType();
                        break;
                    }
                case 0x6A: case 0x6C:
                    {
                        Byte();
                        Byte();
                        byte scale = Byte();
                        var value = LengthBytes(Byte());
                        parameter.Type = typeof(decimal);
                        if (value != null)
                        {
                            var magnitude = new BigInteger(new ReadOnlySpan<byte>(value, 1, value.Length - 1), isUnsigned: true);
                            var number = (decimal)magnitude / (decimal)Math.Pow(10, scale);
                            parameter.Value = value[0] == 1 ? number : -number;
                        }
                        break;
                    }
                case 0x28: case 0x29: case 0x2A: case 0x2B:
                    {
                        byte scale = type == 0x28 ? (byte)0 : Byte();
                        var value = LengthBytes(Byte());
                        parameter.Type = typeof(DateTime);
                        if (value != null)
                            parameter.Value = DateAndTime(type, scale, value);
                        break;
                    }
                case 0xE7: case 0xEF: case 0xA7: case 0xAF: case 0xA5: case 0xAD:
                    {
                        ushort maxLength = UInt16();
                        bool text = type != 0xA5 && type != 0xAD;
                        if (text)
                            Bytes(5);
                        var value = maxLength == 0xFFFF ? Plp() : LengthBytes(UInt16(), 0xFFFF);
                        parameter.Type = text ? typeof(string) : typeof(byte[]);
                        if (value != null)
                            parameter.Value = !text ? value : type == 0xE7 || type == 0xEF ? Encoding.Unicode.GetString(value) : Encoding.Latin1.GetString(value);
                        break;
                    }
                // For an xml parameter, any schema collection names are read and dropped, and the
                // value is passed on as plain text.
                case 0xF1:
                    {
                        if (Byte() != 0)
                        {
                            Chars(Byte());
                            Chars(Byte());
                            Chars(UInt16());
                        }
                        var value = Plp();
                        parameter.Type = typeof(string);
                        parameter.Value = value == null ? null : Encoding.Unicode.GetString(value);
                        break;
                    }
                default:
                    // Type codes not handled above, such as table-valued or sql_variant
                    // parameters, are refused with this exception, though SQL Server accepts them.
                    throw new NotSupportedException("Parameter type 0x" + type.ToString("X2") + " is not supported");
            }
            return parameter;
        }

        private byte[] LengthBytes(int length, int nullLength = 0)
        {
            return length == nullLength ? null : Bytes(length);
        }

        private byte[] Plp()
        {
            ulong total = BitConverter.ToUInt64(Bytes(8), 0);
            if (total == ulong.MaxValue)
                return null;
            var value = new MemoryStream();
            int chunk;
            while ((chunk = BitConverter.ToInt32(Bytes(4), 0)) != 0)
                value.Write(Bytes(chunk), 0, chunk);
            return value.ToArray();
        }

        private static object Fixed(byte type, byte[] value)
        {
            switch (type)
            {
                case 0x24: return new Guid(value);
                case 0x68: case 0x32: return value[0] != 0;
                case 0x30: return (int)value[0];
                case 0x34: return (int)BitConverter.ToInt16(value, 0);
                case 0x38: return BitConverter.ToInt32(value, 0);
                case 0x7F: return BitConverter.ToInt64(value, 0);
                case 0x3B: return (double)BitConverter.ToSingle(value, 0);
                case 0x3E: return BitConverter.ToDouble(value, 0);
                case 0x26:
                    return value.Length == 1 ? value[0] : value.Length == 2 ? BitConverter.ToInt16(value, 0)
                        : value.Length == 4 ? BitConverter.ToInt32(value, 0) : (object)BitConverter.ToInt64(value, 0);
                case 0x6D: return value.Length == 4 ? BitConverter.ToSingle(value, 0) : BitConverter.ToDouble(value, 0);
                case 0x3D: case 0x6F:
                    if (value.Length == 4)
                        return new DateTime(1900, 1, 1).AddDays(BitConverter.ToUInt16(value, 0)).AddMinutes(BitConverter.ToUInt16(value, 2));
                    return new DateTime(1900, 1, 1).AddDays(BitConverter.ToInt32(value, 0)).AddTicks(BitConverter.ToUInt32(value, 4) * TimeSpan.TicksPerSecond / 300);
                case 0x6E:
                    long money = value.Length == 4 ? BitConverter.ToInt32(value, 0) : ((long)BitConverter.ToInt32(value, 0) << 32) | BitConverter.ToUInt32(value, 4);
                    return money / 10000.0;
            }
            throw new NotSupportedException();
        }

        private static DateTime DateAndTime(byte type, byte scale, byte[] value)
        {
            int timeLength = type == 0x28 ? 0 : scale <= 2 ? 3 : scale <= 4 ? 4 : 5;
            long time = 0;
            for (int i = timeLength - 1; i >= 0; i--)
                time = (time << 8) | value[i];
            var moment = new DateTime(time * (long)Math.Pow(10, 7 - scale));
            if (type == 0x29)
                return moment;
            // For datetimeoffset (0x2B), the two offset bytes after the date are never read, so
            // the value keeps the time and date as sent and drops the offset.
            int days = value[timeLength] | (value[timeLength + 1] << 8) | (value[timeLength + 2] << 16);
            return new DateTime(1, 1, 1).AddDays(days).Add(moment.TimeOfDay);
        }
    }

    internal sealed class TdsWriter
    {
        public static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };

        private readonly MemoryStream _data = new MemoryStream();

        public byte[] ToArray() => _data.ToArray();

        public TdsWriter Byte(byte value) { _data.WriteByte(value); return this; }
        public TdsWriter Bytes(byte[] value) { _data.Write(value, 0, value.Length); return this; }
        public TdsWriter UInt16(ushort value) => Bytes(BitConverter.GetBytes(value));
        public TdsWriter UInt16BigEndian(ushort value) => Byte((byte)(value >> 8)).Byte((byte)value);
        public TdsWriter Int32(int value) => Bytes(BitConverter.GetBytes(value));
        public TdsWriter Int64(long value) => Bytes(BitConverter.GetBytes(value));
        public TdsWriter BVarChar(string value) { var text = Encoding.Unicode.GetBytes(value); return Byte((byte)(text.Length / 2)).Bytes(text); }

        public TdsWriter EnvChange(byte type, string value, string old)
        {
            var text = Encoding.Unicode.GetBytes(value);
            var oldText = Encoding.Unicode.GetBytes(old);
            return Byte(0xE3).UInt16((ushort)(1 + 1 + text.Length + 1 + oldText.Length)).Byte(type).BVarChar(value).BVarChar(old);
        }

        /// <summary>
        /// command is the kind of statement done; 0xC1 is SELECT.
        /// </summary>
        public TdsWriter Done(byte token, ushort status, long rows, ushort command = 0xC1)
        {
            return Byte(token).UInt16(status).UInt16(command).Int64(rows);
        }

        public void ColumnMetadata(IList<Column> columns)
        {
            Byte(0x81).UInt16((ushort)columns.Count);
            foreach (var column in columns)
            {
                // Every column and output parameter is described with user type 0 and as nullable,
                // whatever PostgreSQL allows, where SQL Server sends each column's own flags.
                Int32(0).UInt16(0x0001);
                TypeInfo(column.Type);
                BVarChar(column.Name);
            }
        }

        public void ReturnValue(Parameter parameter, int ordinal)
        {
            var column = new Column(parameter.Name, parameter.Value?.GetType() ?? parameter.Type);
            Byte(0xAC).UInt16((ushort)ordinal).BVarChar(parameter.Name).Byte(0x01).Int32(0).UInt16(0x0001);
            TypeInfo(column.Type);
            Value(column, parameter.Value);
        }

        /// <summary>
        /// Text always goes as nvarchar(max) with one fixed collation, and bytes always go as
        /// varbinary(max). A client therefore never sees varchar, char or a declared length, as it
        /// would from SQL Server.
        /// </summary>
        private void TypeInfo(Type type)
        {
            if (type == typeof(int)) Byte(0x26).Byte(4);
            else if (type == typeof(long)) Byte(0x26).Byte(8);
            else if (type == typeof(double)) Byte(0x6D).Byte(8);
            else if (type == typeof(bool)) Byte(0x68).Byte(1);
            else if (type == typeof(Guid)) Byte(0x24).Byte(16);
            else if (type == typeof(DateTime)) Byte(0x2A).Byte(7);
            else if (type == typeof(byte[])) Byte(0xA5).UInt16(0xFFFF);
            else Byte(0xE7).UInt16(0xFFFF).Bytes(Collation);
        }

        public void Value(Column column, object value)
        {
            var type = column.Type;
            if (type == typeof(byte[]) || type == typeof(string))
            {
                if (value == null)
                {
                    Int64(-1);
                    return;
                }
                var bytes = value as byte[] ?? Encoding.Unicode.GetBytes(Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture));
                Int64(bytes.Length);
                if (bytes.Length > 0)
                    Int32(bytes.Length).Bytes(bytes);
                Int32(0);
                return;
            }
            if (value == null)
            {
                Byte(0);
                return;
            }
            if (type == typeof(int)) Byte(4).Int32(Convert.ToInt32(value));
            else if (type == typeof(long)) Byte(8).Int64(Convert.ToInt64(value));
            else if (type == typeof(double)) Byte(8).Bytes(BitConverter.GetBytes(Convert.ToDouble(value)));
            else if (type == typeof(bool)) Byte(1).Byte((byte)((bool)value ? 1 : 0));
            else if (type == typeof(Guid)) Byte(16).Bytes(((Guid)value).ToByteArray());
            else
            {
                var moment = value is DateTimeOffset offset ? offset.DateTime : (DateTime)value;
                long time = moment.TimeOfDay.Ticks;
                int days = (moment.Date - DateTime.MinValue).Days;
                Byte(8).Bytes(BitConverter.GetBytes(time)[..5]).Bytes(BitConverter.GetBytes(days)[..3]);
            }
        }
    }
}
