/*
 * Slides the door along z between its starting depth and axisZopened over timeOpening seconds,
 * with its collider off while open; state flips only when a slide finishes, so false means closed.
 */
using UnityEngine;

public class Door : MonoBehaviour {

	public float axisZopened = 5.0f;
	public float timeOpening = 1.5f;
	private float axisZclosed;
	private float axisZcurrent;
	private float timeStart;
	private bool state;
	private BoxCollider2D coll;
	
	private void Start() {
		axisZclosed = transform.position.z;
		coll = GetComponent<BoxCollider2D>();
	}
	
	public void Open() {
		if (state == false) {
		    timeStart = Time.time;
			coll.enabled = false;
		}
	}
	
	public void Close() {
		if (state == true) {
		    timeStart = Time.time;
			coll.enabled = true;
		}
	}	
	
	private void FixedUpdate () {
		if (timeStart > 0) {
			if (state == true) {
				axisZcurrent = Mathf.Lerp(axisZopened, axisZclosed, (Time.time - timeStart) / timeOpening);
			} else {
				axisZcurrent = Mathf.Lerp(axisZclosed,axisZopened, (Time.time - timeStart) / timeOpening);	
			}
			
			transform.position = new Vector3(transform.position.x, transform.position.y, axisZcurrent);
            
			
			// The position set just above uses a fraction clamped to 1 by this point, so the door
			// lands exactly on its target depth before state flips.
			if (Time.time > timeStart + timeOpening) {
		        timeStart = 0;
				state = !state;
			}
		}
	}
}
