/*
 * Plain data holder with public name, path, byte-count and checksum fields.
 */
using System.IO;

public class FileAttributes
{
    public string Name;
    public string PathFromStreamedAssets;
    public int TotalBytes;
    public int CheckSum;
}
