// The start. Unity would load the scene and run its frames; this does that host's part and no
// more: it creates the scene's GameObjects with the project's components, steps frames through the
// stand-in engine and prints what the components did.
using UnityEngine;
using static System.Console;

GameObject sheet = new GameObject("sheet");
Material material = sheet.AddComponent<Renderer>().material;
sheet.AddComponent<UV_sheet>();

GameObject chain = new GameObject("chain"), left = new GameObject("left"), right = new GameObject("right");
ParticleSystemRenderer[] particles = { Child(chain, "beam"), Child(chain, "glow") };
GameObject src = new GameObject("src"), dest = new GameObject("dest");
src.transform.position = new Vector3(0, 1, 0);
ChainController controller = new GameObject("chain_controller").AddComponent<ChainController>();
controller.chain = chain;
controller.left = left;
controller.right = right;
controller.SetChain(src, dest, 1f);

for (int frame = 1; frame <= 5; frame++)
{
    dest.transform.position = new Vector3(frame, 0, 1);
    Host.Step(0.1f);
    WriteLine($"frame {frame}: sheet offset {material.GetTextureOffset("_MainTex")}; chain at {chain.transform.localPosition}, " +
        $"rotation {chain.transform.rotation}, stretch {particles[0].lengthScale:F2}, right end at {right.transform.localPosition}");
}
Object.Destroy(dest);
Host.Step(0.1f);
WriteLine($"dest destroyed: chain shown {chain.activeSelf}, left end {left.activeSelf}, right end {right.activeSelf}");

static ParticleSystemRenderer Child(GameObject parent, string name)
{
    GameObject child = new GameObject(name);
    child.transform.parent = parent.transform;
    return child.AddComponent<ParticleSystemRenderer>();
}
