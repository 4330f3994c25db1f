// Stand-in for Unity's JsonUtility: overwriting an object's serialized fields from JSON, as data assets are read.
using System.Text.Json;
using UnityEngine.StandIn;

namespace UnityEngine
{
    public static class JsonUtility
    {
        /// <summary>Sets the serialized fields the JSON object names; the others keep their values.</summary>
        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            using var doc = JsonDocument.Parse(json);
            Assets.Populate(objectToOverwrite, doc.RootElement, 0);
        }
    }
}
