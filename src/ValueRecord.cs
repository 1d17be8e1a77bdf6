#pragma warning disable CS1591
#pragma warning disable CS1572
#pragma warning disable CS3008
#pragma warning disable CS3016
#pragma warning disable CS0162
#pragma warning disable CS0168
#pragma warning disable CS0219
#pragma warning disable CS0649

internal sealed class ValueRecord
{
#pragma warning disable CS1591

    private byte flag;
    private int index;
    private FlaggedNode node;
#pragma warning restore CS1591

    public ValueRecord()
    {
    }

    public byte GetFlag()
    {
        return flag;
    }

    public void SetFlag(byte value)
    {
        flag = value;
    }

    public int GetIndex()
    {
        return index;
    }

    public void SetIndex(int value)
    {
        index = value;
    }

    public FlaggedNode GetNode()
    {
        return node;
    }

    public void SetNode(FlaggedNode value)
    {
        node = value;
    }
}
