using System.Security.Cryptography;
using System.Text;

namespace Application.Extentions.Shared;

public static class stringExtension
{
    // The one key that both the panel and the API encrypt with.
    private const string DESKey = "Flt@B2B!";

    public static string EncriptWithDESAlgoritm(this string text, bool hashKey)
    {
        using var des = CreateDES(hashKey);
        var bytes = Encoding.UTF8.GetBytes(text);
        return Convert.ToBase64String(des.CreateEncryptor().TransformFinalBlock(bytes, 0, bytes.Length));
    }

    public static string DecriptWithDESAlgoritm(this string text, bool hashKey)
    {
        using var des = CreateDES(hashKey);
        var bytes = Convert.FromBase64String(text);
        return Encoding.UTF8.GetString(des.CreateDecryptor().TransformFinalBlock(bytes, 0, bytes.Length));
    }

    /// <summary>
    /// The key is used as it is, or its MD5 hash's first eight bytes when hashKey is set.
    /// </summary>
    private static DES CreateDES(bool hashKey)
    {
        var key = Encoding.UTF8.GetBytes(DESKey);
        if (hashKey)
        {
            key = MD5.HashData(key)[..8];
        }

        var des = DES.Create();
        des.Key = key;
        des.IV = key;
        return des;
    }
}
