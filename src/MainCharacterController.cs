/*
 * Drives the character sideways from the Horizontal input axis at up to 4 units per second, leaves
 * vertical velocity to physics and beams, and records the name of the last trigger it entered.
 */
using UnityEngine;

public class MainCharacterController : MonoBehaviour
{
    private float speed;
    private Rigidbody2D body;
    private float maxSpeed = 4;
    private string currentTriggerName = string.Empty;
	
    private void Start()
    {
        body = GetComponent<Rigidbody2D>();
    }

    private void Awake() {
        GameObject.Find("EmergencyLight").GetComponent<PulsingLight>().pulsing = true;
    }
	
	private void OnTriggerEnter2D(Collider2D other) 
	{
        this.currentTriggerName = other.gameObject.name;
	}
	
	private void OnTriggerExit2D(Collider2D other) 
	{
        this.currentTriggerName = string.Empty;
	}
	
	private void Update()
	{		
		this.speed = this.maxSpeed * Input.GetAxis("Horizontal");
		
		// Above a height of 30, horizontal input is ignored, so the character cannot move
		// sideways.
		if (this.transform.position.y>30) {
			speed = 0;
		}
		
	}


	
	private void FixedUpdate()
	{
		this.body.velocity = new Vector2(speed, this.body.velocity.y);
	}
	
}
