/*
 * Checks a first launch: with PlayerPrefs emptied, scene 0 opens as the loading scene, and 3.5
 * seconds later the menu is active, the three settings are stored as "yes" and save slots 0 to 2
 * as "no".
 */
using System.IO;
using UnityEngine;
using Xunit;

// The Unity stand-in is one engine per process: tests take turns.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class LoadingTests
{
    [Fact]
    public void FirstRunGoesFromLoadingToMenuAndWritesDefaults()
    {
        UnityHost.Reset(Path.GetTempFileName());
        PlayerPrefs.DeleteAll();
        UnityHost.LoadScene(0);
        Assert.Equal("loading", UnityHost.ActiveScene);

        UnityHost.Run(3.5f);

        Assert.Equal("menu", UnityHost.ActiveScene);
        foreach (var key in new[] { "SoundOn", "MusicOn", "AutoSaveOn" }) Assert.Equal("yes", PlayerPrefs.GetString(key));
        for (int i = 0; i < 3; i++) Assert.Equal("no", PlayerPrefs.GetString("SaveIndex-" + i));
    }
}
