using UnityEngine;

public class RandomStartPos : MonoBehaviour
{
	public float xrange = 9.0f;
	public float yrange = 5.0f;
	public float minDistFromOrigin = 4.5f;
	public Vector2 origin;

	float DistanceToOrigin()
	{
		return Vector2.Distance(transform.position, origin);
	}

	// Start is called before the first frame update
	void Start()
    {
		// Up to 40 random spots are tried; if none is at least minDistFromOrigin away, the last
		// one is kept even though it is too close.
		int tries = 0;
		do {
			// set the position to a random spot on the board
			transform.position = new Vector3(Random.Range(-xrange, xrange), Random.Range(-yrange, yrange), 0.0f);
			tries++;
		} while (DistanceToOrigin() < minDistFromOrigin && tries < 40);
	}
}
