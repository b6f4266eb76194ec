using System.IO;
using fr;
using UnityEngine;
using Xunit;

public class BundleTests
{
    static readonly (string, string, string, string)[] Bundles = { ("common/base", "", "base", "b"), ("common/shaders", "common/base", "shaders", "s") };

    [Fact]
    public void ManifestLoadsFromStreamingAssetsAndCallsBack()
    {
        AssetBundleManager manager = Player.Boot(Bundles);
        Assert.Equal(new[] { "common/base", "common/shaders" }, manager.manifest.GetAllAssetBundles());
        Assert.Equal(new[] { "common/base" }, manager.manifest.GetAllDependencies("common/shaders"));
    }

    [Fact]
    public void PreloadLoadsTheShadersAfterTheirDependencyWithProgress()
    {
        Player.Boot(Bundles);
        ResourcePreloador.instance.Load();
        ResourcePreloador.instance.Load();
        ResourcePreloador.instance.Tick(0.02f);
        Assert.Equal(0.5f, ResourcePreloador.instance.progress);
        Directory.Delete(Application.streamingAssetsPath, true);
        Assert.NotNull(AssetBundleManager.instance.LoadAssetBundle("common/base")); // loaded with the shaders
        ResourcePreloador.instance.Tick(0.02f);
        Assert.True(ResourcePreloador.instance.is_done);
        Assert.Equal(1f, ResourcePreloador.instance.progress);
    }
}
