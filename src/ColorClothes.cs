/*
 * Gives clothing random colours at Start. Every MeshRenderer under the object, or only its own
 * renderer when it has no children, gets an independently picked entry of myColors.
 */
using UnityEngine;

public class ColorClothes : MonoBehaviour
{

    public Color[] myColors;

    MeshRenderer myMesh;
    // Use this for initialization
    void Start()
    {
        MeshRenderer[] myMeshes;
        if (transform.childCount > 0)
        {
            myMeshes = gameObject.GetComponentsInChildren<MeshRenderer>();
        }

        else
        {
            myMeshes = new MeshRenderer[1];
            myMeshes[0] = GetComponent<MeshRenderer>();
        }

        foreach (MeshRenderer mr in myMeshes)
        {
            mr.material.color = myColors[Random.Range(0, myColors.Length)];
        }

    }
}
