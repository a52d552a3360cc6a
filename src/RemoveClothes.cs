/*
 * Hides or restores hanging clothes near this object. Awake collects nearby colliders whose name
 * contains HangingClothes. While the component is enabled, a self-restarting CheckClothing loop
 * passes each collected item within range to InteractWithClothing every second, and replacing
 * decides the direction.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class RemoveClothes : MonoBehaviour
{

    public List<Transform> clothingList;

    public float range;
    public bool replacing;

    private void Awake()
    {
        clothingList = new List<Transform>();
        // The collection radius is a fixed 10 units, independent of range, so items outside it are
        // never checked.
        Collider[] clothing = Physics.OverlapSphere(transform.position, 10);
        for (int j = 0; j < clothing.Length; j++)
        {
            if (clothing[j].name.Contains("HangingClothes"))
            {
                clothingList.Add(clothing[j].transform);
            }
        }
    }

    void Update()
    {

    }

    void InteractWithClothing(Transform clothing)
    {
        if (replacing)
        {
            // The BoxCollider's enabled state marks whether an item is shown, so each call acts
            // only when the item is in the other state.
            if (!clothing.GetComponent<BoxCollider>().enabled)
            {
                clothing.GetComponent<BushController>().enabled = true;
                clothing.GetComponent<BoxCollider>().enabled = true;
                foreach (Transform child in clothing.transform)
                {
                    if (child.name.Contains("default"))
                    {
                        child.GetComponent<MeshRenderer>().enabled = true;
                    }
                }
            }

        }
        else
        {
            if (clothing.GetComponent<BoxCollider>().enabled)
            {
                clothing.GetComponent<BushController>().enabled = false;
                clothing.GetComponent<BoxCollider>().enabled = false;
                foreach (Transform child in clothing.transform)
                {
                    if (child.name.Contains("default"))
                    {
                        child.GetComponent<MeshRenderer>().enabled = false;
                    }
                }
            }
        }
    }

    IEnumerator CheckClothing()
    {
        yield return new WaitForSeconds(1f);
        foreach (Transform t in clothingList)
        {
            float dist = (t.position - transform.position).sqrMagnitude;
            // range is compared with the squared distance, so a range of 16 reaches 4 units.
            if (dist <= range)
            {
                InteractWithClothing(t);
            }
        }
        // Each pass starts a new copy by name, so the StopCoroutine in OnDisable can end the
        // chain.
        StartCoroutine("CheckClothing");
    }
    private void OnEnable()
    {
        StartCoroutine("CheckClothing");
    }

    // Disabling the component does not stop its coroutines, so the loop is stopped here.
    private void OnDisable()
    {
        StopCoroutine("CheckClothing");
    }
}
