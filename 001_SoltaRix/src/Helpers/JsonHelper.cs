using Newtonsoft.Json;

namespace SoltaRix.Helpers
{
    /// <summary>
    /// JSON text of the temp-file page models (Newtonsoft.Json), written to and read from files by
    /// the caller.
    /// </summary>
    public static class JsonHelper
    {
        public static string WriteFileUseJson<T>(T model)
        {
            return JsonConvert.SerializeObject(model);
        }

        /// <summary>
        /// default(T) for an empty text.
        /// </summary>
        public static T ReadFileFromJson<T>(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
                return default(T);
            }
            return JsonConvert.DeserializeObject<T>(json);
        }
    }
}
