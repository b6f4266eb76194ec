// The stand-in engine is static state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Drives two components through single Host.Step ticks and checks what they wrote back into scene
/// objects. The sprite-sheet test fixes the clock before stepping, then reads the material's
/// texture scale and offset. The chain test places two endpoints, then destroys one to check
/// hiding.
/// </summary>
public class SceneTests
{
    [Fact]
    public void SpriteSheetShowsTheFrameForTheTime()
    {
        GameObject sheet = new GameObject("sheet");
        Material material = sheet.AddComponent<Renderer>().material;
        sheet.AddComponent<UV_sheet>();
        // Set before the step so the expected string below holds for this fixed time.
        Time.time = 1.2f;
        Host.Step(0.05f);
        Assert.Equal("(0.25, 0.25) (1.50, -0.25)", $"{material.mainTextureScale} {material.GetTextureOffset("_MainTex")}");
    }

    [Fact]
    public void ChainSpansItsEndpointsAndHidesWhenOneIsGone()
    {
        GameObject chain = new GameObject("chain"), beam = new GameObject("beam");
        beam.transform.parent = chain.transform;
        var particles = beam.AddComponent<ParticleSystemRenderer>();
        var controller = new GameObject("controller").AddComponent<ChainController>();
        GameObject left = controller.left = new GameObject("left"), right = controller.right = new GameObject("right");
        controller.chain = chain;
        // Starts inactive so the first assertion shows the controller turned the chain on.
        chain.SetActive(false);
        controller.SetChain(new GameObject("src"), new GameObject("dest"), 1f);
        controller.src.transform.position = new Vector3(1, 2, 0);
        // Endpoints lie 3.5 apart along x; the 0.71 pair in the expected rotation is a quarter
        // turn about y.
        controller.dest.transform.position = new Vector3(4.5f, 2, 0);
        Host.Step(0.02f);
        Assert.True(chain.activeSelf && left.activeSelf && right.activeSelf);
        Assert.Equal("(1.00, 2.00, 0.00) (1.00, 2.00, 0.00) (4.50, 2.00, 0.00) (0.00, 0.71, 0.00, 0.71)",
            $"{chain.transform.localPosition} {left.transform.localPosition} {right.transform.localPosition} {chain.transform.rotation}");
        // The length scale is the 3.5 endpoint distance times a fixed factor.
        Assert.Equal(2.857143f * 3.5f, particles.lengthScale);
        // With one endpoint gone, the next step must hide chain, left and right.
        GameObject.Destroy(controller.dest);
        Host.Step(0.02f);
        Assert.False(chain.activeSelf || left.activeSelf || right.activeSelf);
    }
}
