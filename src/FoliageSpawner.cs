using UnityEngine;

public class FoliageSpawner : MonoBehaviour {
	public GameObject newFoliage;
	// Use this for initialization
	void Start () {
		SpawnFoliage ();
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Replaces this placeholder with newFoliage at the same pose and parent. It carries over
	/// growthSize, then destroys itself.
	/// </summary>
	void SpawnFoliage(){
		GameObject newObject = Instantiate (newFoliage, transform.position, transform.rotation);
		newObject.transform.parent = transform.parent;
		newObject.GetComponent<BushController> ().growthSize = GetComponent<BushController> ().growthSize;
		Destroy (gameObject);
	}
}
