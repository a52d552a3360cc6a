/*
 * Makes a dust puff that spawns at a small random offset and a random size. It grows to one and a
 * half times that size, keeps growing at half speed for half a second, then shrinks until it is
 * destroyed. Update runs this as two phases switched by the growing flag, and adds curSpeed to the
 * scale on every unpaused frame. Grow and Shrink run the same sequence as coroutines that restart
 * themselves each frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DustController : MonoBehaviour
{
    //Need to be set
    public float maxSize;
    public float minSize;
    public float sSize; //want short first so can watch them grow
    public float lSize;
    public float gSpeed;
    public float sSpeed;

    public float curSpeed;
    public float growCounter;
    public bool growing;
    Transform myTransform;

    // Start is called before the first frame update
    void Start()
    {
        myTransform = this.transform;
        // Only x and z are jittered, within plus or minus 0.3, so every puff stays at its spawn
        // height.
        myTransform.position += new Vector3(Random.Range(-.3f, .3f), 0f, Random.Range(-.3f, .3f));
        sSize = Random.Range(minSize, maxSize);
        // The peak is 1.5 times the start size: an sSize of 0.4 gives an lSize of 0.6.
        lSize = sSize + (sSize * .5f);
        myTransform.localScale = new Vector3(sSize, sSize, sSize);
        growing = true;
    }
    private void Update()
    {
        if(Time.timeScale != 0)
        {
            // The step is added once per frame rather than scaled by deltaTime, so the speed
            // fields are in units per frame.
            myTransform.localScale += new Vector3(curSpeed, curSpeed, curSpeed);
        }

        if (myTransform.localScale.x < lSize && growing == true)
        {
            curSpeed = gSpeed;
        }
        else if (myTransform.localScale.x >= lSize && growing == true)
        {
            curSpeed = gSpeed * .5f;
            // growCounter is never reset, so the half-second hold counts from whatever value it
            // starts with.
            growCounter += Time.deltaTime;
            
            if(growCounter >= .5f)
            {
                growing = false;
            }
        }

        // Shrinking only ends once scale.x reaches zero or below, which needs sSpeed to be
        // negative.
        if (myTransform.localScale.x > 0f && growing == false)
        {
            curSpeed = sSpeed;
        }
        else if (myTransform.localScale.x <= 0f && growing == false)
        {
            Destroy(this.gameObject);
        }
    }

    IEnumerator Grow()
    {
        //grow the images
        yield return null;

        if (myTransform.localScale.x < lSize)
        {
            curSpeed = gSpeed;
            
            // Restarting by name after a one-frame yield makes this a per-frame loop that ends by
            // handing off to Shrink.
            StartCoroutine("Grow");
        }
        else
        {
            curSpeed = gSpeed * .5f;
            yield return new WaitForSeconds(.5f);
            StartCoroutine("Shrink");
        }
    }

    IEnumerator Shrink()
    {
        //shrink the images
        yield return null;

        if (myTransform.localScale.x > 0f)
        {
            curSpeed = sSpeed;

            StartCoroutine("Shrink");
        }
        else
        {
            Destroy(this.gameObject);
        }

    }
}
