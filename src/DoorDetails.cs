using UnityEngine;

/// <summary>
/// Stores open and closed positions and rotations for a door; this class does nothing with them.
/// </summary>
public class DoorDetails : MonoBehaviour {

	public Vector3 openPos;
	public Vector3 closedPos;
	public Vector3 openRot;
	public Vector3 closedRot;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
