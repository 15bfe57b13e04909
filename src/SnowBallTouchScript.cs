/*
 * Handles pointer input on the dog's body. A quick press and release inside the body's bounds
 * plays "lae", and holding longer plays "blije". Dragging elsewhere while the dog is in "radva se"
 * turns both eyes toward the pointer. Input is ignored while ButtonManager reports sleeping, or
 * when the pointer is over a selected UI Button. The bounds and position are cached once in Start,
 * so later movement of the object is not picked up.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;
using UnityEngine.UI;

public class SnowBallTouchScript : MonoBehaviour {
    private ButtonManager bm;
	private Renderer r;
	private GameObject leftEye;
	private GameObject rightEye;
	private Animator anim;
	private float halfWidth, halfHeight, positionX, positionY;
	private long mouseDownDuration, lastTouchTime;
	/// <summary>
	/// A DateTime tick is 100 ns, so 5,000,000 ticks is 0.5 seconds, the line between a tap and a
	/// hold.
	/// </summary>
	private const long jumpMaxDuration = 5000000;
    private bool touchBeganInBody = false;
	
	void Start () {
        bm = GameObject.Find("Canvas").GetComponent<ButtonManager>();
		r = GetComponent<Renderer>();
		leftEye = GameObject.Find("dog/glava/l oko ob");
		rightEye = GameObject.Find("dog/glava/d oko ob");
		anim = GetComponentInParent<Animator>();
		halfWidth = r.bounds.size.x/2;
		halfHeight = r.bounds.size.y/2;
		positionX = transform.position.x;
		positionY = transform.position.y;
	}
	
	void Update () {
        if(WasJustADamnedButton()){
            return;
        }

        if (!bm.isSleeping)
        {
            if (Input.GetMouseButton(0))
            {
                if (touchBeganInBody)
                {
                    // Once the hold passes 0.5 s, Play is called on every frame until release.
                    if (DateTime.Now.Ticks - lastTouchTime > jumpMaxDuration)
                    {
                        anim.Play("blije");
                    }
                }
				else{
					AnimatorStateInfo animState = anim.GetCurrentAnimatorStateInfo(0);
					if(animState.IsName("radva se")){
						Vector3 localMousePosition = Input.mousePosition;
						float mousePosX = Camera.main.ScreenToWorldPoint(localMousePosition).x;
						float mousePosY = Camera.main.ScreenToWorldPoint(localMousePosition).y;
						
						// Zeroing the angle before Rotate makes the turn absolute instead of
						// adding to the angle from the previous frame.
						leftEye.transform.eulerAngles = new Vector3(0, 0, 0);
						// Atan2 gives the angle of the offset from the eye to the pointer, so a
						// pointer straight above the eye gives 90 degrees.
						float rotZ = Mathf.Atan2(mousePosY - leftEye.transform.position.y, mousePosX - leftEye.transform.position.x);   
						rotZ *= Mathf.Rad2Deg;
						
						leftEye.transform.Rotate(0f, 0f, rotZ);
						rightEye.transform.eulerAngles = new Vector3(0, 0, 0);
						rightEye.transform.Rotate(0f, 0f, Mathf.Atan2(mousePosY - rightEye.transform.position.y, mousePosX - rightEye.transform.position.x) * Mathf.Rad2Deg);
					}
                }
            }
            if (Input.GetMouseButtonUp(0))
            {
                // A release within 0.5 s of a press that began in the body counts as a tap. The
                // return also skips the press check for this frame.
                if (DateTime.Now.Ticks - lastTouchTime < jumpMaxDuration && touchBeganInBody)
                {
                    anim.Play("lae");
                    touchBeganInBody = false;
                    return;
                }
                else
                {
					// After a drag that began outside the body, the eyes are recentred, but only
					// if the dog is still in that state.
					if(anim.GetCurrentAnimatorStateInfo(0).IsName("radva se") && !touchBeganInBody){
						leftEye.transform.eulerAngles = new Vector3(0, 0, 0);
						rightEye.transform.eulerAngles = new Vector3(0, 0, 0);
					}
                }
                touchBeganInBody = false;
            }
            // This runs last, so on the first frame of a press inside the body the held branch
            // above still treats it as an outside drag.
            if (Input.GetMouseButtonDown(0))
            {
                Vector3 localMousePosition = Input.mousePosition;
                float mousePosX = Camera.main.ScreenToWorldPoint(localMousePosition).x;
                float mousePosY = Camera.main.ScreenToWorldPoint(localMousePosition).y;
                // Tests the pointer against the body's axis-aligned box, using the centre and half
                // sizes cached in Start, with exclusive edges.
                if (mousePosX > positionX - halfWidth && mousePosX < positionX + halfWidth && mousePosY > positionY - halfHeight && mousePosY < positionY + halfHeight)
                {
                    touchBeganInBody = true;
                    lastTouchTime = DateTime.Now.Ticks;
                }
            }
        } 
    }

    /// <summary>
    /// Returns true only when the pointer is over UI and the EventSystem's selected object has a
    /// Button component, so the touch belongs to that button.
    /// </summary>
    private bool WasJustADamnedButton()
    {
        EventSystem e = EventSystem.current;
        if(!e.IsPointerOverGameObject())
        {
            return false;
        }
        if(!e.currentSelectedGameObject)
        {
            return false;
        }
        if(e.currentSelectedGameObject.GetComponent<Button>() == null)
        {
            return false;
        }
        return true;
    }
}
