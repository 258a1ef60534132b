// Stand-in for Anti-Cheat Toolkit's obscured types (CodeStage.AntiCheat.ObscuredTypes): the value is kept
// XOR-ed with a random key in memory, converts both ways implicitly, and is [Serializable] for BinaryFormatter saves.
using System;
using System.Text;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    static class ObscuredKey
    {
        static readonly Random random = new Random();
        public static long Next() { lock (random) return ((long)random.Next() << 31) | (uint)random.Next(); }
    }

    [Serializable]
    public struct ObscuredInt
    {
        readonly int key, hidden;

        public ObscuredInt(int value)
        {
            key = (int)ObscuredKey.Next();
            hidden = value ^ key;
        }

        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
        public static implicit operator int(ObscuredInt value) { return value.hidden ^ value.key; }
        public override string ToString() { return ((int)this).ToString(); }
    }

    [Serializable]
    public struct ObscuredDouble
    {
        readonly long key, hidden;

        public ObscuredDouble(double value)
        {
            key = ObscuredKey.Next();
            hidden = BitConverter.DoubleToInt64Bits(value) ^ key;
        }

        public static implicit operator ObscuredDouble(double value) { return new ObscuredDouble(value); }
        public static implicit operator double(ObscuredDouble value) { return BitConverter.Int64BitsToDouble(value.hidden ^ value.key); }
        public override string ToString() { return ((double)this).ToString(); }
    }

    [Serializable]
    public struct ObscuredString
    {
        readonly byte key;
        readonly byte[] hidden;

        public ObscuredString(string value)
        {
            byte k = (byte)ObscuredKey.Next();
            key = k;
            hidden = value == null ? null : Array.ConvertAll(Encoding.UTF8.GetBytes(value), b => (byte)(b ^ k));
        }

        public static implicit operator ObscuredString(string value) { return new ObscuredString(value); }

        public static implicit operator string(ObscuredString value)
        {
            byte k = value.key;
            return value.hidden == null ? null : Encoding.UTF8.GetString(Array.ConvertAll(value.hidden, b => (byte)(b ^ k)));
        }

        public static bool operator ==(ObscuredString a, ObscuredString b) { return (string)a == (string)b; }
        public static bool operator !=(ObscuredString a, ObscuredString b) { return (string)a != (string)b; }
        public override bool Equals(object obj) { return obj is ObscuredString other && this == other; }
        public override int GetHashCode() { return ((string)this ?? "").GetHashCode(); }
        public override string ToString() { return this; }
    }
}
