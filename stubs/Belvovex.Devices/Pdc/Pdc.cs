// Stand-in for the maker's device library (Belvovex.Devices.dll): the ES PDC data concentrator's requests.
using System;
using Belvovex.Devices.Common;
using Belvovex.Devices.Pdc.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace Belvovex.Devices.Pdc
{
    /// <summary>
    /// An ES PDC: JSON requests {"id", "method", "params"} answered by {"id", "result"} or
    /// {"id", "error": {"code", "message"}}; the session starts with a "login".
    /// Property names of the parameter and result objects are the wire names; enums travel as
    /// their names.
    /// </summary>
    public class Pdc
    {
        private const int DefaultTimeout = 3000;

        private static readonly JsonSerializer Serializer = JsonSerializer.Create(new JsonSerializerSettings
        {
            Converters = { new StringEnumConverter() }
        });

        private readonly PdcProvider _provider;
        private int _lastId;

        public Pdc(PdcProvider provider)
        {
            _provider = provider;
        }

        public string Username { get; set; }

        public string Password { private get; set; }

        /// <summary>
        /// Opens the link and logs in; a refused login closes the link and throws
        /// <see cref="PasswordException"/>.
        /// </summary>
        public void Connect()
        {
            _provider.Open();
            JObject reply;
            try
            {
                reply = Exchange("login", new { username = Username ?? "", password = Password ?? "" }, DefaultTimeout);
            }
            catch
            {
                _provider.Close();
                throw;
            }

            if (reply["error"] != null)
            {
                _provider.Close();
                throw new PasswordException(ErrorText(reply));
            }
        }

        public void Disconnect()
        {
            _provider.Close();
        }

        public PdcDescription ReadDescription()
        {
            return Request<PdcDescription>("get-description", null, DefaultTimeout);
        }

        /// <summary>
        /// Sends one request and returns its result as <typeparamref name="T"/>; throws
        /// <see cref="InvalidOperationException"/> on an error reply and
        /// <see cref="TimeoutException"/> when no reply comes within <paramref name="timeoutMs"/>.
        /// </summary>
        public T Request<T>(string method, object parameters, int timeoutMs)
        {
            JObject reply = Exchange(method, parameters, timeoutMs);
            if (reply["error"] != null)
            {
                throw new InvalidOperationException(method + ": " + ErrorText(reply));
            }

            JToken result = reply["result"];
            if (result == null)
            {
                throw new InvalidOperationException(method + ": ответ без результата");
            }
            return result.ToObject<T>(Serializer);
        }

        private JObject Exchange(string method, object parameters, int timeoutMs)
        {
            int id = ++_lastId;
            var request = new JObject
            {
                ["id"] = id,
                ["method"] = method,
                ["params"] = parameters == null ? JValue.CreateNull() : JToken.FromObject(parameters, Serializer)
            };
            _provider.Send(request.ToString(Formatting.None));

            DateTime deadline = DateTime.UtcNow.AddMilliseconds(timeoutMs);
            while (true)
            {
                int left = (int)(deadline - DateTime.UtcNow).TotalMilliseconds;
                string text;
                try
                {
                    text = _provider.Receive(Math.Max(left, 0));
                }
                catch (TimeoutException)
                {
                    throw new TimeoutException(method + ": нет ответа за " + timeoutMs + " мс");
                }

                JObject reply = JObject.Parse(text);
                // A reply to an earlier request that timed out is skipped.
                if ((int?)reply["id"] == id)
                {
                    return reply;
                }
            }
        }

        private static string ErrorText(JObject reply)
        {
            JToken error = reply["error"];
            return (string)(error as JObject)?["message"] ?? error.ToString(Formatting.None);
        }
    }
}
