using System;
using System.IO;
using System.Linq;
using System.Text;
using Xunit;

public class LoggerTests
{
    // Logs one unencrypted line through the shared logger into a fresh folder and returns what was written there.
    private static string LogPlain(string include, string exclude, string category)
    {
        string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
        Directory.CreateDirectory(dir);
        LogOptions s = Logger.Instance().GetSettings();
        s.SetLogDirectory(dir); s.SetUnencrypted(true); s.SetIncludeFilter(include); s.SetExcludeFilter(exclude); s.SetIsEnabled(true);
        try { Logger.Instance().Log("hello", category, LogLevel.INFO, false); }
        finally { s.SetIsEnabled(false); }
        return string.Concat(Directory.GetFiles(dir, "*", SearchOption.AllDirectories).Select(File.ReadAllText));
    }

    [Fact]
    public void EmptyIncludeFilterLetsEveryCategoryThrough()
    {
        Assert.Contains("hello", LogPlain("", null, "print"));
    }

    [Fact]
    public void EmptyExcludeFilterKeepsTheDefaultCategory()
    {
        Assert.Contains("hello", LogPlain(null, "", ""));
    }

    [Fact]
    public void Aes128EncryptsTheSameDataDifferentlyAndDecryptsIt()
    {
        byte[] data = Encoding.ASCII.GetBytes("same text"), key = new byte[16];
        byte[] first = CipherUtil.EncryptAes128(data, key), second = CipherUtil.EncryptAes128(data, key);
        Assert.NotEqual(first, second);
        Assert.Equal(data, CipherUtil.DecryptAes(second, key, 128));
    }

    [Fact]
    public void Aes256EncryptsTheSameDataDifferentlyAndDecryptsIt()
    {
        byte[] data = Encoding.ASCII.GetBytes("same text"), key = new byte[32];
        byte[] first = CipherUtil.EncryptAes256(data, key), second = CipherUtil.EncryptAes256(data, key);
        Assert.NotEqual(first, second);
        Assert.Equal(data, CipherUtil.DecryptAes256(second, key));
    }
}
