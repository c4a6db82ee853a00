/*
 * A switch the character must stand in for two seconds. Entering starts a timer and the UI
 * progress bar, leaving cancels both, and once the time has passed, Update toggles the terminal.
 * Activating opens and closes the listed doors, lights lamps, switches beams and may move the
 * camera. Deactivating reverses the doors and beams but leaves lamps lit and the camera where it
 * is.
 */
using UnityEngine;

public class Terminal : MonoBehaviour
{
    public bool currentState;
    public GameObject[] openDoor;
    public GameObject[] closeDoor;
    public GameObject[] lightOn;
    public GameObject[] beamOn;
    public GameObject[] beamOff;
    public int setView;
    private float timeDuration = 2.0f;
    private float timeStart;

    private string currentTriggerName = string.Empty;

    private void Start()
    {
		
    }

    private void Activate()
    {
        this.currentState = true;
        // Zero means no camera change; CameraMotion also ignores any view that is not beyond its
        // current one.
        if (setView != 0) {
            GameObject.Find ("MainCamera").GetComponent<CameraMotion>().SetView(setView);
        }
        foreach (GameObject target in this.openDoor)
        {
            // Door.Open acts only on a door whose state is still closed, so listing a door that
            // has already finished opening has no effect.
            target.GetComponent<Door>().Open();
        }
        foreach (GameObject target in this.closeDoor)
        {
            target.GetComponent<Door>().Close();
        }
        foreach (GameObject target in this.lightOn)
        {
            target.GetComponent<Lamp>().TurnOn();
        }
        foreach (GameObject target in this.beamOn)
        {
            target.GetComponent<Beam>().TurnOn();
        }
        foreach (GameObject target in this.beamOff)
        {
            target.GetComponent<Beam>().TurnOff();
        }
    }
	
    private void Deactivate()
    {
        this.currentState = false;
        foreach (GameObject target in this.openDoor)
        {
            target.GetComponent<Door>().Close();
        }
        foreach (GameObject target in this.closeDoor)
        {
            target.GetComponent<Door>().Open();
        }
        foreach (GameObject target in this.beamOn)
        {
            target.GetComponent<Beam>().TurnOff();
        }
        foreach (GameObject target in this.beamOff)
        {
            target.GetComponent<Beam>().TurnOn();
        }
    }
	
    private void OnTriggerEnter2D(Collider2D other) 
	{
        this.currentTriggerName = other.gameObject.name;
		// Other colliders still overwrite currentTriggerName, but they do not start the timer.
		if (currentTriggerName == "MainCharacter") {
			timeStart = Time.time;
			
			GameObject.Find("Canvas").GetComponent<UIController>().StartProgress();
		}
	}
	
	private void OnTriggerExit2D(Collider2D other) 
	{
		// Any collider leaving cancels the hold, not only MainCharacter.
		timeStart = 0;			
		GameObject.Find("Canvas").GetComponent<UIController>().StopProgress();
	}	
	
	private void Update()
	{		
		if (timeStart > 0) {
			// timeStart is cleared first, so one hold acts once; leaving and holding again
			// deactivates an active terminal and activates an inactive one.
			if (Time.time > timeStart + timeDuration) {
				timeStart = 0;
				if (currentState) {
					Deactivate();
				} else {
					Activate();
				}
			}
		}
		
	}	
	
}
