/*
 * Opens a door while anything stays in its trigger and shuts it oTime seconds later. Opening hides
 * and disables the door pieces rather than moving them. A Sliding Door acts on each child of each
 * entry in myDoors, and a Hinged Door acts on the entries themselves. isOpen blocks a second
 * opening until the closing coroutine clears it. A collider still in the trigger then opens the
 * door again on the next physics step.
 */
using UnityEngine;
using System.Collections;

public class DoorController : MonoBehaviour
{
    public Transform[] myDoors;

    /// <summary>
    /// Must be exactly "Sliding Door" or "Hinged Door". With any other value isOpen is set and
    /// nothing ever clears it.
    /// </summary>
    public string doorType;

    public float oSpeed;
    public float oTime;
    public bool isOpen;

    void OpenDoor()
    {
        switch (doorType)
        {
            case "Sliding Door":
                SlidingDoor();
                // Stopping before starting leaves only one pending close.
                StopCoroutine("SlideClosed");
                StartCoroutine("SlideClosed");
                break;
            case "Hinged Door":
                HingedDoor();
                StopCoroutine("RotateClosed");
                StartCoroutine("RotateClosed");
                break;
        }
    }

    void SlidingDoor()
    {
        AkSoundEngine.PostEvent("OpenDoor_Sliding", OptionsController.optionsController.gameObject);
        foreach (Transform door in myDoors)
        {
            foreach (Transform sidePart in door.transform)
            {
                if (sidePart.GetComponent<BoxCollider>())
                {
                    sidePart.GetComponent<BoxCollider>().enabled = false;
                }
                // Each child needs a MeshRenderer, while its BoxCollider is optional.
                sidePart.GetComponent<MeshRenderer>().enabled = false;
            }
        }
    }

    void HingedDoor()
    {
        foreach (Transform door in myDoors)
        {
            // Here every door entry needs both a BoxCollider and a MeshRenderer.
            door.GetComponent<BoxCollider>().enabled = false;
            door.GetComponent<MeshRenderer>().enabled = false;
        }
        AkSoundEngine.PostEvent("OpenDoor", gameObject);
    }

    IEnumerator SlideClosed()
    {
        yield return new WaitForSeconds(oTime);
        AkSoundEngine.PostEvent("CloseDoor_Sliding", gameObject);
        foreach (Transform door in myDoors)
        {
            foreach (Transform sidePart in door.transform)
            {
                if (sidePart.GetComponent<BoxCollider>())
                {
                    sidePart.GetComponent<BoxCollider>().enabled = true;
                }
                sidePart.GetComponent<MeshRenderer>().enabled = true;
            }
        }
        isOpen = false;
    }

    IEnumerator RotateClosed()
    {
        yield return new WaitForSeconds(oTime);
        foreach (Transform door in myDoors)
        {
            door.GetComponent<BoxCollider>().enabled = true;
            door.GetComponent<MeshRenderer>().enabled = true;
        }
        isOpen = false;
        AkSoundEngine.PostEvent("CloseDoor", OptionsController.optionsController.gameObject);
    }

    void OnTriggerStay(Collider coll)
    {
        if (!isOpen)
        {
            isOpen = true;
            OpenDoor();
        }
    }
}
