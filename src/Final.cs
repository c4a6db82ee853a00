/*
 * Plays the ending when MainCharacter enters this trigger: the camera glides to view 6, credits
 * and the exit button appear, BigLight comes on, and every TreeLight-tagged light starts pulsing.
 */
using UnityEngine;

public class Final : MonoBehaviour {

	GameObject playerObj;

	
	private void Start() {
		GameObject.Find ("BigLight").GetComponent<Light>().enabled = false;
		
	}
	
	private void OnTriggerEnter2D(Collider2D other){
		
		Debug.Log ("Final");
		string tname = other.gameObject.name;
		if (tname == "MainCharacter") {
			playerObj = other.gameObject;

			// timeDuration is set before SetView so this glide takes 8 seconds; SetView does
			// nothing if the camera has already reached view 6 or a later one.
			GameObject.Find ("MainCamera").GetComponent<CameraMotion>().timeDuration = 8.0f;
			GameObject.Find ("MainCamera").GetComponent<CameraMotion>().SetView(6);
			GameObject.Find ("Canvas").GetComponent<UIController>().ShowCredits();
		
			GameObject.Find ("BigLight").GetComponent<Light>().enabled = true;			

            GameObject[] treeLights = GameObject.FindGameObjectsWithTag("TreeLight");
            foreach (GameObject treeLight in treeLights) {
                treeLight.GetComponent<Light>().enabled = true;
                treeLight.GetComponent<PulsingLight>().speed = 2.0f;
                treeLight.GetComponent<PulsingLight>().amplitude = 4.0f;
                // Each tree light gets its own random phase, so the lights pulse out of step with
                // one another.
                treeLight.GetComponent<PulsingLight>().shift = Random.Range(0.0f, 3.0f);
                treeLight.GetComponent<PulsingLight>().pulsing = true;
            }

			
		}
	}

}
