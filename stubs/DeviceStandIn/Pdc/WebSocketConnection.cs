// Stand-in for the devices (ES PDC): the server side of one web-socket connection (RFC 6455 handshake and frames).
using System;
using System.IO;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;

namespace DeviceStandIn.Pdc
{
    /// <summary>
    /// One accepted TCP connection after the HTTP upgrade: reads the client's text messages
    /// (masked frames, possibly fragmented), answers pings and the closing handshake, sends text
    /// messages as single unmasked frames.
    /// </summary>
    internal sealed class WebSocketConnection : IDisposable
    {
        private const string Guid = "258EAFA5-E914-47DA-95CA-C5AB0DC85B11";

        private readonly TcpClient _client;
        private readonly NetworkStream _stream;

        private WebSocketConnection(TcpClient client)
        {
            _client = client;
            _stream = client.GetStream();
        }

        /// <summary>
        /// Reads the HTTP upgrade request and answers it; returns null (after a 400 reply) for
        /// anything that is not a web-socket request.
        /// </summary>
        public static WebSocketConnection Accept(TcpClient client)
        {
            var connection = new WebSocketConnection(client);
            string key = null;
            bool upgrade = false;
            string line;
            while (!string.IsNullOrEmpty(line = connection.ReadLine()))
            {
                int colon = line.IndexOf(':');
                if (colon < 0) continue;
                string name = line.Substring(0, colon).Trim();
                string value = line.Substring(colon + 1).Trim();
                if (name.Equals("Sec-WebSocket-Key", StringComparison.OrdinalIgnoreCase)) key = value;
                if (name.Equals("Upgrade", StringComparison.OrdinalIgnoreCase)) upgrade = value.Equals("websocket", StringComparison.OrdinalIgnoreCase);
            }

            if (line == null || key == null || !upgrade)
            {
                connection.WriteAscii("HTTP/1.1 400 Bad Request\r\nContent-Length: 0\r\nConnection: close\r\n\r\n");
                connection.Dispose();
                return null;
            }

            string accept;
            using (SHA1 sha1 = SHA1.Create())
            {
                accept = Convert.ToBase64String(sha1.ComputeHash(Encoding.ASCII.GetBytes(key + Guid)));
            }
            connection.WriteAscii("HTTP/1.1 101 Switching Protocols\r\nUpgrade: websocket\r\nConnection: Upgrade\r\nSec-WebSocket-Accept: " + accept + "\r\n\r\n");
            return connection;
        }

        /// <summary>
        /// Returns the next text message, or null once the client has closed the connection.
        /// </summary>
        public string ReceiveText()
        {
            var message = new MemoryStream();
            while (true)
            {
                byte[] head = ReadExactly(2);
                if (head == null) return null;
                bool fin = (head[0] & 0x80) != 0;
                int opcode = head[0] & 0x0F;
                bool masked = (head[1] & 0x80) != 0;
                long length = head[1] & 0x7F;
                if (length == 126)
                {
                    byte[] b = ReadExactly(2);
                    if (b == null) return null;
                    length = (b[0] << 8) | b[1];
                }
                else if (length == 127)
                {
                    byte[] b = ReadExactly(8);
                    if (b == null) return null;
                    length = 0;
                    for (int i = 0; i < 8; i++) length = (length << 8) | b[i];
                }

                if (!masked || length > 1 << 20)
                {
                    // A client must mask its frames (RFC 6455 5.1); 1002 = protocol error, 1009 = too big.
                    SendClose(masked ? 1009 : 1002);
                    return null;
                }

                byte[] mask = ReadExactly(4);
                byte[] payload = ReadExactly((int)length);
                if (mask == null || payload == null) return null;
                for (int i = 0; i < payload.Length; i++) payload[i] ^= mask[i % 4];

                switch (opcode)
                {
                    case 0x0: // continuation
                    case 0x1: // text
                        message.Write(payload, 0, payload.Length);
                        if (fin) return Encoding.UTF8.GetString(message.ToArray());
                        break;
                    case 0x8: // close: echo the status code and end
                        SendFrame(0x8, payload.Length >= 2 ? new[] { payload[0], payload[1] } : new byte[0]);
                        return null;
                    case 0x9: // ping
                        SendFrame(0xA, payload);
                        break;
                    case 0xA: // pong
                        break;
                    default: // binary or reserved: this device speaks text only (1003 = unsupported data)
                        SendClose(1003);
                        return null;
                }
            }
        }

        public void SendText(string text)
        {
            SendFrame(0x1, Encoding.UTF8.GetBytes(text));
        }

        public void Dispose()
        {
            _client.Close();
        }

        private void SendClose(int code)
        {
            SendFrame(0x8, new[] { (byte)(code >> 8), (byte)code });
        }

        private void SendFrame(int opcode, byte[] payload)
        {
            var frame = new MemoryStream();
            frame.WriteByte((byte)(0x80 | opcode));
            if (payload.Length < 126)
            {
                frame.WriteByte((byte)payload.Length);
            }
            else if (payload.Length <= 0xFFFF)
            {
                frame.WriteByte(126);
                frame.WriteByte((byte)(payload.Length >> 8));
                frame.WriteByte((byte)payload.Length);
            }
            else
            {
                frame.WriteByte(127);
                for (int shift = 56; shift >= 0; shift -= 8) frame.WriteByte((byte)((long)payload.Length >> shift));
            }
            frame.Write(payload, 0, payload.Length);
            byte[] bytes = frame.ToArray();
            _stream.Write(bytes, 0, bytes.Length);
        }

        private void WriteAscii(string text)
        {
            byte[] bytes = Encoding.ASCII.GetBytes(text);
            _stream.Write(bytes, 0, bytes.Length);
        }

        /// <summary>One header line without its CR LF; null at the end of the stream.</summary>
        private string ReadLine()
        {
            var line = new StringBuilder();
            while (true)
            {
                int b = _stream.ReadByte();
                if (b < 0) return null;
                if (b == '\n') return line.ToString().TrimEnd('\r');
                if (line.Length > 8192) return null;
                line.Append((char)b);
            }
        }

        private byte[] ReadExactly(int count)
        {
            var buffer = new byte[count];
            int done = 0;
            while (done < count)
            {
                int n = _stream.Read(buffer, done, count - done);
                if (n <= 0) return null;
                done += n;
            }
            return buffer;
        }
    }
}
