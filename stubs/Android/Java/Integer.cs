// Stand-in for the Android host's Java.Lang.Integer: the boxed int the host's implicit conversion from int gives,
// convertible like any number (System.Convert.ToInt32(view.Tag)).
using System;

namespace Java.Lang
{
    public partial class Integer : Object, IConvertible
    {
        /// <summary>
        /// Keeps the number in this managed base object, with no Java object behind it, because
        /// there is no Java runtime here.
        /// </summary>
        public Integer(int value) : base(value)
        {
        }

        private IConvertible Value
        {
            get { return (IConvertible)mValue; }
        }

        public TypeCode GetTypeCode() { return TypeCode.Int32; }
        public bool ToBoolean(IFormatProvider provider) { return Value.ToBoolean(provider); }
        public byte ToByte(IFormatProvider provider) { return Value.ToByte(provider); }
        public char ToChar(IFormatProvider provider) { return Value.ToChar(provider); }
        public DateTime ToDateTime(IFormatProvider provider) { return Value.ToDateTime(provider); }
        public decimal ToDecimal(IFormatProvider provider) { return Value.ToDecimal(provider); }
        public double ToDouble(IFormatProvider provider) { return Value.ToDouble(provider); }
        public short ToInt16(IFormatProvider provider) { return Value.ToInt16(provider); }
        public int ToInt32(IFormatProvider provider) { return Value.ToInt32(provider); }
        public long ToInt64(IFormatProvider provider) { return Value.ToInt64(provider); }
        public sbyte ToSByte(IFormatProvider provider) { return Value.ToSByte(provider); }
        public float ToSingle(IFormatProvider provider) { return Value.ToSingle(provider); }
        public string ToString(IFormatProvider provider) { return Value.ToString(provider); }
        public object ToType(Type conversionType, IFormatProvider provider) { return Value.ToType(conversionType, provider); }
        public ushort ToUInt16(IFormatProvider provider) { return Value.ToUInt16(provider); }
        public uint ToUInt32(IFormatProvider provider) { return Value.ToUInt32(provider); }
        public ulong ToUInt64(IFormatProvider provider) { return Value.ToUInt64(provider); }
    }
}
