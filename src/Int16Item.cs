/*
 * Holds one short value for the ValueBase family and narrows anything written into it to 16 bits.
 * The Value setter takes a boxed object, CopyFrom takes another ValueBase whose TypeCode picks the
 * cast, and Clone copies the number and the tag into a new instance.
 */
using System;

/// <summary>
/// 16位整数值
/// </summary>
internal sealed class Int16Item : ValueBase
{
    private short number;

    public short GetValue()
    {
        return number;
    }

    public void SetValue(short newValue)
    {
        number = newValue;
    }

    /// <summary>
    /// The getter boxes the stored short. The setter unboxes each numeric type exactly as it was
    /// boxed before casting, because unboxing to any other type throws InvalidCastException.
    /// </summary>
    public override object Value
    {
        get
        {
            return GetValue();
        }
        set
        {
            // Explicit casts from wider integers keep only the low 16 bits when unchecked, so
            // 70000 (0x11170) becomes 4464 (0x1170); float and double casts drop the fraction, so
            // 3.9 becomes 3.
            if (value is int)
            {
                SetValue((short)(int)value);
                return;
            }
            if (value is long)
            {
                SetValue((short)(long)value);
                return;
            }
            if (value is ushort)
            {
                SetValue((short)(ushort)value);
                return;
            }
            if (value is uint)
            {
                SetValue((short)(uint)value);
                return;
            }
            if (value is ulong)
            {
                SetValue((short)(ulong)value);
                return;
            }
            if (value is float)
            {
                SetValue((short)(float)value);
                return;
            }
            if (value is double)
            {
                SetValue((short)(double)value);
                return;
            }
            // Everything else goes through Convert.ToInt16, including a boxed short, a string or a
            // decimal; it throws OverflowException instead of truncating when the value is outside
            // -32768..32767.
            SetValue(Convert.ToInt16(value));
        }
    }

    public override ValueBase Clone()
    {
        Int16Item item = new Int16Item();
        item.SetValue(number);
        item.SetTag(GetTag());
        return item;
    }

    public override int TypeCode
    {
        get { return 24; }
    }

    public override ValueBase CopyFrom(ValueBase source)
    {
        // The tag is copied before the switch, so it is already replaced when an unknown TypeCode
        // throws below.
        SetTag(source.GetTag());
        // Each case casts source to the class that matches its TypeCode, so a source whose code
        // does not match its class throws InvalidCastException; boolean sources become 0 or 1.
        switch (source.TypeCode)
        {
            case 21:
                SetValue(Convert.ToByte(((BooleanValue)source).GetValue()));
                break;
            case 9:
                SetValue(((ByteValue)source).Number());
                break;
            case 20:
                SetValue(((SByteValue)source).GetValue());
                break;
            case 24:
                SetValue(((Int16Item)source).GetValue());
                break;
            case 14:
                SetValue((short)((Int32Value)source).GetValue());
                break;
            case 17:
                SetValue((short)((LongValue)source).GetLong());
                break;
            case 2:
                SetValue(Convert.ToInt16(((BooleanItem)source).GetValue()));
                break;
            case 18:
                SetValue((short)((UShortValue)source).Value());
                break;
            case 12:
                SetValue((short)((UInt32Value)source).GetValue());
                break;
            case 8:
                SetValue((short)((UInt64Value)source).Number());
                break;
            case 11:
                SetValue((short)((SingleValue)source).Value());
                break;
            case 23:
                SetValue((short)((DoubleItem)source).GetValue());
                break;
            case 10:
                SetValue((short)(int)((PointerValue)source).GetPointer());
                break;
            case 13:
                SetValue(Convert.ToInt16(((ObjectValue)source).Value()));
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }
        return this;
    }
}
