// Stand-in for SQL Server, for MelsaZo.Menu's example and tests only: not a database server.
// It speaks just enough of SQL Server's wire protocol (TDS 7.4) for EF 6 and System.Data.SqlClient,
// and hands the SQL they send to one in-memory SQLite database (a second one attached as dbo).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;

namespace MelsaZo.Stubs
{
    public static class SqlServerStub
    {
        private const RegexOptions Options = RegexOptions.IgnoreCase | RegexOptions.Singleline;
        private static readonly byte[] Collation = { 0x09, 0x04, 0xD0, 0x00, 0x34 };
        private static readonly Dictionary<string, (string[] Parameters, string Body)> Functions = new Dictionary<string, (string[], string)>();
        private static SqliteConnection db;

        public static void Main(string[] args)
        {
            Start(int.Parse(args[0]), args.Skip(1).ToArray());
            Console.WriteLine($"SQL Server stand-in ready on 127.0.0.1:{args[0]}");
            Thread.Sleep(Timeout.Infinite);
        }

        /// <summary>
        /// Runs the T-SQL scripts, listens on 127.0.0.1:port (0: a free port) and returns the port.
        /// </summary>
        public static int Start(int port, params string[] scripts)
        {
            db = new SqliteConnection("Data Source=:memory:");
            db.Open();
            // In this stub serverproperty gives 3 for any property name, while SQL Server returns
            // the named property's value.
            db.CreateFunction("serverproperty", (string name) => 3);
            var none = new BinaryWriter(Stream.Null);
            Execute("ATTACH DATABASE ':memory:' AS dbo", null, none);
            foreach (var script in scripts)
                foreach (var batch in Regex.Split(File.ReadAllText(script), @"^\s*GO\s*$", RegexOptions.Multiline | RegexOptions.IgnoreCase))
                    if (batch.Trim().Length > 0) Execute(batch, null, none);
            var listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Task.Run(async () =>
            {
                while (true)
                {
                    var client = await listener.AcceptTcpClientAsync();
                    _ = Task.Run(() => Serve(client));
                }
            });
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        private static void Serve(TcpClient client)
        {
            using (var stream = client.GetStream())
            {
                try
                {
                    while (true)
                    {
                        var (type, data) = Receive(stream);
                        var output = new MemoryStream();
                        try
                        {
                            Answer(type, data, new BinaryWriter(output));
                        }
                        catch (Exception e)
                        {
                            output = new MemoryStream();
                            var w = new BinaryWriter(output);
                            var message = Encoding.Unicode.GetBytes(e.Message);
                            // Every failure is sent as error 50000, state 1, class 16 with the
                            // exception's message, whereas SQL Server sends each error's own
                            // number and severity.
                            w.Write((byte)0xAA);
                            w.Write((ushort)(message.Length + 14));
                            w.Write(50000);
                            w.Write((byte)1);
                            w.Write((byte)16);
                            w.Write((ushort)(message.Length / 2));
                            w.Write(message);
                            w.Write((ushort)0);
                            w.Write(0);
                            Done(w, 0x02, 0);
                        }
                        Send(stream, output.ToArray());
                    }
                }
                catch (EndOfStreamException) { }
                catch (IOException) { }
            }
        }

        private static (byte, byte[]) Receive(Stream stream)
        {
            var data = new MemoryStream();
            var header = new byte[8];
            do
            {
                stream.ReadExactly(header);
                var body = new byte[(header[2] << 8 | header[3]) - 8];
                stream.ReadExactly(body);
                data.Write(body);
            } while ((header[1] & 0x01) == 0);
            return (header[0], data.ToArray());
        }

        private static void Send(Stream stream, byte[] all)
        {
            const int size = 4088;
            for (int i = 0; i == 0 || i < all.Length; i += size)
            {
                int n = Math.Min(size, all.Length - i);
                stream.Write(new byte[] { 0x04, (byte)(i + n >= all.Length ? 1 : 0), (byte)((n + 8) >> 8), (byte)(n + 8), 0, 0, 1, 0 });
                stream.Write(all, i, n);
            }
        }

        private static void Answer(byte type, byte[] data, BinaryWriter w)
        {
            switch (type)
            {
                case 0x12: // PRELOGIN: VERSION 11.0.3000, ENCRYPTION not supported
                    w.Write(new byte[] { 0x00, 0x00, 0x0B, 0x00, 0x06, 0x01, 0x00, 0x11, 0x00, 0x01, 0xFF, 0x0B, 0x00, 0x0B, 0xB8, 0x00, 0x00, 0x02 });
                    return;
                case 0x10: // LOGIN7: any login; collation, LOGINACK (TDS 7.4, server 11.0.3000)
                    w.Write(new byte[] { 0xE3, 0x08, 0x00, 0x07, 0x05 });
                    w.Write(Collation);
                    w.Write((byte)0x00);
                    w.Write(new byte[] { 0xAD, 0x1E, 0x00, 0x01, 0x74, 0x00, 0x00, 0x04 });
                    Name(w, "SQL Server");
                    w.Write(new byte[] { 0x0B, 0x00, 0x0B, 0xB8 });
                    Done(w, 0, 0);
                    return;
                case 0x0E: // transaction manager: begin, commit, rollback
                    var request = BitConverter.ToUInt16(data, BitConverter.ToInt32(data, 0));
                    // Here every request other than 5 and 7 rolls back, while SQL Server acts on
                    // each transaction manager request type separately.
                    Execute(request == 5 ? "BEGIN" : request == 7 ? "COMMIT" : "ROLLBACK", null, w);
                    return;
                case 0x01: // SQL batch
                    var headers = BitConverter.ToInt32(data, 0);
                    Execute(Encoding.Unicode.GetString(data, headers, data.Length - headers), null, w);
                    return;
                case 0x03: // RPC: sp_executesql(statement, declarations, parameters...)
                    var r = new BinaryReader(new MemoryStream(data), Encoding.Unicode);
                    // The procedure id is skipped unread, so every call runs as sp_executesql
                    // here, whereas SQL Server runs whichever procedure the request names.
                    r.ReadBytes(r.ReadInt32() - 4 + 6);
                    var values = new List<SqliteParameter>();
                    while (r.BaseStream.Position < data.Length)
                    {
                        var name = new string(r.ReadChars(r.ReadByte()));
                        r.ReadByte();
                        values.Add(new SqliteParameter(name, ReadValue(r) ?? DBNull.Value));
                    }
                    Execute((string)values[0].Value, values.Skip(2), w);
                    return;
            }
        }

        private static object ReadValue(BinaryReader r)
        {
            switch (r.ReadByte())
            {
                case 0xE7: // NVARCHAR, PLP chunks for (max)
                    var max = r.ReadUInt16();
                    r.ReadBytes(5);
                    if (max != 0xFFFF)
                    {
                        var length = r.ReadUInt16();
                        return length == 0xFFFF ? null : Encoding.Unicode.GetString(r.ReadBytes(length));
                    }
                    if (r.ReadUInt64() == ulong.MaxValue) return null;
                    var text = new MemoryStream();
                    for (uint chunk; (chunk = r.ReadUInt32()) != 0;) text.Write(r.ReadBytes((int)chunk));
                    return Encoding.Unicode.GetString(text.ToArray());
                case 0x63: // NTEXT
                    r.ReadBytes(4 + 5);
                    var size = r.ReadInt32();
                    return size < 0 ? null : Encoding.Unicode.GetString(r.ReadBytes(size));
                case 0x2A: // DATETIME2N: time in 10^-scale seconds, then days since 0001-01-01
                    var scale = r.ReadByte();
                    var b = r.ReadBytes(r.ReadByte());
                    if (b.Length == 0) return null;
                    long time = 0;
                    for (int i = b.Length - 4; i >= 0; i--) time = time << 8 | b[i];
                    var days = b[^3] | b[^2] << 8 | b[^1] << 16;
                    return DateTime.MinValue.AddDays(days).AddTicks(time * (long)Math.Pow(10, 7 - scale));
                default: // INTN, BITN
                    r.ReadByte();
                    var n = r.ReadByte();
                    return n == 0 ? null : n == 1 ? r.ReadByte() : n == 4 ? r.ReadInt32() : (object)r.ReadInt64();
            }
        }

        /// <summary>
        /// Runs T-SQL on SQLite and writes its results as TDS tokens.
        /// </summary>
        private static void Execute(string sql, IEnumerable<SqliteParameter> parameters, BinaryWriter w)
        {
            sql = Regex.Replace(sql, @"\(max\)", "", Options);
            var function = Regex.Match(sql, @"CREATE\s+FUNCTION\s+(?:\[?dbo\]?\.)?\[?(\w+)\]?\s*\((.*?)\)\s*RETURNS\s+TABLE\s+AS\s+RETURN\s*(.*?);?\s*$", Options);
            if (function.Success)
            {
                var names = Regex.Matches(function.Groups[2].Value, @"@\w+").Select(m => m.Value).ToArray();
                Functions[function.Groups[1].Value] = (names, function.Groups[3].Value);
                Done(w, 0, 0);
                return;
            }
            foreach (var f in Functions)
                sql = Regex.Replace(sql, @"(?:\[?dbo\]?\.)?\[?" + f.Key + @"\]?\s*\(([^)]*)\)", call =>
                {
                    var args = call.Groups[1].Value.Split(',');
                    return Regex.Replace(f.Value.Body, @"@\w+", p => Array.IndexOf(f.Value.Parameters, p.Value) is int i && i >= 0 ? args[i].Trim() : p.Value)
                        + " AS [" + f.Key + "]";
                }, Options);
            // TOP becomes LIMIT only when the statement starts with SELECT TOP, while SQL Server
            // accepts TOP in any SELECT.
            sql = Regex.Replace(sql, @"^(\s*SELECT\s+)TOP\s*\(([^)]+)\)(.*)$", "$1$3 LIMIT $2", Options);
            sql = Regex.Replace(sql, @"\bINSERT\s+(?!INTO\b)", "INSERT INTO ", Options);
            lock (db)
            {
                using (var command = db.CreateCommand())
                {
                    command.CommandText = sql;
                    if (parameters != null) command.Parameters.AddRange(parameters);
                    using (var reader = command.ExecuteReader())
                    {
                        do
                        {
                            if (reader.FieldCount > 0) WriteResult(reader, w);
                        } while (reader.NextResult());
                        Done(w, reader.RecordsAffected >= 0 ? 0x10 : 0, Math.Max(reader.RecordsAffected, 0));
                    }
                }
            }
        }

        private static void WriteResult(SqliteDataReader reader, BinaryWriter w)
        {
            var types = new byte[reader.FieldCount];
            w.Write((byte)0x81);
            w.Write((ushort)types.Length);
            for (int i = 0; i < types.Length; i++)
            {
                var name = reader.GetDataTypeName(i).ToLowerInvariant();
                // Columns go out only as int, bit, datetime or nvarchar(4000), chosen from
                // SQLite's declared type names; SQL Server sends each column's own type.
                types[i] = name.Contains("int") ? (byte)0x26 : name == "bit" ? (byte)0x68 : name.StartsWith("date") ? (byte)0x6F : (byte)0xE7;
                w.Write(0);
                w.Write((ushort)0x0001);
                w.Write(types[i]);
                if (types[i] == 0xE7)
                {
                    w.Write((ushort)8000);
                    w.Write(Collation);
                }
                else w.Write(types[i] == 0x26 ? (byte)4 : types[i] == 0x68 ? (byte)1 : (byte)8);
                Name(w, reader.GetName(i));
            }
            long rows = 0;
            for (; reader.Read(); rows++)
            {
                w.Write((byte)0xD1);
                for (int i = 0; i < types.Length; i++)
                {
                    var value = reader.GetValue(i);
                    if (value is DBNull)
                    {
                        if (types[i] == 0xE7) w.Write((ushort)0xFFFF);
                        else w.Write((byte)0);
                    }
                    else if (types[i] == 0xE7)
                    {
                        var bytes = Encoding.Unicode.GetBytes(Convert.ToString(value));
                        w.Write((ushort)bytes.Length);
                        w.Write(bytes);
                    }
                    else if (types[i] == 0x26)
                    {
                        w.Write((byte)4);
                        w.Write(Convert.ToInt32(value));
                    }
                    else if (types[i] == 0x68)
                    {
                        w.Write((byte)1);
                        w.Write(Convert.ToInt64(value) != 0);
                    }
                    else // DATETIME: days since 1900-01-01, then 1/300 seconds
                    {
                        var time = reader.GetDateTime(i);
                        w.Write((byte)8);
                        w.Write((time.Date - new DateTime(1900, 1, 1)).Days);
                        w.Write((uint)(time.TimeOfDay.Ticks * 300 / TimeSpan.TicksPerSecond));
                    }
                }
            }
            Done(w, 0x11, rows);
        }

        private static void Name(BinaryWriter w, string name)
        {
            w.Write((byte)name.Length);
            w.Write(Encoding.Unicode.GetBytes(name));
        }

        private static void Done(BinaryWriter w, int status, long count)
        {
            w.Write((byte)0xFD);
            w.Write((ushort)status);
            w.Write((ushort)0);
            w.Write(count);
        }
    }
}
