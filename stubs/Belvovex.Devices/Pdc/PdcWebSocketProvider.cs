// Stand-in for the maker's device library (Belvovex.Devices.dll): the web-socket link to an ES PDC.
using System;
using System.Diagnostics;
using System.IO;
using System.Net.WebSockets;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Belvovex.Devices.Common;

namespace Belvovex.Devices.Pdc
{
    /// <summary>
    /// Talks to the concentrator's web socket at ws://IP:port/ with text messages.
    /// </summary>
    public class PdcWebSocketProvider : PdcProvider
    {
        private const int ConnectTimeout = 5000;

        private TcpIPConnection _connection;
        private ClientWebSocket _socket;
        private readonly byte[] _buffer = new byte[8192];
        private readonly MemoryStream _message = new MemoryStream();

        /// <summary>
        /// A receive that outlived its time-out; the next <see cref="Receive"/> goes on waiting for
        /// it, so a late reply is not lost and the socket stays usable.
        /// </summary>
        private Task<WebSocketReceiveResult> _pending;

        public void SetConnection(TcpIPConnection connection)
        {
            _connection = connection;
        }

        public override void Open()
        {
            Close();
            if (_connection == null || _connection.IPAddress == null)
            {
                throw new InvalidOperationException("Не задан адрес устройства");
            }

            var uri = new Uri("ws://" + _connection.IPAddress + ":" + _connection.Port + "/");
            var socket = new ClientWebSocket();
            try
            {
                Task connect = socket.ConnectAsync(uri, CancellationToken.None);
                if (!Wait(connect, ConnectTimeout))
                {
                    throw new TimeoutException("Нет ответа от " + uri);
                }
            }
            catch
            {
                socket.Dispose();
                throw;
            }
            _socket = socket;
        }

        public override void Close()
        {
            ClientWebSocket socket = _socket;
            _socket = null;
            _pending = null;
            _message.SetLength(0);
            if (socket == null)
            {
                return;
            }

            try
            {
                if (socket.State == WebSocketState.Open)
                {
                    Wait(socket.CloseOutputAsync(WebSocketCloseStatus.NormalClosure, "", CancellationToken.None), 1000);
                }
            }
            catch (WebSocketException)
            {
                // The device has gone already.
            }
            finally
            {
                socket.Dispose();
            }
        }

        public override void Send(string message)
        {
            byte[] bytes = Encoding.UTF8.GetBytes(message);
            Wait(Socket.SendAsync(new ArraySegment<byte>(bytes), WebSocketMessageType.Text, true, CancellationToken.None), Timeout.Infinite);
        }

        public override string Receive(int timeoutMs)
        {
            ClientWebSocket socket = Socket;
            Stopwatch watch = Stopwatch.StartNew();
            while (true)
            {
                if (_pending == null)
                {
                    _pending = socket.ReceiveAsync(new ArraySegment<byte>(_buffer), CancellationToken.None);
                }
                int left = timeoutMs - (int)watch.ElapsedMilliseconds;
                if (left < 0 || !Wait(_pending, left))
                {
                    throw new TimeoutException("Нет ответа от устройства");
                }

                WebSocketReceiveResult result = _pending.Result;
                _pending = null;
                if (result.MessageType == WebSocketMessageType.Close)
                {
                    throw new IOException("Устройство закрыло соединение");
                }
                _message.Write(_buffer, 0, result.Count);
                if (result.EndOfMessage)
                {
                    string text = Encoding.UTF8.GetString(_message.ToArray());
                    _message.SetLength(0);
                    return text;
                }
            }
        }

        private ClientWebSocket Socket
        {
            get
            {
                if (_socket == null)
                {
                    throw new InvalidOperationException("Соединение с устройством не открыто");
                }
                return _socket;
            }
        }

        /// <summary>Waits for the task; rethrows its own exception rather than an AggregateException.</summary>
        private static bool Wait(Task task, int timeoutMs)
        {
            try
            {
                return task.Wait(timeoutMs);
            }
            catch (AggregateException e) when (e.InnerExceptions.Count == 1)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }
    }
}
