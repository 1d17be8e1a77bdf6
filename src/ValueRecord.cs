/// <summary>
/// Holds a flag, an index and a FlaggedNode with no validation; fields start as 0, 0 and null.
/// </summary>
internal sealed class ValueRecord
{
    private byte flag;
    private int index;
    private FlaggedNode node;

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
