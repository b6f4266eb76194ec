using UnityEngine;
using Xunit;

// The stand-in engine is static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SceneTests
{
    [Fact]
    public void SpriteSheetShowsTheFrameForTheTime()
    {
        GameObject sheet = new GameObject("sheet");
        Material material = sheet.AddComponent<Renderer>().material;
        sheet.AddComponent<UV_sheet>();
        Time.time = 1.2f;
        Host.Step(0.05f);
        Assert.Equal((0.25f, 0.25f), (material.mainTextureScale.x, material.mainTextureScale.y));
        Vector2 offset = material.GetTextureOffset("_MainTex");
        Assert.Equal((1.5f, -0.25f), (offset.x, offset.y));
    }

    [Fact]
    public void ChainSpansItsEndpointsAndHidesWhenOneIsGone()
    {
        GameObject chain = new GameObject("chain"), left = new GameObject("left"), right = new GameObject("right");
        GameObject beam = new GameObject("beam"), glow = new GameObject("glow");
        beam.transform.parent = chain.transform;
        glow.transform.parent = beam.transform;
        ParticleSystemRenderer[] particles = { beam.AddComponent<ParticleSystemRenderer>(), glow.AddComponent<ParticleSystemRenderer>() };
        GameObject src = new GameObject("src"), dest = new GameObject("dest");
        src.transform.position = new Vector3(1, 2, 0);
        dest.transform.position = new Vector3(4.5f, 2, 0);
        ChainController controller = new GameObject("controller").AddComponent<ChainController>();
        (controller.chain, controller.left, controller.right) = (chain, left, right);
        chain.SetActive(false);
        controller.SetChain(src, dest, 1f);
        Host.Step(0.02f);

        Assert.True(chain.activeSelf && left.activeSelf && right.activeSelf);
        Assert.Equal((1f, 2f), (chain.transform.localPosition.x, chain.transform.localPosition.y));
        Assert.Equal((1f, 2f), (left.transform.localPosition.x, left.transform.localPosition.y));
        Assert.Equal((4.5f, 2f), (right.transform.localPosition.x, right.transform.localPosition.y));
        Assert.All(particles, p => Assert.Equal(2.857143f * 3.5f, p.lengthScale, 4));
        Quaternion turn = chain.transform.rotation;
        Assert.Equal((0f, 0f), (turn.x, turn.z));
        Assert.Equal((0.7071f, 0.7071f), (System.MathF.Round(turn.y, 4), System.MathF.Round(turn.w, 4)));

        Object.Destroy(dest);
        Host.Step(0.02f);
        Assert.False(chain.activeSelf || left.activeSelf || right.activeSelf);
    }

}
