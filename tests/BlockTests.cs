/*
 * Runs the bundle, update, boot and Lua code against the stubbed engine. Install lays out a fresh
 * player in a temporary folder with bundles from BundleBuilder. Boot adds an AssetBundleManager
 * and waits for its manifest. Frames steps Host until a condition holds. Statics such as
 * Application's paths, AssetBundleManager.instance, RES_CONFIG.IS_LUA_USE_FILE and Host's
 * behaviours carry over between tests, so each test sets up what it reads and destroys the Main it
 * starts.
 */
using block;
using fr;
using UnityEngine.UI;

public class BlockTests
{
    /// <summary>
    /// Each tuple is (bundle name, dependencies, asset name, text); Shaders depends on Base.
    /// </summary>
    static readonly (string, string, string, string) Base = ("common/base", "", "base", "b"), Shaders = ("common/shaders", "common/base", "shaders", "s");

    // A fresh install.
    static void Install(params (string, string, string, string)[] bundles)
    {
        // A new temporary root each time means no test finds copies or version files that another
        // left behind.
        string root = Directory.CreateTempSubdirectory().FullName;
        (Application.dataPath, Application.persistentDataPath) = (root + "/Data", root + "/Persistent");
        BundleBuilder.Build(Application.streamingAssetsPath, bundles);
    }

    static AssetBundleManager Boot(params (string, string, string, string)[] bundles)
    {
        Install(bundles);
        var manager = new GameObject("bundles").AddComponent<AssetBundleManager>();
        bool loaded = false;
        manager.LoadManifestAync(() => loaded = true);
        // The coroutine's first part stops at the asynchronous load, so the callback cannot have
        // run yet.
        Assert.False(loaded);
        Frames(() => loaded);
        return manager;
    }

    static void Frames(Func<bool> until)
    {
        // Up to 1000 frames, sleeping 1 ms each so thread-pool file tasks can complete; the assert
        // fails the test if the condition never held.
        for (int i = 0; i < 1000 && !until(); i++, Thread.Sleep(1))
            Host.Step(0.02f);
        Assert.True(until());
    }

    // Laid out as StartUI expects: "Update" holding "NoticeTxt" and "PercentTxt", each with a Text.
    static GameObject StartScreen()
    {
        GameObject screen = new GameObject("StartUI"), panel = new GameObject("Update");
        panel.transform.parent = screen.transform;
        foreach (string name in new[] { "NoticeTxt", "PercentTxt" })
            (new GameObject(name) { transform = { parent = panel.transform } }).AddComponent<Text>();
        return screen;
    }

    [Fact]
    public void ManifestLoadsFromStreamingAssetsAndCallsBack()
    {
        // The order is that of the manifest's lines, as Build wrote them.
        Assert.Equal(new[] { "common/base", "common/shaders" }, Boot(Base, Shaders).manifest.GetAllAssetBundles());
    }

    [Fact]
    public void PreloadLoadsTheShadersAfterTheirDependencyWithProgress()
    {
        Boot(Base, Shaders);
        ResourcePreloador preloador = ResourcePreloador.instance;
        preloador.Load();
        preloador.Load();
        preloador.Tick(0.02f);
        Assert.Equal(0.5f, preloador.progress);
        // Deleting the shipped files shows that the next call is served from bundles_; a fresh
        // Install left no copies in persistentDataPath.
        Directory.Delete(Application.streamingAssetsPath, true);
        Assert.NotNull(AssetBundleManager.instance.LoadAssetBundle("common/base")); // loaded with the shaders
        preloador.Tick(0.02f);
        Assert.True(preloador.is_done && preloador.progress == 1);
    }

    // A start: a fresh Updator run until it completes, once; what the StartUI showed each frame.
    static List<string> Run(StartUI ui, Transform panel)
    {
        var updator = new Updator(new GameObject("updator").AddComponent<AssetBundleUpdator>(), ui);
        int completed = 0;
        var shown = new List<string>();
        updator.StartUpdate(() => completed++);
        Frames(() =>
        {
            updator.Tick(0.02f);
            // Records the panel's texts each frame, such as "extract 50%".
            shown.Add(string.Join(" ", panel.gameObject.GetComponentsInChildren<Text>().Select(text => text.text)));
            return completed > 0;
        });
        Assert.Equal(1, completed);
        return shown;
    }

    /// <summary>
    /// Takes the first word of each shown text, for example "update_check 100%" gives
    /// "update_check".
    /// </summary>
    static string[] Phases(List<string> shown) => shown.Select(text => text.Split(' ')[0]).Distinct().ToArray();

    [Fact]
    public void UpdatorExtractsOnceThenBringsInChangedBundles()
    {
        Install(Base, Shaders);
        GameObject screen = StartScreen();
        Transform panel = screen.transform.Find("Update");
        var ui = new StartUI(screen);
        List<string> shown = Run(ui, panel);
        Assert.Equal(new[] { "extract", "update_check" }, Phases(shown));
        // For "extract 50%", [8..^1] drops "extract " and the "%", leaving 50; the next line
        // requires these values never to fall.
        int[] extract = shown.Where(text => text.StartsWith("extract")).Select(text => int.Parse(text[8..^1])).ToArray();
        Assert.Equal(extract.Order(), extract);
        Assert.Equal("update_check 100%", shown.Last());
        string shaders = Application.persistentDataPath + "/common/shaders";
        Assert.True(File.Exists(shaders));

        // Rebuilding shaders with new text changes its hash (its content in hex), so the next run
        // must find it changed and bring in the new file.
        BundleBuilder.Build(Application.streamingAssetsPath, Base, ("common/shaders", "common/base", "shaders", "new"));
        Assert.Equal(new[] { "update_check", "update" }, Phases(Run(ui, panel)));
        Assert.Equal("new", AssetBundle.LoadFromFile(shaders).LoadAsset<TextAsset>("shaders").text);
        // Nothing has changed since the last run, so only the check phase appears.
        Assert.Equal(new[] { "update_check" }, Phases(Run(ui, panel)));

        ui.HideUpdatePanel();
        Assert.False(panel.gameObject.activeSelf);
        ui.Destroy();
        // The stub's == makes a destroyed object equal to null.
        Assert.True(screen == null);
    }

    [Fact]
    public void BootLoadsTheManifestThenRunsAndStopsAtTheChecks()
    {
        Install(Shaders);
        // Starting from 0 means the wait below ends only once the boot sets NeverSleep.
        Screen.sleepTimeout = 0;
        IronSource.Agent = new IronSource();
        var main = new GameObject("main").AddComponent<Main>();
        // AddComponent runs Main's Awake at once, and by then Main has added the manager that
        // became the instance.
        Assert.Same(main.GetComponent<AssetBundleManager>(), AssetBundleManager.instance);
        Host.Step(0.02f);
        Assert.Equal(0, Screen.sleepTimeout); // load_manifest waits for the manifest
        Frames(() => Screen.sleepTimeout == SleepTimeout.NeverSleep);
        Assert.Null(IronSource.Agent.userId); // the ad SDK is not started
        // Host's list of behaviours is static; destroying main stops it from running in later
        // tests.
        GameObject.Destroy(main.gameObject);
    }

    [Fact]
    public void FocusReachesTheGameThroughMain()
    {
        var main = new GameObject("main").AddComponent<Main>();
        var got = new List<bool>();
        UnityEventPublisher.onApplicationFocusEvent = got.Add;
        // Host sends OnApplicationFocus to every active behaviour, and Main has to pass it on to
        // UnityEventPublisher.
        Host.Focus(false);
        Assert.Equal(new[] { false }, got);
        GameObject.Destroy(main.gameObject);
    }

    [Fact]
    public void UpdateStateRunsTheUpdateThenGoesBackToLoadManifest()
    {
        Install(Shaders);
        Screen.sleepTimeout = 0;
        var main = new GameObject("main");
        main.AddComponent<AssetBundleManager>();
        var fsm = new StateMachine();
        fsm.AddState(new MainLoadManifestState("load_manifest"));
        fsm.AddState(new MainRunState("run", null));
        fsm.AddState(new MainUpdateState("update", main, new StartUI(StartScreen())));
        fsm.Goto("update");
        // Entering the update state adds the updater to main, and leaving it must remove the
        // updater again.
        Assert.NotNull(main.GetComponent<AssetBundleUpdator>());
        Frames(() => { fsm.Tick(0.02f); return Screen.sleepTimeout == SleepTimeout.NeverSleep; }); // load_manifest, then run
        Assert.Null(main.GetComponent<AssetBundleUpdator>());
    }

    [Fact]
    public void LuaRunsMainAndTicksItFromTheBundleOrFromFiles()
    {
        string count = Path.GetTempFileName();
        // The script writes its tick count to a file, so the test can read from C# how often Tick
        // ran.
        string script = $"n = 0 function Tick() n = n + 1 io.open('{count}', 'w'):write(n):close() end";
        LuaManager lua = Singleton<LuaManager>.instance;
        lua.Tick(); // before Init: nothing
        // The bundle name and asset path have to match what Init asks for: LUA_AB_NAME, and
        // LUA_TMP_FOLDER + "main" + LUA_EXT.
        Boot(("luaab", "", "Assets/LuaScriptTmp/main.bytes", script));
        lua.Init();
        lua.Tick();
        lua.Tick();
        Assert.Equal("2", File.ReadAllText(count));

        Directory.CreateDirectory(RES_CONFIG.LUA_PATH);
        File.WriteAllText(RES_CONFIG.LUA_PATH + "counter.lua", script);
        File.WriteAllText(RES_CONFIG.LUA_PATH + "main.lua", "require 'counter'");
        RES_CONFIG.IS_LUA_USE_FILE = true;
        lua.Init();
        // RES_CONFIG is static, so the flag is put back for the other tests.
        RES_CONFIG.IS_LUA_USE_FILE = false;
        lua.Tick();
        // The second Init created a new Lua state, so n started again at 0 and one tick writes 1.
        Assert.Equal("1", File.ReadAllText(count));
    }
}
