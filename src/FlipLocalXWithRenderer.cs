/*
 * Mirrors this object's local x to match a SpriteRenderer's flipX. It uses the x recorded in Start
 * as the unflipped position, so a child at x 0.3 moves to -0.3 when the sprite flips.
 */
using UnityEngine;

public class FlipLocalXWithRenderer : MonoBehaviour
{
    public SpriteRenderer rendToFollow;
    private float origX;

    void Start()
    {
        origX = transform.localPosition.x;
    }

    void Update()
    {
        if (rendToFollow.flipX)
        {
            transform.localPosition = new Vector3(-origX, transform.localPosition.y, transform.localPosition.z);
        }else
        {
            transform.localPosition = new Vector3(origX, transform.localPosition.y, transform.localPosition.z);
        }
    }
}
