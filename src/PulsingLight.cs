/*
 * Varies the Light's intensity as a sine wave around its starting intensity, clamped to 0 through
 * 8; other code changes speed, amplitude, shift and pulsing at runtime.
 */
using UnityEngine;

public class PulsingLight : MonoBehaviour
{
    public float shift;
    public bool pulsing = true;    
    public float amplitude = 0.5f;
    public float speed = 1.0f;   
	private Light flash;
    private float baseIntensity;	
	
    private void Start()
    {
		this.flash = GetComponent<Light>();
		this.baseIntensity = flash.intensity;
    }

    private void FixedUpdate()
    {
        if (pulsing)
        {
            flash.intensity = Mathf.Clamp(baseIntensity + amplitude * Mathf.Sin(speed * Time.time + shift), 0, 8);            
        }
    }
}
