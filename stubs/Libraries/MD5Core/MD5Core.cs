// Replacement for MD5Core, the outside MD5 class that the player uses because Silverlight has none:
// the MD5 hash of a text as 32 lowercase hex digits (object identifiers, hashed passwords and the
// book lock's key). The hashing itself hands on to .NET's MD5.
using System.Security.Cryptography;
using System.Text;

public static class MD5Core
{
    /// <summary>The text is hashed as UTF-8.</summary>
    public static string GetHashString(string input)
    {
        return GetHashString(input, Encoding.UTF8);
    }

    public static string GetHashString(string input, Encoding encoding)
    {
        StringBuilder hex = new StringBuilder(32);
        foreach (byte b in MD5.HashData(encoding.GetBytes(input)))
            hex.Append(b.ToString("x2"));
        return hex.ToString();
    }
}
