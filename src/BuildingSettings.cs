/*
 * Per-prefab options that BuildingRandomizer reads: whether to shift the texture, whether to
 * randomize pivot position and rotation, a fixed spawn position, and the helipad scale.
 */
using UnityEngine;

public class BuildingSettings : MonoBehaviour {

	public MeshRenderer BuildingRenderer;
	public Vector3 helipadsize = new Vector3(1, 1, 1);
	
	public bool randomizeColor = true;
	public bool randomizePosition = true;
	public bool randomizeRotation = true;
	public Vector3 SpawnPosition = new Vector3(1, 1, 1);

}
