// Stand-in for the maker's shared library (EsApplication.dll): JSON reading and writing (on Newtonsoft.Json).
using System.IO;

namespace Es.Common.Json
{
    public class JsonSerializer
    {
        private readonly Newtonsoft.Json.JsonSerializer _serializer = new Newtonsoft.Json.JsonSerializer
        {
            Formatting = Newtonsoft.Json.Formatting.Indented
        };

        public void Serialize(TextWriter writer, object value)
        {
            _serializer.Serialize(writer, value);
        }

        public T Deserialize<T>(TextReader reader)
        {
            using (var jsonReader = new Newtonsoft.Json.JsonTextReader(reader) { CloseInput = false })
                return _serializer.Deserialize<T>(jsonReader);
        }
    }
}
