/*
 * Draws a particle chain between two objects every frame. SetChain stores the two endpoints. While
 * either endpoint is null, Update hides the chain and both end markers. Otherwise it places them
 * on the endpoints, stretches every particle renderer in proportion to the distance, and turns the
 * chain toward the destination.
 */
using UnityEngine;

public class ChainController : MonoBehaviour
{
    public GameObject chain;

    public GameObject left;
    public GameObject right;

    public GameObject src;
    public GameObject dest;
	private ParticleSystemRenderer[] ps;
	// Use this for initialization
	void Start()
    {
        // The renderer list is cached once here, so renderers added under chain later are not
        // stretched by Update.
        ps = chain.GetComponentsInChildren<ParticleSystemRenderer>();
    }

    public void SetChain(GameObject src, GameObject dest, float duration)
    {
        this.src = src;
        this.dest = dest;
    }

    // Update is called once per frame
    void Update()
    {
        if(src == null || dest == null)
        {
            chain.SetActive(false);
            left.SetActive(false);
            right.SetActive(false);
            return;
        }
        chain.SetActive(true);
        left.SetActive(true);
        right.SetActive(true);
        chain.transform.localPosition = src.transform.position;
        left.transform.localPosition = src.transform.position;
        right.transform.localPosition = dest.transform.position;
        Vector3 direction = dest.transform.position - src.transform.position;
        float distance = direction.magnitude;
		for (int i = 0; i < ps.Length; ++i) {
			// Particle length grows linearly with the distance, and is 0 when source and
			// destination coincide.
			ps [i].lengthScale = 2.857143f * distance;

		}

        direction.Normalize();
        // Rotates the chain's forward axis onto the source-to-destination direction.
        chain.transform.rotation = Quaternion.FromToRotation(Vector3.forward, direction);
    }
}
