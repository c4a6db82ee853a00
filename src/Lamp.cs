/*
 * Wraps a Light so Terminal can switch it, and starts it dark when activated is false in the
 * Inspector.
 */
using UnityEngine;

public class Lamp : MonoBehaviour {

	private Light lampa;
	public bool activated = true;
	
	private void Start() {
		lampa = GetComponent<Light>();
		
		if (!activated) {
			lampa.enabled = false;
		}
	}
	
	public void TurnOn() {
		activated = true;
		lampa.enabled = true;
	}
	
	public void TurnOff() {
		activated = false;	
		lampa.enabled = false;
	}			
	
}
