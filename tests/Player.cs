using System;
using System.IO;
using System.Threading;
using fr;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The player's part in the tests: a fresh install with these bundles in StreamingAssets, and frames.
static class Player
{
    public static void Install(params (string, string, string, string)[] bundles)
    {
        string root = Directory.CreateTempSubdirectory().FullName;
        Application.dataPath = root + "/Data";
        Application.persistentDataPath = root + "/Persistent";
        BundleBuilder.Build(Application.streamingAssetsPath, bundles);
    }

    public static AssetBundleManager Boot(params (string, string, string, string)[] bundles)
    {
        Install(bundles);
        AssetBundleManager manager = new GameObject("bundles").AddComponent<AssetBundleManager>();
        bool loaded = false;
        manager.LoadManifestAync(() => loaded = true);
        Assert.False(loaded);
        Frames(() => loaded);
        return manager;
    }

    // Laid out as StartUI expects: "Update" holding "NoticeTxt" and "PercentTxt", each with a Text.
    public static GameObject StartScreen()
    {
        GameObject screen = new GameObject("StartUI"), panel = new GameObject("Update");
        panel.transform.parent = screen.transform;
        foreach (string name in new[] { "NoticeTxt", "PercentTxt" })
        {
            GameObject text = new GameObject(name);
            text.transform.parent = panel.transform;
            text.AddComponent<Text>();
        }
        return screen;
    }

    public static void Frames(Func<bool> until)
    {
        for (int i = 0; i < 1000 && !until(); i++)
        {
            Host.Step(0.02f);
            Thread.Sleep(1);
        }
        Assert.True(until());
    }
}
