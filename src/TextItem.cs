/// <summary>
/// A FlaggedNode whose Flags always read 3; it stores one string property without checks.
/// </summary>
internal sealed class TextItem : FlaggedNode
{
    public override byte Flags
    {
        get { return 3; }
    }

    private string _byteMethodOrArrayGetFunctionName;
    public string ByteMethodOrArrayGetFunctionName { get => _byteMethodOrArrayGetFunctionName; set => _byteMethodOrArrayGetFunctionName = value; }
}
