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
        Assert.Contains("0.1\nTrue\n100\namazing!\nTrue\n10\ntester\n", Log.Replace("\r", ""));
    }
}
