// SQL Server stand-in, not SQL Server: SQL Server can't run on these machines, so this small
// program listens on 127.0.0.1 and speaks enough TDS 7.4 (prelogin, login, SQL batches, results,
// errors) for System.Data.SqlClient. It keeps its tables in memory in DataTables and runs one
// statement a batch: CREATE TABLE, INSERT, SELECT (columns, * or count(*)), UPDATE and DELETE,
// with the WHERE and ORDER BY text handed to DataTable.Select.
// Start: mono SqlServerStandIn.exe PORT [SCRIPT.sql ...], for example with PFTaskObjects/Tasks.sql.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace SqlServerStandIn
{
    /// <summary>
    /// Serves each client connection on its own thread; the tables are shared by all of them.
    /// </summary>
    public class TdsServer
    {
        private const RegexOptions Rx = RegexOptions.IgnoreCase | RegexOptions.Singleline;
        private TcpListener _listener;
        private Dictionary<string, DataTable> _tables = new Dictionary<string, DataTable>(StringComparer.OrdinalIgnoreCase);

        /// <summary>
        /// Port 0 takes a free port; Port tells which after Start.
        /// </summary>
        public TdsServer(int port)
        {
            _listener = new TcpListener(IPAddress.Loopback, port);
        }

        public int Port
        {
            get { return ((IPEndPoint)_listener.LocalEndpoint).Port; }
        }

        public static void Main(string[] args)
        {
            TdsServer server = new TdsServer(int.Parse(args[0]));
            // Any further arguments are SQL script files, run before the first client comes.
            for (int i = 1; i < args.Length; i++)
            {
                server.RunBatch(File.ReadAllText(args[i]));
            }
            server.Start();
            Console.WriteLine("SQL Server stand-in listening on 127.0.0.1," + server.Port.ToString());
            Thread.Sleep(Timeout.Infinite);
        }

        public void Start()
        {
            _listener.Start();
            Thread acceptThread = new Thread(AcceptClients);
            acceptThread.IsBackground = true;
            acceptThread.Start();
        }

        public void Stop()
        {
            _listener.Stop();
        }

        private void AcceptClients()
        {
            try
            {
                while (true)
                {
                    TcpClient client = _listener.AcceptTcpClient();
                    Thread clientThread = new Thread(() => Serve(client));
                    clientThread.IsBackground = true;
                    clientThread.Start();
                }
            }
            catch (SocketException)
            {
                // Stop closed the listener.
            }
        }

        #region TDS messages

        private void Serve(TcpClient client)
        {
            using (client)
            {
                try
                {
                    NetworkStream stream = client.GetStream();
                    byte type;
                    byte[] payload;
                    while (ReadMessage(stream, out type, out payload))
                    {
                        if (type == 18)
                        {
                            // VERSION 15.0.2000, ENCRYPTION 2: encryption not supported.
                            Send(stream, new byte[] { 0x00, 0x00, 0x0B, 0x00, 0x06, 0x01, 0x00, 0x11, 0x00, 0x01, 0xFF,
                                15, 0, 0x07, 0xD0, 0, 0, 2 });
                        }
                        else if (type == 16)
                        {
                            Send(stream, LoginAck());
                        }
                        else if (type == 1)
                        {
                            // The ALL_HEADERS block starts with its own length.
                            int headersLength = BitConverter.ToInt32(payload, 0);
                            Send(stream, RunBatch(Encoding.Unicode.GetString(payload, headersLength, payload.Length - headersLength)));
                        }
                        else if (type == 6)
                        {
                            Send(stream, Done(0x20, 0, 0));
                        }
                        else
                        {
                            Send(stream, Error(0, "Request type " + type.ToString() + " is not supported by the stand-in."));
                        }
                    }
                }
                catch (IOException)
                {
                    // The client went away.
                }
            }
        }

        /// <summary>
        /// Reads the packets of one message; false at the end of the stream.
        /// </summary>
        private static bool ReadMessage(Stream stream, out byte type, out byte[] payload)
        {
            MemoryStream message = new MemoryStream();
            byte[] header = new byte[8];
            type = 0;
            payload = null;
            do
            {
                if (!ReadFully(stream, header, header.Length))
                {
                    return false;
                }
                type = header[0];
                byte[] body = new byte[(header[2] << 8 | header[3]) - 8];
                if (!ReadFully(stream, body, body.Length))
                {
                    return false;
                }
                message.Write(body, 0, body.Length);
            } while ((header[1] & 0x01) == 0);
            payload = message.ToArray();
            return true;
        }

        private static bool ReadFully(Stream stream, byte[] buffer, int count)
        {
            int read = 0;
            while (read < count)
            {
                int n = stream.Read(buffer, read, count - read);
                if (n == 0)
                {
                    return false;
                }
                read += n;
            }
            return true;
        }

        /// <summary>
        /// Sends a reply in packets of at most 4096 bytes.
        /// </summary>
        private static void Send(Stream stream, byte[] data)
        {
            int offset = 0;
            byte packetId = 1;
            do
            {
                int length = Math.Min(4088, data.Length - offset);
                bool last = offset + length == data.Length;
                byte[] packet = new byte[length + 8];
                packet[0] = 4;
                packet[1] = (byte)(last ? 1 : 0);
                packet[2] = (byte)((length + 8) >> 8);
                packet[3] = (byte)(length + 8);
                packet[6] = packetId++;
                Array.Copy(data, offset, packet, 8, length);
                stream.Write(packet, 0, packet.Length);
                offset += length;
            } while (offset < data.Length);
        }

        private static byte[] LoginAck()
        {
            byte[] name = Encoding.Unicode.GetBytes("SqlServerStandIn");
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write((byte)0xAD);
            w.Write((ushort)(1 + 4 + 1 + name.Length + 4));
            w.Write((byte)1);
            w.Write(new byte[] { 0x74, 0x00, 0x00, 0x04 });
            w.Write((byte)(name.Length / 2));
            w.Write(name);
            w.Write(new byte[] { 15, 0, 0x07, 0xD0 });
            w.Write(Done(0, 0, 0));
            return ms.ToArray();
        }

        private static byte[] Done(ushort status, ushort command, long rowCount)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write((byte)0xFD);
            w.Write(status);
            w.Write(command);
            w.Write(rowCount);
            return ms.ToArray();
        }

        private static byte[] Error(int number, string message)
        {
            byte[] text = Encoding.Unicode.GetBytes(message);
            byte[] server = Encoding.Unicode.GetBytes("SqlServerStandIn");
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write((byte)0xAA);
            w.Write((ushort)(4 + 1 + 1 + 2 + text.Length + 1 + server.Length + 1 + 4));
            w.Write(number);
            w.Write((byte)1);
            w.Write((byte)16);
            w.Write((ushort)(text.Length / 2));
            w.Write(text);
            w.Write((byte)(server.Length / 2));
            w.Write(server);
            w.Write((byte)0);
            w.Write(1);
            w.Write(Done(0x02, 0, 0));
            return ms.ToArray();
        }

        /// <summary>
        /// COLMETADATA, the rows and DONE: int columns as INTN, the rest as NVARCHAR(MAX).
        /// </summary>
        private static byte[] Result(DataTable result)
        {
            MemoryStream ms = new MemoryStream();
            BinaryWriter w = new BinaryWriter(ms);
            w.Write((byte)0x81);
            w.Write((ushort)result.Columns.Count);
            foreach (DataColumn col in result.Columns)
            {
                w.Write(0);
                w.Write((ushort)0x0001);
                if (col.DataType == typeof(int))
                {
                    w.Write(new byte[] { 0x26, 4 });
                }
                else
                {
                    w.Write(new byte[] { 0xE7, 0xFF, 0xFF, 0x09, 0x04, 0xD0, 0x00, 0x34 });
                }
                w.Write((byte)col.ColumnName.Length);
                w.Write(Encoding.Unicode.GetBytes(col.ColumnName));
            }
            foreach (DataRow row in result.Rows)
            {
                w.Write((byte)0xD1);
                foreach (DataColumn col in result.Columns)
                {
                    object value = row[col];
                    if (col.DataType == typeof(int))
                    {
                        if (value == DBNull.Value)
                        {
                            w.Write((byte)0);
                        }
                        else
                        {
                            w.Write((byte)4);
                            w.Write((int)value);
                        }
                    }
                    else if (value == DBNull.Value)
                    {
                        w.Write(ulong.MaxValue);
                    }
                    else
                    {
                        byte[] text = Encoding.Unicode.GetBytes(value.ToString());
                        w.Write((ulong)text.Length);
                        if (text.Length > 0)
                        {
                            w.Write(text.Length);
                            w.Write(text);
                        }
                        w.Write(0);
                    }
                }
            }
            w.Write(Done(0x10, 0xC1, result.Rows.Count));
            return ms.ToArray();
        }

        #endregion

        #region SQL

        /// <summary>
        /// Runs one statement; any statement it can't run comes back as an SQL error.
        /// </summary>
        private byte[] RunBatch(string sql)
        {
            List<string> literals = new List<string>();
            // String literals are set aside first, so no keyword, comma or comment mark inside one is parsed.
            string masked = Regex.Replace(sql, @"(?:\bN)?'([^']*(?:''[^']*)*)'", m =>
            {
                literals.Add(m.Groups[1].Value.Replace("''", "'"));
                return "\u0001" + (literals.Count - 1).ToString() + "\u0001";
            });
            masked = Regex.Replace(masked, "--[^\n]*", "").Trim().TrimEnd(';').Trim();
            try
            {
                lock (_tables)
                {
                    return RunStatement(masked, literals);
                }
            }
            catch (Exception ex)
            {
                return Error(50000, ex.Message);
            }
        }

        private byte[] RunStatement(string sql, List<string> literals)
        {
            Match m;
            if ((m = Regex.Match(sql, @"^create\s+table\s+(\w+)\s*\((.*)\)$", Rx)).Success)
            {
                if (_tables.ContainsKey(m.Groups[1].Value))
                {
                    return Error(2714, "There is already an object named '" + m.Groups[1].Value + "' in the database.");
                }
                DataTable table = new DataTable(m.Groups[1].Value);
                foreach (string def in SplitTopLevel(m.Groups[2].Value))
                {
                    string[] words = def.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                    bool isInt = words.Length > 1 && words[1].Equals("int", StringComparison.OrdinalIgnoreCase);
                    table.Columns.Add(words[0], isInt ? typeof(int) : typeof(string));
                }
                _tables.Add(table.TableName, table);
                return Done(0, 0xC6, 0);
            }
            if ((m = Regex.Match(sql, @"^insert\s+(?:into\s+)?(\w+)\s*\(([^)]*)\)\s*values\s*\((.*)\)$", Rx)).Success)
            {
                DataTable table = GetTable(m.Groups[1].Value);
                List<string> columns = SplitTopLevel(m.Groups[2].Value);
                List<string> values = SplitTopLevel(m.Groups[3].Value);
                DataRow row = table.NewRow();
                for (int i = 0; i < columns.Count; i++)
                {
                    SetValue(row, columns[i], values[i], literals);
                }
                table.Rows.Add(row);
                return Done(0x10, 0xC3, 1);
            }
            if ((m = Regex.Match(sql, @"^select\s+(.+?)\s+from\s+(\w+)(?:\s+where\s+(.+?))?(?:\s+order\s+by\s+(.+))?$", Rx)).Success)
            {
                DataTable table = GetTable(m.Groups[2].Value);
                DataRow[] rows = table.Select(Restore(m.Groups[3].Value, literals), Restore(m.Groups[4].Value, literals));
                Match count = Regex.Match(m.Groups[1].Value, @"^count\s*\(\s*\*\s*\)(?:\s+as\s+(\w+))?$", Rx);
                DataTable result = new DataTable();
                if (count.Success)
                {
                    result.Columns.Add(count.Groups[1].Value, typeof(int));
                    result.Rows.Add(rows.Length);
                    return Result(result);
                }
                List<string> columns = new List<string>();
                foreach (string name in SplitTopLevel(m.Groups[1].Value))
                {
                    if (name == "*")
                    {
                        foreach (DataColumn col in table.Columns)
                        {
                            columns.Add(col.ColumnName);
                        }
                    }
                    else
                    {
                        columns.Add(GetColumn(table, name).ColumnName);
                    }
                }
                foreach (string name in columns)
                {
                    result.Columns.Add(name, table.Columns[name].DataType);
                }
                foreach (DataRow row in rows)
                {
                    DataRow resultRow = result.NewRow();
                    foreach (string name in columns)
                    {
                        resultRow[name] = row[name];
                    }
                    result.Rows.Add(resultRow);
                }
                return Result(result);
            }
            if ((m = Regex.Match(sql, @"^update\s+(\w+)\s+set\s+(.+?)(?:\s+where\s+(.+))?$", Rx)).Success)
            {
                DataTable table = GetTable(m.Groups[1].Value);
                DataRow[] rows = table.Select(Restore(m.Groups[3].Value, literals));
                foreach (DataRow row in rows)
                {
                    foreach (string assignment in SplitTopLevel(m.Groups[2].Value))
                    {
                        int equals = assignment.IndexOf('=');
                        SetValue(row, assignment.Substring(0, equals), assignment.Substring(equals + 1), literals);
                    }
                }
                return Done(0x10, 0xC5, rows.Length);
            }
            if ((m = Regex.Match(sql, @"^delete\s+(?:from\s+)?(\w+)(?:\s+where\s+(.+))?$", Rx)).Success)
            {
                DataTable table = GetTable(m.Groups[1].Value);
                DataRow[] rows = table.Select(Restore(m.Groups[2].Value, literals));
                foreach (DataRow row in rows)
                {
                    table.Rows.Remove(row);
                }
                return Done(0x10, 0xC4, rows.Length);
            }
            return Error(102, "Incorrect syntax: the stand-in can't run '" + Restore(sql, literals) + "'.");
        }

        private DataTable GetTable(string name)
        {
            if (!_tables.ContainsKey(name))
            {
                throw new InvalidOperationException("Invalid object name '" + name + "'.");
            }
            return _tables[name];
        }

        private static DataColumn GetColumn(DataTable table, string name)
        {
            DataColumn col = table.Columns[name.Trim()];
            if (col == null)
            {
                throw new InvalidOperationException("Invalid column name '" + name.Trim() + "'.");
            }
            return col;
        }

        /// <summary>
        /// A value is a set-aside string literal, null, or a number.
        /// </summary>
        private static void SetValue(DataRow row, string column, string value, List<string> literals)
        {
            DataColumn col = GetColumn(row.Table, column);
            value = value.Trim();
            Match literal = Regex.Match(value, "^\u0001(\\d+)\u0001$");
            if (literal.Success)
            {
                row[col] = Convert.ChangeType(literals[int.Parse(literal.Groups[1].Value)], col.DataType);
            }
            else if (value.Equals("null", StringComparison.OrdinalIgnoreCase))
            {
                row[col] = DBNull.Value;
            }
            else
            {
                row[col] = Convert.ChangeType(decimal.Parse(value, System.Globalization.CultureInfo.InvariantCulture), col.DataType);
            }
        }

        /// <summary>
        /// Puts the set-aside literals back in DataTable expression form, which quotes as SQL does.
        /// </summary>
        private static string Restore(string text, List<string> literals)
        {
            return Regex.Replace(text, "\u0001(\\d+)\u0001", m => "'" + literals[int.Parse(m.Groups[1].Value)].Replace("'", "''") + "'");
        }

        /// <summary>
        /// Splits on the commas that stand outside parentheses.
        /// </summary>
        private static List<string> SplitTopLevel(string text)
        {
            List<string> parts = new List<string>();
            int depth = 0;
            int start = 0;
            for (int i = 0; i < text.Length; i++)
            {
                if (text[i] == '(')
                {
                    depth++;
                }
                else if (text[i] == ')')
                {
                    depth--;
                }
                else if (text[i] == ',' && depth == 0)
                {
                    parts.Add(text.Substring(start, i - start).Trim());
                    start = i + 1;
                }
            }
            parts.Add(text.Substring(start).Trim());
            return parts;
        }

        #endregion
    }
}
