// Stand-in for CodeStage Anti-Cheat Toolkit's ObscuredInt: a plain int value here, with the conversions the game uses (the LitJson stand-in reads data into it through the conversion from int).
namespace CodeStage.AntiCheat.ObscuredTypes
{
    public struct ObscuredInt
    {
        readonly int value;

        ObscuredInt(int value) { this.value = value; }

        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }

        public static implicit operator int(ObscuredInt obscured) { return obscured.value; }

        public override string ToString() { return value.ToString(); }
    }
}
