// Stand-in for Microsoft SQL Server: one client connection speaking TDS 7.4 (PRELOGIN without TLS,
// LOGIN7, SQL batch, RPC sp_executesql), with results written as TDS tokens.
using System.Buffers.Binary;
using System.Net.Sockets;
using System.Text;
using Microsoft.Data.Sqlite;

namespace SqlServerStandIn
{
    /// <summary>
    /// Serves one client connection until it closes.
    /// </summary>
    public class TdsSession
    {
        /// <summary>
        /// Polish_CI_AS: LCID 0x0415 with the ignore case, width and kana flags, sort id 0, so
        /// VarChar data travels in code page 1250.
        /// </summary>
        internal static readonly byte[] Collation = { 0x15, 0x04, 0xD0, 0x00, 0x00 };

        /// <summary>
        /// Unlike SQL Server, which runs statements in its own engine, this stub hands every
        /// statement to TSqlExecutor over a SQLite file, so results carry only what that executor
        /// returns.
        /// </summary>
        private static readonly Encoding VarCharEncoding = Encoding.GetEncoding(1250);

        private readonly TcpClient client;
        private readonly NetworkStream stream;
        private readonly string databaseFile;
        private int packetSize = 4096;
        private byte packetId;

        public TdsSession(TcpClient client, string databaseFile)
        {
            this.client = client;
            this.databaseFile = databaseFile;
            stream = client.GetStream();
        }

        public void Run()
        {
            using var db = new SqliteConnection("Data Source=" + databaseFile);
            db.Open();
            var executor = new TSqlExecutor(db);
            try
            {
                while (ReadMessage(out var type, out var payload))
                {
                    try
                    {
                        switch (type)
                        {
                            case 0x12:
                                Send(Prelogin());
                                break;
                            case 0x10:
                                Send(Login(payload));
                                break;
                            case 0x01:
                                Send(Respond(executor, BatchText(payload), new Dictionary<string, object>(), false));
                                break;
                            case 0x03:
                                var (sql, parameters) = ReadRpc(payload);
                                Send(Respond(executor, sql, parameters, true));
                                break;
                            // A real server first cancels the running batch. Here requests are
                            // handled one after another on this thread, so nothing is running when
                            // an attention arrives, and only the DONE with the attention bit is
                            // sent.
                            case 0x06:
                                var attentionAck = new TokenWriter();
                                attentionAck.Done(0xFD, 0x0020, 0);
                                Send(attentionAck.ToArray());
                                break;
                        }
                    }
                    catch (Exception e) when (!(e is IOException))
                    {
                        // Any failure of a request goes back as a SQL error, so SqlClient throws SqlException.
                        var error = new TokenWriter();
                        error.Error(e.Message);
                        error.Done(type == 0x03 ? (byte)0xFE : (byte)0xFD, 0x0002, 0);
                        Send(error.ToArray());
                    }
                }
            }
            catch (IOException)
            {
            }
            finally
            {
                client.Close();
            }
        }

        private bool ReadMessage(out byte type, out byte[] payload)
        {
            var message = new MemoryStream();
            var header = new byte[8];
            type = 0;
            while (true)
            {
                if (!ReadExactly(header))
                {
                    payload = null;
                    return false;
                }

                type = header[0];
                var body = new byte[BinaryPrimitives.ReadUInt16BigEndian(header.AsSpan(2)) - 8];
                if (!ReadExactly(body))
                {
                    payload = null;
                    return false;
                }

                message.Write(body);
                if ((header[1] & 0x01) != 0)
                {
                    payload = message.ToArray();
                    return true;
                }
            }
        }

        private bool ReadExactly(byte[] buffer)
        {
            var read = 0;
            while (read < buffer.Length)
            {
                var n = stream.Read(buffer, read, buffer.Length - read);
                if (n == 0)
                {
                    return false;
                }

                read += n;
            }

            return true;
        }

        /// <summary>
        /// Sends a reply as tabular result packets no larger than the negotiated packet size.
        /// </summary>
        private void Send(byte[] message)
        {
            var chunk = packetSize - 8;
            var offset = 0;
            do
            {
                var length = Math.Min(chunk, message.Length - offset);
                var packet = new byte[length + 8];
                packet[0] = 0x04;
                packet[1] = (byte)(offset + length >= message.Length ? 0x01 : 0x00);
                BinaryPrimitives.WriteUInt16BigEndian(packet.AsSpan(2), (ushort)packet.Length);
                packet[6] = ++packetId;
                Array.Copy(message, offset, packet, 8, length);
                stream.Write(packet);
                offset += length;
            }
            while (offset < message.Length);
        }

        /// <summary>
        /// PRELOGIN answer: version 15.0, encryption not supported, no instance, no MARS.
        /// </summary>
        private static byte[] Prelogin()
        {
            byte[] options = { 0x00, 0x01, 0x02, 0x04 };
            byte[][] data = { new byte[] { 0x0F, 0x00, 0x07, 0xD0, 0x00, 0x00 }, new byte[] { 0x02 }, new byte[] { 0x00 }, new byte[] { 0x00 } };
            var result = new MemoryStream();
            var offset = options.Length * 5 + 1;
            for (var i = 0; i < options.Length; i++)
            {
                result.WriteByte(options[i]);
                result.WriteByte((byte)(offset >> 8));
                result.WriteByte((byte)offset);
                result.WriteByte(0);
                result.WriteByte((byte)data[i].Length);
                offset += data[i].Length;
            }

            result.WriteByte(0xFF);
            foreach (var item in data)
            {
                result.Write(item);
            }

            return result.ToArray();
        }

        /// <summary>
        /// Accepts any login and takes the packet size that the client asks for.
        /// </summary>
        private byte[] Login(byte[] payload)
        {
            var requested = (int)BinaryPrimitives.ReadUInt32LittleEndian(payload.AsSpan(8));
            var tokens = new TokenWriter();
            // The database is always reported as BPS, changed from master. SQL Server would switch
            // to the database named in LOGIN7 or the login's default, and fail the login if that
            // database is missing.
            tokens.EnvChange(1, "BPS", "master");
            tokens.EnvChangeBytes(7, Collation);
            tokens.EnvChange(4, requested.ToString(), packetSize.ToString());
            tokens.LoginAck();
            tokens.Done(0xFD, 0, 0);
            packetSize = requested;
            return tokens.ToArray();
        }

        private static string BatchText(byte[] payload)
        {
            var headers = (int)BinaryPrimitives.ReadUInt32LittleEndian(payload);
            return Encoding.Unicode.GetString(payload, headers, payload.Length - headers);
        }

        /// <summary>
        /// Reads an sp_executesql call: the statement, the declaration, then the parameters.
        /// </summary>
        private static (string, Dictionary<string, object>) ReadRpc(byte[] payload)
        {
            var reader = new BinaryReader(new MemoryStream(payload), Encoding.Unicode);
            reader.ReadBytes((int)reader.ReadUInt32() - 4);
            var nameLength = reader.ReadUInt16();
            var procedure = nameLength == 0xFFFF ? reader.ReadUInt16().ToString() : new string(reader.ReadChars(nameLength));
            // Only sp_executesql is accepted, by name or by its procedure id 10. SQL Server runs
            // any stored procedure named in an RPC request, but here every other procedure returns
            // an error.
            if (procedure != "10" && !procedure.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase))
            {
                throw new NotSupportedException("Only sp_executesql is supported, not " + procedure);
            }

            reader.ReadUInt16();
            var values = new List<(string Name, object Value)>();
            while (reader.BaseStream.Position < reader.BaseStream.Length)
            {
                var name = new string(reader.ReadChars(reader.ReadByte()));
                // The parameter status byte is dropped and no RETURNVALUE token is ever written,
                // so output parameters never get values back, unlike SQL Server.
                reader.ReadByte();
                values.Add((name, ReadValue(reader)));
            }

            var parameters = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
            foreach (var (name, value) in values.Skip(2))
            {
                parameters[name] = value;
            }

            return ((string)values[0].Value, parameters);
        }

        private static object ReadValue(BinaryReader reader)
        {
            var type = reader.ReadByte();
            // Only intn, nvarchar, varchar, ntext and text parameters are read. SQL Server accepts
            // every TDS type, while here dates, decimals, bit, binary and the fixed-length integer
            // types fail the request.
            switch (type)
            {
                case 0x26:
                    reader.ReadByte();
                    var length = reader.ReadByte();
                    return length switch
                    {
                        0 => DBNull.Value,
                        1 => (long)reader.ReadByte(),
                        2 => (long)reader.ReadInt16(),
                        4 => (long)reader.ReadInt32(),
                        _ => reader.ReadInt64()
                    };
                case 0xE7:
                case 0xEF:
                case 0xA7:
                case 0xAF:
                    var encoding = type == 0xE7 || type == 0xEF ? Encoding.Unicode : VarCharEncoding;
                    var maxLength = reader.ReadUInt16();
                    reader.ReadBytes(5);
                    if (maxLength == 0xFFFF)
                    {
                        var plp = ReadPlp(reader);
                        return plp == null ? DBNull.Value : encoding.GetString(plp);
                    }

                    var size = reader.ReadUInt16();
                    return size == 0xFFFF ? DBNull.Value : encoding.GetString(reader.ReadBytes(size));
                case 0x63:
                case 0x23:
                    reader.ReadUInt32();
                    reader.ReadBytes(5);
                    var textSize = reader.ReadUInt32();
                    return textSize == 0xFFFFFFFF ? DBNull.Value : (type == 0x63 ? Encoding.Unicode : VarCharEncoding).GetString(reader.ReadBytes((int)textSize));
                default:
                    throw new NotSupportedException($"Parameter type 0x{type:X2} is not supported");
            }
        }

        private static byte[] ReadPlp(BinaryReader reader)
        {
            if (reader.ReadUInt64() == ulong.MaxValue)
            {
                return null;
            }

            var data = new MemoryStream();
            for (var chunk = reader.ReadUInt32(); chunk != 0; chunk = reader.ReadUInt32())
            {
                data.Write(reader.ReadBytes((int)chunk));
            }

            return data.ToArray();
        }

        /// <summary>
        /// Runs the batch and writes its result sets and counts.
        /// </summary>
        private static byte[] Respond(TSqlExecutor executor, string sql, Dictionary<string, object> parameters, bool isRpc)
        {
            var tokens = new TokenWriter();
            foreach (var result in executor.Execute(sql, parameters))
            {
                if (result.Columns != null)
                {
                    tokens.Rows(result.Columns, result.Rows);
                }

                // SqlClient adds the count to the rows affected only when the command is not a SELECT.
                tokens.Done(isRpc ? (byte)0xFF : (byte)0xFD, 0x0011, result.Count, result.Columns != null ? (ushort)0xC1 : (ushort)0xC5);
            }

            if (isRpc)
            {
                tokens.ReturnStatus(0);
                tokens.Done(0xFE, 0, 0);
            }
            else
            {
                tokens.Done(0xFD, 0, 0);
            }

            return tokens.ToArray();
        }
    }

    /// <summary>
    /// Builds a reply out of TDS tokens.
    /// </summary>
    public class TokenWriter
    {
        private readonly MemoryStream buffer = new MemoryStream();
        private readonly BinaryWriter writer;

        public TokenWriter()
        {
            writer = new BinaryWriter(buffer, Encoding.Unicode);
        }

        public byte[] ToArray() => buffer.ToArray();

        public void EnvChange(byte type, string newValue, string oldValue)
        {
            writer.Write((byte)0xE3);
            writer.Write((ushort)(3 + 2 * (newValue.Length + oldValue.Length)));
            writer.Write(type);
            BVarChar(newValue);
            BVarChar(oldValue);
        }

        public void EnvChangeBytes(byte type, byte[] newValue)
        {
            writer.Write((byte)0xE3);
            writer.Write((ushort)(3 + newValue.Length));
            writer.Write(type);
            writer.Write((byte)newValue.Length);
            writer.Write(newValue);
            writer.Write((byte)0);
        }

        public void LoginAck()
        {
            const string name = "Microsoft SQL Server";
            writer.Write((byte)0xAD);
            writer.Write((ushort)(1 + 4 + 1 + 2 * name.Length + 4));
            writer.Write((byte)1);
            writer.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            BVarChar(name);
            writer.Write(new byte[] { 0x0F, 0x00, 0x07, 0xD0 });
        }

        public void Done(byte token, ushort status, long count, ushort command = 0)
        {
            writer.Write(token);
            writer.Write(status);
            writer.Write(command);
            writer.Write(count);
        }

        public void ReturnStatus(int value)
        {
            writer.Write((byte)0x79);
            writer.Write(value);
        }

        public void Error(string message)
        {
            const string server = "SqlServerStandIn";
            writer.Write((byte)0xAA);
            writer.Write((ushort)(4 + 1 + 1 + 2 + 2 * message.Length + 1 + 2 * server.Length + 1 + 4));
            writer.Write(50000);
            writer.Write((byte)1);
            writer.Write((byte)16);
            writer.Write((ushort)message.Length);
            writer.Write(Encoding.Unicode.GetBytes(message));
            BVarChar(server);
            writer.Write((byte)0);
            writer.Write(1);
        }

        /// <summary>
        /// COLMETADATA and ROW tokens: whole-number columns as bigint, the rest as NVARCHAR(MAX).
        /// </summary>
        public void Rows(IReadOnlyList<string> columns, IReadOnlyList<object[]> rows)
        {
            var isBigInt = new bool[columns.Count];
            for (var c = 0; c < columns.Count; c++)
            {
                // Column types are inferred from the values instead of being declared types as in
                // SQL Server. A column holding only nulls, or a result with no rows, always
                // becomes NVARCHAR(MAX).
                isBigInt[c] = rows.Any(r => r[c] is long) && rows.All(r => r[c] is long || r[c] is DBNull);
            }

            writer.Write((byte)0x81);
            writer.Write((ushort)columns.Count);
            for (var c = 0; c < columns.Count; c++)
            {
                writer.Write(0u);
                writer.Write((ushort)0x0001);
                if (isBigInt[c])
                {
                    writer.Write((byte)0x26);
                    writer.Write((byte)8);
                }
                else
                {
                    writer.Write((byte)0xE7);
                    writer.Write((ushort)0xFFFF);
                    writer.Write(TdsSession.Collation);
                }

                BVarChar(columns[c]);
            }

            foreach (var row in rows)
            {
                writer.Write((byte)0xD1);
                for (var c = 0; c < columns.Count; c++)
                {
                    if (isBigInt[c])
                    {
                        if (row[c] is long number)
                        {
                            writer.Write((byte)8);
                            writer.Write(number);
                        }
                        else
                        {
                            writer.Write((byte)0);
                        }
                    }
                    else if (row[c] is DBNull)
                    {
                        writer.Write(ulong.MaxValue);
                    }
                    else
                    {
                        var data = Encoding.Unicode.GetBytes(Convert.ToString(row[c], System.Globalization.CultureInfo.InvariantCulture));
                        writer.Write((ulong)data.Length);
                        if (data.Length > 0)
                        {
                            writer.Write((uint)data.Length);
                            writer.Write(data);
                        }

                        writer.Write(0u);
                    }
                }
            }
        }

        private void BVarChar(string value)
        {
            writer.Write((byte)value.Length);
            writer.Write(Encoding.Unicode.GetBytes(value));
        }
    }
}
