// Stand-in for the anti-cheat toolkit: obscured numbers keep their value encoded beside a plain
// decoy copy; a read that finds the decoy changed (a memory editor's work) reports the cheat to the
// started detector.
using System;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt
    {
        const int Key = 0x5A3C96E1;
        int hiddenValue;
        int fakeValue;
        bool inited;

        ObscuredInt(int value)
        {
            hiddenValue = value ^ Key;
            fakeValue = value;
            inited = true;
        }

        int Value
        {
            get
            {
                if (!inited) return 0;
                int v = hiddenValue ^ Key;
                if (v != fakeValue) CodeStage.AntiCheat.Detectors.ObscuredCheatingDetector.Detected();
                return v;
            }
        }

        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
        public static implicit operator int(ObscuredInt value) { return value.Value; }
        public static ObscuredInt operator ++(ObscuredInt value) { return new ObscuredInt(value.Value + 1); }
        public static ObscuredInt operator --(ObscuredInt value) { return new ObscuredInt(value.Value - 1); }
        public override string ToString() { return Value.ToString(); }
    }

    public struct ObscuredFloat
    {
        const int Key = 0x2E71B40D;
        int hiddenValue;
        float fakeValue;
        bool inited;

        ObscuredFloat(float value)
        {
            hiddenValue = BitConverter.SingleToInt32Bits(value) ^ Key;
            fakeValue = value;
            inited = true;
        }

        float Value
        {
            get
            {
                if (!inited) return 0f;
                float v = BitConverter.Int32BitsToSingle(hiddenValue ^ Key);
                if (!v.Equals(fakeValue)) CodeStage.AntiCheat.Detectors.ObscuredCheatingDetector.Detected();
                return v;
            }
        }

        public static implicit operator ObscuredFloat(float value) { return new ObscuredFloat(value); }
        public static implicit operator float(ObscuredFloat value) { return value.Value; }
        public override string ToString() { return Value.ToString(); }
    }
}
