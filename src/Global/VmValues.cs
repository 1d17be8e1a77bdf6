using System;
using System.Collections.Generic;
using System.Reflection;

// Base types of the virtual machine's value runtime (KeyTable.cs, Int16Item.cs, ArrayItem.cs, TextItem.cs,
// ValueRecord.cs). Nothing in the app uses that runtime.

/// <summary>A value of the virtual machine with a tag; the type code tells the value classes apart.</summary>
internal abstract class ValueBase
{
    private object tag;

    public virtual object Value { get; set; }

    public virtual int TypeCode => 0;

    public object GetTag() => tag;

    public void SetTag(object tag) => this.tag = tag;

    public virtual ValueBase Clone() => (ValueBase)MemberwiseClone();

    public virtual ValueBase CopyFrom(ValueBase source)
    {
        SetTag(source.GetTag());
        Value = source.Value;
        return this;
    }
}

internal sealed class BooleanItem : ValueBase { public override int TypeCode => 2; public bool GetValue() => (bool)Value; }

internal sealed class UInt64Value : ValueBase { public override int TypeCode => 8; public ulong Number() => (ulong)Value; }

internal sealed class ByteValue : ValueBase { public override int TypeCode => 9; public byte Number() => (byte)Value; }

internal sealed class PointerValue : ValueBase { public override int TypeCode => 10; public IntPtr GetPointer() => (IntPtr)Value; }

internal sealed class SingleValue : ValueBase { public override int TypeCode => 11; public new float Value() => (float)base.Value; }

internal sealed class UInt32Value : ValueBase { public override int TypeCode => 12; public uint GetValue() => (uint)Value; }

internal sealed class ObjectValue : ValueBase { public override int TypeCode => 13; public new object Value() => base.Value; }

internal sealed class Int32Value : ValueBase { public override int TypeCode => 14; public int GetValue() => (int)Value; }

internal sealed class LongValue : ValueBase { public override int TypeCode => 17; public long GetLong() => (long)Value; }

internal sealed class UShortValue : ValueBase { public override int TypeCode => 18; public new ushort Value() => (ushort)base.Value; }

internal sealed class SByteValue : ValueBase { public override int TypeCode => 20; public sbyte GetValue() => (sbyte)Value; }

internal sealed class BooleanValue : ValueBase { public override int TypeCode => 21; public bool GetValue() => (bool)Value; }

internal sealed class DoubleItem : ValueBase { public override int TypeCode => 23; public double GetValue() => (double)Value; }

/// <summary>A node of the virtual machine's code that carries flags (TextItem; held by ValueRecord).</summary>
internal abstract class FlaggedNode
{
    public abstract byte Flags { get; }
}

/// <summary>A key with its number, as stored in KeyTable.</summary>
internal sealed class KeyedInt
{
    public readonly int Key;
    public readonly int Number;

    public KeyedInt(int key, int number)
    {
        Key = key;
        Number = number;
    }
}

internal sealed partial class KeyTable
{
    private IEnumerable<KeyedInt> EnumerateKeys()
    {
        foreach (FieldInfo field in typeof(KeyTable).GetFields())
        {
            if (field.GetValue(this) is KeyedInt key)
            {
                yield return key;
            }
        }
    }

    private static int CompareKeys(KeyedInt first, KeyedInt second) => first.Key.CompareTo(second.Key);
}
