// Stand-in for Anti-Cheat Toolkit's obscured types (CodeStage.AntiCheat.ObscuredTypes): a small working
// replacement. An ObscuredInt keeps its value XORed with a key of its own; ObscuredPrefs keeps ints obscured
// in PlayerPrefs.
using System;
using Newtonsoft.Json;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [JsonConverter(typeof(ObscuredIntConverter))]
    public struct ObscuredInt : IEquatable<ObscuredInt>
    {
        static readonly System.Random Keys = new System.Random();
        private readonly int _key;
        private readonly int _hidden;

        private ObscuredInt(int value)
        {
            _key = Keys.Next(int.MinValue, int.MaxValue);
            _hidden = value ^ _key;
        }

        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
        public static implicit operator int(ObscuredInt value) { return value._hidden ^ value._key; }
        public bool Equals(ObscuredInt other) { return (int)this == (int)other; }
        public override bool Equals(object obj) { return obj is ObscuredInt other && Equals(other); }
        public override int GetHashCode() { return ((int)this).GetHashCode(); }
        public override string ToString() { return ((int)this).ToString(); }
    }

    /// <summary>Writes the value as a JSON number, so it reads back as any int does.</summary>
    public class ObscuredIntConverter : JsonConverter<ObscuredInt>
    {
        public override void WriteJson(JsonWriter writer, ObscuredInt value, JsonSerializer serializer) { writer.WriteValue((int)value); }

        public override ObscuredInt ReadJson(JsonReader reader, Type objectType, ObscuredInt existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            return Convert.ToInt32(reader.Value);
        }
    }

    public static class ObscuredPrefs
    {
        const int Mask = 0x2F6B4A13;

        public static void SetInt(string key, int value) { PlayerPrefs.SetInt(key, value ^ Mask); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return PlayerPrefs.HasKey(key) ? PlayerPrefs.GetInt(key) ^ Mask : defaultValue;
        }
    }
}
