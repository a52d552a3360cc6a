/*
 * A fence piece that shatters when the Player-tagged object hits it while the player's movement
 * reports flaming. It posts the break sound on the player, spawns five panel copies at its own
 * position, then destroys itself.
 */
using UnityEngine;

public class BreakOnCollision : MonoBehaviour
{
    public float breakVelocity;
    public GameObject fencePanels;
    public Color fenceColor;

    void Break()
    {
        for (int i = 0; i < 5; i++)
        {
            Instantiate(fencePanels, transform.position, Quaternion.identity);
        }
        Destroy(gameObject);
    }

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            if (PlayerMovement.pMovement.flaming)
            {
                AkSoundEngine.PostEvent("BreakFence", collision.gameObject);
                Break();
            }
        }
    }
}
