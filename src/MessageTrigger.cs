/*
 * A one-shot trigger: when MainCharacter enters, it shows messageText for delay seconds and
 * deactivates itself; the object named Magic also hides the Tutorial object.
 */
using UnityEngine;

public class MessageTrigger : MonoBehaviour {

	public string messageText = string.Empty;
	public float delay = 2.0f;

	void Start () {
	
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		string tname = other.gameObject.name;
		if (tname == "MainCharacter") {

			
			GameObject.Find("Canvas").GetComponent<UIController>().ShowMessage(messageText, delay);
			gameObject.SetActive(false);
			if (gameObject.name == "Magic") {
				GameObject.Find("Tutorial").SetActive(false);
			}
		}		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
