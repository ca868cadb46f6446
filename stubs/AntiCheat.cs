// Small working replacement for CodeStage Anti-Cheat Toolkit's obscured types: values are kept XOR-ed
// with a random key in memory, and ObscuredPrefs stores them obscured in PlayerPrefs.
using System;
using System.Text;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    internal static class Obscurer
    {
        internal static readonly System.Random keys = new System.Random();

        internal static string Xor(string value, int key)
        {
            StringBuilder result = new StringBuilder(value.Length);
            foreach (char c in value)
            {
                result.Append((char)(c ^ (key & 0x7FFF)));
            }
            return result.ToString();
        }
    }

    /// <summary>
    /// Unlike CodeStage's ObscuredInt, this one has no cheating detection: it only hides the value
    /// by XOR and never reports a changed value.
    /// </summary>
    public struct ObscuredInt
    {
        int key;
        int hidden;

        ObscuredInt(int value)
        {
            key = Obscurer.keys.Next(1, int.MaxValue);
            hidden = value ^ key;
        }

        public static implicit operator ObscuredInt(int value)
        {
            return new ObscuredInt(value);
        }

        public static implicit operator int(ObscuredInt value)
        {
            return value.hidden ^ value.key;
        }

        public static ObscuredInt operator ++(ObscuredInt value)
        {
            return new ObscuredInt((int)value + 1);
        }

        public static ObscuredInt operator --(ObscuredInt value)
        {
            return new ObscuredInt((int)value - 1);
        }

        public override string ToString()
        {
            return ((int)this).ToString();
        }
    }

    public struct ObscuredFloat
    {
        int key;
        int hidden;

        ObscuredFloat(float value)
        {
            key = Obscurer.keys.Next(1, int.MaxValue);
            hidden = BitConverter.SingleToInt32Bits(value) ^ key;
        }

        public static implicit operator ObscuredFloat(float value)
        {
            return new ObscuredFloat(value);
        }

        public static implicit operator float(ObscuredFloat value)
        {
            return BitConverter.Int32BitsToSingle(value.hidden ^ value.key);
        }

        public string ToString(string format)
        {
            return ((float)this).ToString(format);
        }

        public override string ToString()
        {
            return ((float)this).ToString();
        }
    }

    public sealed class ObscuredString
    {
        int key;
        string hidden;

        ObscuredString(string value)
        {
            key = Obscurer.keys.Next(1, int.MaxValue);
            hidden = Obscurer.Xor(value, key);
        }

        public static implicit operator ObscuredString(string value)
        {
            return value == null ? null : new ObscuredString(value);
        }

        public static implicit operator string(ObscuredString value)
        {
            return ReferenceEquals(value, null) ? null : Obscurer.Xor(value.hidden, value.key);
        }

        public static bool operator ==(ObscuredString a, ObscuredString b)
        {
            return (string)a == (string)b;
        }

        public static bool operator !=(ObscuredString a, ObscuredString b)
        {
            return (string)a != (string)b;
        }

        public override bool Equals(object other)
        {
            return other is ObscuredString && this == (ObscuredString)other;
        }

        public override int GetHashCode()
        {
            return ((string)this).GetHashCode();
        }

        public override string ToString()
        {
            return this;
        }
    }

    public static class ObscuredPrefs
    {
        const int cryptoKey = 0x5A3C;

        static byte[] Xor(byte[] bytes)
        {
            for (int i = 0; i < bytes.Length; i++)
            {
                bytes[i] ^= (byte)(cryptoKey >> (i % 2 * 8));
            }
            return bytes;
        }

        static string Get(string key)
        {
            string stored = PlayerPrefs.GetString(key, null);
            return stored == null ? null : Encoding.UTF8.GetString(Xor(Convert.FromBase64String(stored)));
        }

        static void Set(string key, string value)
        {
            PlayerPrefs.SetString(key, Convert.ToBase64String(Xor(Encoding.UTF8.GetBytes(value))));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string value = Get(key);
            return value == null ? defaultValue : int.Parse(value);
        }

        public static void SetInt(string key, int value)
        {
            Set(key, value.ToString());
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value = Get(key);
            return value == null ? defaultValue : value;
        }

        public static void SetString(string key, string value)
        {
            Set(key, value);
        }

        public static bool GetBool(string key, bool defaultValue = false)
        {
            return GetInt(key, defaultValue ? 1 : 0) == 1;
        }

        public static void SetBool(string key, bool value)
        {
            SetInt(key, value ? 1 : 0);
        }
    }
}
