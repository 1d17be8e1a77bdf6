using System;

/// <summary>
/// 数组值
/// </summary>
internal sealed class ArrayItem2 : ValueBase
{
    private Array items;
}
