using UnityEngine;

/// <summary>
/// Sets its people (or spawners) active when player enters the trigger. The gas station attendant
/// hands itself in as player.
/// </summary>
public class TriggerNPCs : MonoBehaviour
{
    public Transform player;
    public GameObject[] npcs;

    void OnTriggerEnter(Collider coll)
    {
        if (coll.transform == player)
        {
            for (int i = 0; i < npcs.Length; i++)
            {
                npcs[i].SetActive(true);
            }
        }
    }
}
