/*
 * Moves a highlight through a list of Text items and reports the chosen one. It switches between
 * keyboard and controller axes depending on which moved last. Pressing up or down steps once, and
 * holding it repeats after a quarter second, then every tenth of a second until release. Jump
 * plays a short press effect and then sends the item's GameObject name to the parent's
 * TakeInSelection. All waits use real time, so the menu keeps working while the time scale is
 * zero.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class MenuSelection : MonoBehaviour {
	public Text[] myMenuList;
	public int currentItem;
	public float growthSize;
	public float startSize;
	public bool usingController;
	public bool pressing;
	public bool selecting;
	public bool canInteract;

	public Component interpreter;

	void Start () {
		// Reads the base scale from the second item, so the list needs at least two entries.
		startSize = myMenuList[1].transform.localScale.x;
		canInteract = true;
		UpdateMenu();
	}

	void Update () {
		if (canInteract) {
			if ((Input.GetAxis("Horizontal_Controller") != 0 || Input.GetAxis("Vertical_Controller") != 0) && !usingController) {
				// Using controller.
				usingController = true;
			}
			else if ((Input.GetAxis("Horizontal") != 0 || Input.GetAxis("Vertical") != 0) && usingController){
				usingController = false;
			}

			if (!usingController) {
				if ((Input.GetAxisRaw("Vertical") > 0 || Input.GetAxisRaw("Vertical") < 0) && !pressing){
					pressing = true;
					// Clear it out so we don't get anything dumb
					int whichAxis = 0;
					if (Input.GetAxisRaw("Vertical") > 0){
						whichAxis = 1;
					} else if (Input.GetAxisRaw("Vertical") < 0){
						whichAxis = -1;
					}
					AkSoundEngine.PostEvent("GUI_Affirm", gameObject);
					ScrollThroughMenu(whichAxis);
					StartCoroutine("WaitForScroll", whichAxis);
				}
				// Release stops both the delay and the repeat, and ScrollThroughMenu(0) only
				// redraws the highlight.
				if (Input.GetAxisRaw("Vertical") == 0 && pressing){
					pressing = false;
					ScrollThroughMenu(0);
					StopCoroutine("WaitForScroll");
					StopCoroutine("Scroll");
				}
			} else {
				if ((Input.GetAxisRaw("Vertical_Controller") > 0 || Input.GetAxisRaw("Vertical_Controller") < 0) && !pressing){
					pressing = true;
					// Clear it out so we don't get anything dumb
					int whichAxis = 0;
					if (Input.GetAxisRaw("Vertical_Controller") > 0){
						whichAxis = 1;
					} else if (Input.GetAxisRaw("Vertical_Controller") < 0){
						whichAxis = -1;
					}
					AkSoundEngine.PostEvent("GUI_Affirm", gameObject);
					ScrollThroughMenu(whichAxis);
					StartCoroutine("WaitForScroll", whichAxis);
				}
				if (Input.GetAxisRaw("Vertical_Controller") == 0 && pressing){
					pressing = false;
					ScrollThroughMenu(0);
					StopCoroutine("WaitForScroll");
					StopCoroutine("Scroll");
				}
			}
			if (Input.GetAxisRaw("Jump") > 0 && !selecting){
				selecting = true;
				StartCoroutine("Select");
			} else if (Input.GetAxisRaw("Jump") == 0 && selecting){
				selecting = false;
			}
		}
	}

	void ScrollThroughMenu(float input) {
		// Up gives +1 and moves to a lower index, so the sign flips. With four items at index 0,
		// pressing up gives -1, which wraps to 3; pressing down at 3 gives 4, which wraps to 0.
		currentItem += (int)-input;
		if (currentItem < 0) {
			currentItem = myMenuList.Length - 1;
		} else if (currentItem >= myMenuList.Length) {
			currentItem = 0;
		}
		UpdateMenu();
	}

	void UpdateMenu() {
		for (int i = 0; i < myMenuList.Length; i++) {
			if (i == currentItem) {
				// The highlighted item grows by growthSize on all axes, and every other item
				// returns to startSize.
				myMenuList[i].transform.localScale = new Vector3(startSize + growthSize, startSize + growthSize, startSize + growthSize);
			} else {
				myMenuList[i].transform.localScale = new Vector3(startSize, startSize, startSize);
			}
		}
	}

	IEnumerator Select () {
		// Send a message to the parent with the selected object's name
		AkSoundEngine.PostEvent("RipPants", gameObject);
		int curSize = myMenuList[currentItem].fontSize;
		// Shrinks the font by 3 points for 0.05 s as a press effect, and the name is sent 0.025 s
		// after the font size returns.
		myMenuList[currentItem].fontSize = curSize - 3;
		yield return new WaitForSecondsRealtime(.05f);
		myMenuList[currentItem].fontSize = curSize;
		yield return new WaitForSecondsRealtime(.025f);
		transform.parent.SendMessage("TakeInSelection", myMenuList[currentItem].name);
	}

	IEnumerator WaitForScroll(int input) {
		yield return new WaitForSecondsRealtime(.25f);
		StartCoroutine("Scroll", input);
	}

	/// <summary>
	/// Each step schedules the next, so the repeat ends only through StopCoroutine on release.
	/// </summary>
	IEnumerator Scroll(int input){
		ScrollThroughMenu(input);
		AkSoundEngine.PostEvent("GUI_Affirm", gameObject);
		yield return new WaitForSecondsRealtime(.1f);
		StartCoroutine("Scroll", input);
	}
}
