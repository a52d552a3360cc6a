using UnityEngine;

/// <summary>
/// Destroys a walker once it has been on screen and is off it again (walkers spawn off screen).
/// </summary>
public class DestroyWhenOffScreen : MonoBehaviour
{
    bool seen;

    void Update()
    {
        Vector3 screenPos = Camera.main.WorldToViewportPoint(transform.position);
        if (screenPos.z > 0 && screenPos.x > 0 && screenPos.x < 1 && screenPos.y > 0 && screenPos.y < 1)
        {
            seen = true;
        }
        else if (seen)
        {
            Destroy(gameObject);
        }
    }
}
