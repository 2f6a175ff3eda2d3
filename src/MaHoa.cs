/// <summary>
/// Reads the packed data's index (data.json). Its scheme is not part of this source, so the packed
/// atlas and map data cannot be imported.
/// </summary>
public class MaHoa
{
    public static string Decrypt(string data)
    {
        throw new System.NotSupportedException("MaHoa.Decrypt: the packed data's encoding scheme is not part of this source.");
    }
}
