// A stand-in for Microsoft SQL Server, which cannot run on these machines. It listens on
// 127.0.0.1:1433, speaks the part of TDS that System.Data.SqlClient uses for ImportWellBoreRaw
// (prelogin without encryption, login, SQL batches, begin/commit/rollback requests) and hands
// each batch on to PostgreSQL, which does the real work. start.sh starts both.
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using Npgsql;

var listener = new TcpListener(IPAddress.Loopback, 1433);
listener.Start();
while (true)
{
    TcpClient client = listener.AcceptTcpClient();
    _ = Task.Run(() => Serve(client));
}

static void Serve(TcpClient client)
{
    using NetworkStream stream = client.GetStream();
    using var pg = new NpgsqlConnection(Postgres.ConnectionString);
    pg.Open();
    NpgsqlTransaction tx = null;
    long txId = 0;
    byte[] message;
    while ((message = Receive(stream, out byte type)) != null)
    {
        var reply = new BinaryWriter(new MemoryStream());
        try
        {
            if (type == 0x12)
                // Prelogin: VERSION 16.0, ENCRYPTION 0x02 (not supported), so nothing is wrapped in TLS.
                reply.Write(new byte[] { 0, 0, 11, 0, 6, 1, 0, 17, 0, 1, 0xFF, 16, 0, 0, 0, 0, 0, 2 });
            else if (type == 0x10)
            {
                byte[] name = Encoding.Unicode.GetBytes("SqlServer stand-in");
                reply.Write((byte)0xAD); // LOGINACK: interface, TDS 7.4, program name, version
                reply.Write((short)(10 + name.Length));
                reply.Write(new byte[] { 1, 0x74, 0, 0, 4, (byte)(name.Length / 2) });
                reply.Write(name);
                reply.Write(new byte[] { 16, 0, 0, 0 });
                Done(reply, 0, 0);
            }
            else if (type == 0x01)
            {
                int headers = BitConverter.ToInt32(message, 0);
                string sql = Encoding.Unicode.GetString(message, headers, message.Length - headers);
                using var cmd = new NpgsqlCommand(Separate(sql), pg, tx);
                Done(reply, 0x10, cmd.ExecuteNonQuery());
            }
            else if (type == 0x0E)
            {
                short request = BitConverter.ToInt16(message, BitConverter.ToInt32(message, 0));
                byte[] descriptor = new byte[] { 8 }.Concat(BitConverter.GetBytes(request == 5 ? ++txId : txId)).ToArray();
                byte[] none = { 0 };
                reply.Write((byte)0xE3); // ENVCHANGE: 8 begin with the new descriptor, 9 commit or 10 rollback with the old
                reply.Write((short)11);
                if (request == 5)
                {
                    tx = pg.BeginTransaction();
                    reply.Write((byte)8);
                    reply.Write(descriptor);
                    reply.Write(none);
                }
                else
                {
                    if (request == 7)
                        tx.Commit();
                    else
                        tx.Rollback();
                    tx = null;
                    reply.Write((byte)(request + 2));
                    reply.Write(none);
                    reply.Write(descriptor);
                }
                Done(reply, 0, 0);
            }
        }
        catch (PostgresException e)
        {
            reply.BaseStream.SetLength(0);
            byte[] text = Encoding.Unicode.GetBytes(e.MessageText);
            reply.Write((byte)0xAA); // ERROR: number, state, class 16, message, server, procedure, line
            reply.Write((short)(14 + text.Length));
            reply.Write(50000);
            reply.Write(new byte[] { 1, 16 });
            reply.Write((short)(text.Length / 2));
            reply.Write(text);
            reply.Write(new byte[] { 0, 0 });
            reply.Write(0);
            Done(reply, 2, 0);
        }
        byte[] body = ((MemoryStream)reply.BaseStream).ToArray();
        byte[] header = { 4, 1, (byte)((body.Length + 8) >> 8), (byte)(body.Length + 8), 0, 0, 1, 0 };
        stream.Write(header);
        stream.Write(body);
    }
}

// Reads one whole message, packet by packet, up to the packet whose status has bit 0x01.
static byte[] Receive(NetworkStream stream, out byte type)
{
    var message = new MemoryStream();
    byte[] header = new byte[8];
    type = 0;
    do
    {
        if (!Fill(stream, header))
            return null;
        type = header[0];
        byte[] body = new byte[(header[2] << 8 | header[3]) - 8];
        if (!Fill(stream, body))
            return null;
        message.Write(body);
    } while ((header[1] & 1) == 0);
    return message.ToArray();
}

static bool Fill(NetworkStream stream, byte[] buffer)
{
    try
    {
        stream.ReadExactly(buffer);
        return true;
    }
    catch (Exception e) when (e is EndOfStreamException || e is IOException)
    {
        return false;
    }
}

// DONE: status, current command, 8-byte row count.
static void Done(BinaryWriter reply, short status, long rows)
{
    reply.Write((byte)0xFD);
    reply.Write(status);
    reply.Write((short)0);
    reply.Write(rows);
}

// T-SQL runs statements with nothing between them; PostgreSQL needs ';'. One goes before each INSERT
// or TRUNCATE keyword that stands outside string literals and comments.
static string Separate(string sql)
{
    return Regex.Replace(sql, @"'[^']*'|--[^\n]*|/\*.*?\*/|\b(INSERT|TRUNCATE)\b",
        m => m.Groups[1].Success ? ";" + m.Value : m.Value, RegexOptions.IgnoreCase | RegexOptions.Singleline);
}
