// The start, doing the Unity player's part: lays out its data, creates the scene's GameObjects with
// the project's components, steps frames and prints what they did.
using UnityEngine;
using static System.Console;

// dataPath is set first because streamingAssetsPath is built from it, and BundleBuilder writes the
// shaders bundle there.
Application.dataPath = Path.Combine(Path.GetTempPath(), "block-player");
BundleBuilder.Build(Application.streamingAssetsPath, ("common/shaders", "", "shaders", "Unlit"));
fr.UnityEventPublisher.onApplicationFocusEvent = focus => WriteLine("focus reached the game: " + focus);
// AddComponent runs Main's Awake at once; Start and Update come with the first Host.Step.
new GameObject("main").AddComponent<block.Main>();

GameObject sheet = new GameObject("sheet");
Material material = sheet.AddComponent<Renderer>().material;
sheet.AddComponent<UV_sheet>();

GameObject chain = new GameObject("chain");
ParticleSystemRenderer particles = chain.AddComponent<ParticleSystemRenderer>();
ChainController controller = new GameObject("chain_controller").AddComponent<ChainController>();
(controller.chain, controller.left, controller.right) = (chain, new GameObject("left"), new GameObject("right"));
controller.SetChain(new GameObject("src"), new GameObject("dest"), 1f);

for (int frame = 1; frame <= 5; frame++)
{
    controller.dest.transform.position = new Vector3(frame, 0, 1);
    // Each step resumes coroutines, then sends Start once and Update to every active behaviour.
    Host.Step(0.1f);
    WriteLine($"frame {frame}: sheet offset {material.GetTextureOffset("_MainTex")}; chain at {chain.transform.localPosition} turned {chain.transform.rotation}, " +
        $"stretch {particles.lengthScale:F2}; screen kept awake: {Screen.sleepTimeout == SleepTimeout.NeverSleep}");
    // The pause gives the background file tasks time to finish between frames.
    Thread.Sleep(20);
}
// This reaches the handler set above through Main.
Host.Focus(false);
// The stub destroys at once, so the next step already sees dest gone.
GameObject.Destroy(controller.dest);
Host.Step(0.1f);
WriteLine($"dest destroyed: chain and ends shown {chain.activeSelf} {controller.left.activeSelf} {controller.right.activeSelf}");
