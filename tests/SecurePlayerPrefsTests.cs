/*
 * Checks SecurePlayerPrefs reads and writes each value type, falls back to defaults for missing or
 * deleted keys, and writes no plain key or value to the saved file. The demo scene's log is also
 * checked for its values in order.
 */
using System.IO;
using SecPlayerPrefs;
using UnityEngine;
using Xunit;

public class SecurePlayerPrefsTests : GameTest
{
    [Fact]
    public void DemoLogsItsValuesAndReadsTheManagerBack()
    {
        Do("load SecurePlayerPrefsDemo", "run 0.1");
        // Carriage returns are stripped so the expected text matches whatever line endings the log
        // uses.
        Assert.Contains("0.1\nTrue\n100\namazing!\nTrue\n10\ntester\n", Log.Replace("\r", ""));
    }

    [Fact]
    public void EachTypeRoundTripsAndUnsetKeysReadAsEmpty()
    {
        // Keys that were never set read as 0, 0, false and the empty string.
        Assert.Equal(0, SecurePlayerPrefs.GetInt("Coins"));
        Assert.Equal(0f, SecurePlayerPrefs.GetFloat("Speed"));
        Assert.False(SecurePlayerPrefs.GetBool("Flag"));
        Assert.Equal("", SecurePlayerPrefs.GetString("Name"));
        Assert.False(SecurePlayerPrefs.HasKey("Coins"));

        // A negative value checks that the sign survives the round trip.
        SecurePlayerPrefs.SetInt("Coins", -9173);
        SecurePlayerPrefs.SetFloat("Speed", 2.75f);
        SecurePlayerPrefs.SetBool("Flag", true);
        SecurePlayerPrefs.SetString("Name", "Ali Reza");
        Assert.Equal(-9173, SecurePlayerPrefs.GetInt("Coins"));
        Assert.Equal(2.75f, SecurePlayerPrefs.GetFloat("Speed"));
        Assert.True(SecurePlayerPrefs.GetBool("Flag"));
        Assert.Equal("Ali Reza", SecurePlayerPrefs.GetString("Name"));
        Assert.True(SecurePlayerPrefs.HasKey("Coins"));

        SecurePlayerPrefs.DeleteKey("Coins");
        Assert.False(SecurePlayerPrefs.HasKey("Coins"));
        // Once the key is deleted, the read falls back to 0.
        Assert.Equal(0, SecurePlayerPrefs.GetInt("Coins"));
    }

    [Fact]
    public void SavedFileShowsNoKeyOrValueAndReadsBack()
    {
        // A temporary file keeps this test's save apart from the others and is deleted in the
        // finally block.
        string file = Path.GetTempFileName();
        try
        {
            PlayerPrefs.Open(file);
            SecurePlayerPrefs.SetInt("PlayerCoin", 48213);
            SecurePlayerPrefs.SetString("PlayerName", "Parisa");
            SecurePlayerPrefs.Save();
            string saved = File.ReadAllText(file);
            // None of the key names or values may appear as plain text in the saved file.
            foreach (string plain in new[] { "PlayerCoin", "48213", "PlayerName", "Parisa" }) Assert.DoesNotContain(plain, saved);

            // Opening the same file again before reading checks the values against what Save
            // wrote, not only what is held in memory.
            PlayerPrefs.Open(file);
            Assert.Equal(48213, SecurePlayerPrefs.GetInt("PlayerCoin"));
            Assert.Equal("Parisa", SecurePlayerPrefs.GetString("PlayerName"));
        }
        finally { File.Delete(file); }
    }
}
