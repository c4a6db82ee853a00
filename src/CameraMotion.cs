/*
 * Glides the camera from where it is to a preset view over timeDuration seconds; SetView accepts
 * only higher view indices, and Update does the interpolation.
 */
using UnityEngine;

public class CameraMotion : MonoBehaviour {

	public Vector3[] views;
	private Vector3 baseCoord;
	private Vector3 targetCoord;
	public float timeDuration = 4.0f;
	private float timeStart;
	private int currentView;	
	
	private void Awake() {
		transform.position = views[0];
	}
	
	public void SetView(int viewNum) {
		
		if (viewNum > currentView) {
			currentView = viewNum;
			// The small offset keeps timeStart above zero even at time zero, because Update treats
			// zero as idle.
			timeStart = Time.time + 0.001f;
			targetCoord = views[viewNum];
			baseCoord = transform.position;
		}
	}
	
	private void Update () {
		
		if (timeStart > 0) {
			
			
			transform.position = Vector3.Lerp(baseCoord, targetCoord, (Time.time - timeStart) / timeDuration);
			
			
			if (Time.time > timeStart + timeDuration) {
				timeStart = 0;
			}
		}
	}
}
