/*
 * Pulses the object's scale around its size at Start, at wobbleHz cycles per second.
 */
using UnityEngine;

public class SightWobble : MonoBehaviour
{
	public Vector3 origScale;
	public float wobbleHz = 1.2f;
	public float scaleAmount = 0.1f;

	void Start()
    {
        origScale = transform.localScale;
	}

    // Update is called once per frame
    void Update()
    {
		// With scaleAmount 0.1, the factor swings from 0.9 to 1.1.
		float scaleMod = Mathf.Sin(Time.time * wobbleHz * 2.0f * Mathf.PI) * scaleAmount + 1.0f;
		transform.localScale = origScale * scaleMod;
	}
}
