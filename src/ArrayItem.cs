using System;

/// <summary>
/// 数组值
/// </summary>
internal sealed class ArrayItem : ValueBase
{
    private Array items;
}
