using UnityEngine;

public class Waterfall : MonoBehaviour {

	private int count;
	Material[] materials;

	// Use this for initialization
	void Start () {
		materials = GetComponent<Renderer> ().materials;
	}
	
	// Update is called once per frame
	void Update () {
		// Integer division holds each of the four offsets for four frames, e.g. count 0-3 gives 0,
		// 4-7 gives 0.25.
		count = (count+1)%16;
		materials [0].mainTextureOffset = new Vector2 (count / 4 * 0.25f, 0);

	}
}
