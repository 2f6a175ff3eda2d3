/// <summary>
/// One file unpacked from the packed data: where it sits ("path/filename"), its bytes, and how many
/// of them have been copied in so far.
/// </summary>
public struct DATAIMPORT
{
    public string filename;
    public string path;
    public int CurrentByte;
    public int MaxByte;
    public byte[] ListBytes;
}
