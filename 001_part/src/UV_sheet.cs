/*
 * Plays a countX by countY sprite sheet on this object's material by sizing the texture to one
 * frame, then stepping its offset.
 */
using UnityEngine;

[System.Serializable]
public partial class UV_sheet : MonoBehaviour {

	public float scrollSpeed;
	public int countX;
	public int countY;
	public Vector2 singleTexSize;
	public float offsetX;
	public float offsetY;

	public UV_sheet()
	{
		this.scrollSpeed = 5;
		this.countX = 4;
		this.countY = 4;
	}
	public virtual void Start () 
	{
		this.singleTexSize = new Vector2(1.0f/this.countX, 1.0f/this.countY);
		this.GetComponent<Renderer>().material.mainTextureScale = this.singleTexSize;
	}
	
	public virtual void Update () 
	{
		float t = Mathf.Floor(Time.time * this.scrollSpeed);
		this.offsetX = t/this.countX;
		// With 4 by 4 frames, t = 6 gives row 1, so offsetY is -0.25.
		this.offsetY = -(t - t % this.countX)/this.countY/this.countX;

		this.GetComponent<Renderer>().material.SetTextureOffset("_MainTex", new Vector2(this.offsetX, this.offsetY));
	}
}
