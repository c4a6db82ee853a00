/*
 * Runs the on-screen UI. A speech bubble follows above the character and hides itself after a
 * delay, and a progress slider below the character fills over two seconds. It also shows the final
 * credits with an exit button, and Update advances the timers.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIController : MonoBehaviour {

	public GameObject bubbleObj;
	public Text bubbleText;
	private GameObject mainCharacter;
	private Camera mainCamera;
	private float pauseStart;
	private float pauseDelay;
	public Slider progressSlider;
	private float progressStart;
	private float progressDuration = 2.0f;
	private string nextMessageNum;
	public Text finalCredits;
	
	public GameObject exitButton;
	
	// Use this for initialization
	void Start () {
		bubbleObj.SetActive(false);
		
		progressSlider.gameObject.SetActive(false);
		finalCredits.enabled = false;
		exitButton.SetActive(false);
		
		mainCharacter = GameObject.Find("MainCharacter");
		mainCamera = GameObject.Find("MainCamera").GetComponent<Camera>();
	}
	
    public void ShowCredits() {
		finalCredits.enabled = true;
		exitButton.SetActive(true);
	}
	
	public void ShowMessage(string messageText, float delay) {
		bubbleObj.SetActive(true);
		bubbleText.text = messageText;
		
		pauseDelay = delay;
		pauseStart = Time.time;
	}
	
	public void StartProgress() {
		progressSlider.gameObject.SetActive(true);
		progressStart = Time.time;
		progressSlider.value = 0;
	}
	
	public void StopProgress() {
		progressSlider.gameObject.SetActive(false);
		progressStart = 0.0f;
		progressSlider.value = 0;
	}
	
	public void GameExit() {
		Application.Quit();
	}
	
	// Update is called once per frame
	void Update () {
		
	    // Screen positions are recomputed every frame because both the camera and the character
	    // move; the offsets are one world unit above and below the character.
	    bubbleObj.transform.position = mainCamera.WorldToScreenPoint(mainCharacter.transform.position + new Vector3(0, 1, 0));
        progressSlider.transform.position = mainCamera.WorldToScreenPoint(mainCharacter.transform.position + new Vector3(0, -1, 0));
		
		// A later ShowMessage restarts this timer, so the newest message gets its full delay.
		if (pauseStart > 0) {
			if (Time.time > pauseStart + pauseDelay) {
				pauseStart = 0;
				bubbleObj.SetActive(false);
			}
		}
		
		if (progressStart > 0) {
			// With the two-second duration, one second in gives a value of 0.5; when the time runs
			// out, StopProgress hides and resets the slider.
			if (Time.time < progressStart + progressDuration) {
			   progressSlider.value = Mathf.Lerp (0, 1, (Time.time - progressStart) / progressDuration);
			} else {
				StopProgress();
			}
		}

		
		if (Input.GetKeyDown(KeyCode.Escape))
            GameExit();
	}
}
