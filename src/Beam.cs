/*
 * Lifts the object named MainCharacter while it stays in the beam's trigger, and switches the
 * beam's collider and the Light on lightObj on or off together.
 */
using UnityEngine;

public class Beam : MonoBehaviour {

	public GameObject lightObj;
	private BoxCollider2D beamColl;
	public bool activated = true;
	private float beamSpeed = 3.0f;
	
	private void Start() {
		beamColl = GetComponent<BoxCollider2D>();
		
		if (!activated) {
			beamColl.enabled  = false;
			lightObj.GetComponent<Light>().enabled  = false;
		}
	}
	
	private void OnTriggerStay2D(Collider2D other){
		
		string tname = other.gameObject.name;
		if (tname == "MainCharacter") {
			Vector2 tvel = other.gameObject.GetComponent<Rigidbody2D>().velocity;
			// Only the vertical speed is replaced, with 3, so horizontal input still steers the
			// character while it rises.
			tvel = new Vector2(tvel.x, beamSpeed);
			other.gameObject.GetComponent<Rigidbody2D>().velocity = tvel;
			
		}
		
	}
	
	public void TurnOn() {
		activated = true;
		beamColl.enabled  = true;
		lightObj.GetComponent<Light>().enabled  = true;
	}
	
	public void TurnOff() {
		activated = false;	
		beamColl.enabled  = false;
		lightObj.GetComponent<Light>().enabled  = false;
	}			
	
}
