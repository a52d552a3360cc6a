using UnityEngine;

/// <summary>
/// Sets the person's Animator (on the person or a child of it) walking while its NPCMovement moves.
/// </summary>
public class NPCanimation : MonoBehaviour
{
    Animator anim;
    NPCMovement myMove;

    void Start()
    {
        anim = GetComponentInChildren<Animator>();
        myMove = GetComponent<NPCMovement>();
    }

    void Update()
    {
        anim.SetBool("Walking", myMove.isMoving);
    }
}
