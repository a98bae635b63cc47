using UnityEngine;

/// <summary>
/// Holds values set in the Inspector; Start and Update do nothing.
/// </summary>
public class LightObject : MonoBehaviour {

	public int width;
	public int height;
	public float intensity;
	public int tip;
	public int locked;

	void Start () {
  	}
	
	// Update is called once per frame
	void Update () {
	}
}
