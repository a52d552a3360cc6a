/*
 * Shakes a metal object and bangs it when the player hits it while flaming and at full speed.
 * Rattle jumps the scale up by largeScale, then eases it below, above and back to its start by
 * mediumScale. It plays a loud bang at the start and a softer one near the end. isRattling blocks
 * a new rattle until one second after the last step.
 */
using UnityEngine;
using System.Collections;

public class RattleMetalObjects : MonoBehaviour {

    private bool isRattling;
    private Vector3 startScale;

    [SerializeField] private Vector3 largeScale;
    [SerializeField] private Vector3 mediumScale;

    [SerializeField] private Transform player;
    [SerializeField] private Transform myTransform;

    /// <summary>
    /// The rest scale is read once, so each rattle returns to the size the object had at Start.
    /// </summary>
    void Start () {
        startScale = myTransform.localScale;
	}
	
	void Update () {
	    
	}

    IEnumerator Rattle()
    {
        myTransform.localScale = new Vector3(startScale.x + largeScale.x, startScale.y + largeScale.y, startScale.z + largeScale.z);
        AkSoundEngine.SetRTPCValue("MetalObjectHit", 100, gameObject);
        AkSoundEngine.PostEvent("BangMetal", gameObject);
        yield return new WaitForSeconds(0.1f);
        Vector3 targScale = new Vector3(startScale.x - mediumScale.x, startScale.y - mediumScale.y, startScale.z - mediumScale.z);
        StopCoroutine("ActuallyScale");
        StartCoroutine("ActuallyScale", targScale);
        yield return new WaitForSeconds(0.1f);
        targScale = new Vector3(startScale.x + mediumScale.x, startScale.y + mediumScale.y, startScale.z + mediumScale.z);
        StopCoroutine("ActuallyScale");
        StartCoroutine("ActuallyScale", targScale);
        yield return new WaitForSeconds(0.1f);
        AkSoundEngine.SetRTPCValue("MetalObjectHit", 40, gameObject);
        AkSoundEngine.PostEvent("BangMetal", gameObject);
        targScale = new Vector3(startScale.x, startScale.y, startScale.z);
        StopCoroutine("ActuallyScale");
        StartCoroutine("ActuallyScale", targScale);
        yield return new WaitForSeconds(1f);
        isRattling = false;
    }

    /// <summary>
    /// Runs every frame without end, moving roughly a tenth of the remaining way each time. Rattle
    /// stops it by name before each new target, and the last run keeps easing toward startScale. At
    /// 60 frames a second about half the gap remains after the 0.1 s between targets, since 0.9 to
    /// the sixth is about 0.53.
    /// </summary>
    IEnumerator ActuallyScale(Vector3 newScale)
    {
        yield return null;
        myTransform.localScale = Vector3.Slerp(myTransform.localScale, newScale, .1f);
        StartCoroutine("ActuallyScale", newScale);
    }

    void OnCollisionEnter(Collision collision)
    {
        if (collision.transform == player && !isRattling)
        {
            if (PlayerMovement.pMovement.flaming && PlayerMovement.pMovement.movingFullSpeed)
            {
                isRattling = true;
                StartCoroutine("Rattle");
            }
        }
    }
}
