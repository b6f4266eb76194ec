using System.Collections.Generic;
using System.IO;
using System.Linq;
using block;
using fr;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class UpdateTests
{
    // Shows through a StartUI, and keeps what its texts say after each call.
    class Shown : IProgressViewer
    {
        public StartUI ui;
        public List<string> seen = new List<string>();
        Transform panel_;
        public Shown(GameObject screen) { ui = new StartUI(screen); panel_ = screen.transform.Find("Update"); }
        public void SetProgressPhase(string phase) { ui.SetProgressPhase(phase); seen.Add(panel_.Find("NoticeTxt").GetComponent<Text>().text); }
        public void SetProgress(float percent) { ui.SetProgress(percent); seen.Add(panel_.Find("PercentTxt").GetComponent<Text>().text); }
    }

    // A start: a fresh Updator, run until it completes; the phases shown.
    static string[] Run(Shown shown)
    {
        shown.seen.Clear();
        Updator updator = new Updator(new GameObject("updator").AddComponent<AssetBundleUpdator>(), shown);
        int completed = 0;
        updator.StartUpdate(() => completed++);
        Player.Frames(() => { updator.Tick(0.02f); return completed > 0; });
        Assert.Equal(1, completed);
        return shown.seen.Where(text => !text.EndsWith("%")).ToArray();
    }

    [Fact]
    public void UpdatorExtractsOnceThenBringsInChangedBundles()
    {
        Player.Install(("common/base", "", "base", "b"), ("common/shaders", "common/base", "shaders", "s"));
        GameObject screen = Player.StartScreen();
        Shown shown = new Shown(screen);
        Assert.Equal(new[] { "extract", "update_check" }, Run(shown));
        string[] extract = shown.seen.Skip(1).TakeWhile(text => text != "update_check").ToArray();
        Assert.Equal("100%", extract.Last());
        Assert.Equal(extract.OrderBy(text => int.Parse(text.TrimEnd('%'))), extract);
        string shaders = Path.Combine(Application.persistentDataPath, "common/shaders");
        Assert.True(File.Exists(shaders));

        BundleBuilder.Build(Application.streamingAssetsPath, ("common/base", "", "base", "b"), ("common/shaders", "common/base", "shaders", "new"));
        Assert.Equal(new[] { "update_check", "update" }, Run(shown));
        Assert.Equal("new", AssetBundle.LoadFromFile(shaders).LoadAsset<TextAsset>("shaders").text);
        Assert.Equal(new[] { "update_check" }, Run(shown));

        shown.ui.HideUpdatePanel();
        Assert.False(screen.transform.Find("Update").gameObject.activeSelf);
        shown.ui.Destroy();
        Assert.True(screen == null);
    }
}
