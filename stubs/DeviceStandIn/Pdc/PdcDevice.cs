// Stand-in for the devices (ES PDC): the data concentrator's JSON requests over a web socket, state in memory.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DeviceStandIn
{
    internal static partial class Program
    {
        /// <summary>
        /// Starts the ES PDC if the settings have a "pdc" section: a web-socket server on
        /// address:port (default 127.0.0.2:80), seeded with serial_no, platform_type, username and
        /// password.
        /// </summary>
        static partial void StartPdc(JObject settings)
        {
            var section = settings["pdc"] as JObject;
            if (section == null) return;

            var device = new Pdc.PdcDevice(
                (long?)section["serial_no"] ?? 1,
                (string)section["platform_type"] ?? "DEV",
                (string)section["username"] ?? "admin",
                (string)section["password"] ?? "");
            var listener = new TcpListener(IPAddress.Parse((string)section["address"] ?? "127.0.0.2"), (int?)section["port"] ?? 80);
            listener.Server.SetSocketOption(SocketOptionLevel.Socket, SocketOptionName.ReuseAddress, true);
            listener.Start();
            new Thread(() => device.Serve(listener)) { IsBackground = true, Name = "pdc" }.Start();
        }
    }
}

namespace DeviceStandIn.Pdc
{
    /// <summary>
    /// The concentrator: each message is a request {"id", "method", "params"} answered by
    /// {"id", "result"} or {"id", "error": {"code", "message"}}. A connection must "login" with
    /// the right username and password before any other method is served.
    /// </summary>
    internal sealed class PdcDevice
    {
        private static readonly string[] Platforms = { "DEV", "OBJECT", "ENMV" };

        private readonly object _lock = new object();
        private readonly string _username;
        private readonly string _password;
        private long _serialNumber;
        private string _platform;

        public PdcDevice(long serialNumber, string platform, string username, string password)
        {
            _serialNumber = serialNumber;
            _platform = platform;
            _username = username;
            _password = password;
        }

        public void Serve(TcpListener listener)
        {
            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Talk(client)) { IsBackground = true, Name = "pdc client" }.Start();
            }
        }

        private void Talk(TcpClient client)
        {
            try
            {
                using (WebSocketConnection connection = WebSocketConnection.Accept(client))
                {
                    if (connection == null) return;
                    bool loggedIn = false;
                    string text;
                    while ((text = connection.ReceiveText()) != null)
                    {
                        connection.SendText(Answer(text, ref loggedIn).ToString(Formatting.None));
                    }
                }
            }
            catch (IOException)
            {
                // The client went away.
            }
            catch (ObjectDisposedException)
            {
            }
        }

        private JObject Answer(string text, ref bool loggedIn)
        {
            JObject request;
            try
            {
                request = JObject.Parse(text);
            }
            catch (JsonException)
            {
                return Error(null, 400, "malformed request");
            }

            JToken id = request["id"];
            string method = (string)request["method"];
            JToken parameters = request["params"];

            if (method == "login")
            {
                loggedIn = parameters is JObject
                    && (string)parameters["username"] == _username
                    && (string)parameters["password"] == _password;
                return loggedIn ? Result(id, true) : Error(id, 401, "wrong username or password");
            }
            if (!loggedIn) return Error(id, 401, "not logged in");

            lock (_lock)
            {
                switch (method)
                {
                    case "get-description":
                        return Result(id, new JObject
                        {
                            ["info"] = new JObject
                            {
                                ["serial_no"] = _serialNumber,
                                ["platform_type"] = _platform
                            }
                        });
                    case "set-production-details":
                        var details = parameters as JObject;
                        JToken serial = details?["serial_no"];
                        string platform = (string)details?["platform_type"];
                        if (serial == null || serial.Type != JTokenType.Integer || (long)serial < 1 || (long)serial > uint.MaxValue - 1L)
                            return Error(id, 400, "serial_no must be an integer from 1 to 4294967294");
                        if (Array.IndexOf(Platforms, platform) < 0)
                            return Error(id, 400, "platform_type must be one of " + string.Join(", ", Platforms));
                        _serialNumber = (long)serial;
                        _platform = platform;
                        Console.WriteLine("pdc: production details set: serial_no " + _serialNumber + ", platform_type " + _platform);
                        return Result(id, true);
                    default:
                        return Error(id, 404, "unknown method " + method);
                }
            }
        }

        private static JObject Result(JToken id, JToken result)
        {
            return new JObject { ["id"] = id, ["result"] = result };
        }

        private static JObject Error(JToken id, int code, string message)
        {
            return new JObject { ["id"] = id, ["error"] = new JObject { ["code"] = code, ["message"] = message } };
        }
    }
}
