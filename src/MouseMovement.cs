/*
 * Click-to-move control. A left click sets a target clamped to the play area and shows a marker
 * there. Each frame the object steers TopDownMovement toward the target with a walking wiggle and
 * step sounds. Within ArrivalRadius it stops, hides the marker and resets the body.
 */
using ScrambleKit;
using UnityEngine;
using UnityEngine.UI;

public class MouseMovement : MonoBehaviour
{
    public FXTrigger stepFX;
    public Transform targetX;
    public Transform bodyToWiggle;
    public float wiggleHz = 2.0f;
    public float wiggleScale = 0.1f;
    public float ArrivalRadius = 0.05f;

    private TopDownMovement move;
    private Vector2 moveToPos;
    private bool wigglingUp;

    void Start()
    {
        move = GetComponent<TopDownMovement>();
        // The target starts at the current position, so the player stands still until the first
        // click.
        moveToPos = transform.position;
    }

    Vector2 ClampToGameplayArea(Vector2 raw)
    {
        // Play area bounds are plus or minus 10.67 by plus or minus 6 world units.
        float clampX = Mathf.Clamp(raw.x, -10.67f, 10.67f);
        float clampY = Mathf.Clamp(raw.y, -6f, 6f);
        return new Vector2(clampX, clampY);
    }

    void WalkWiggle()
    {
        // A step sound fires on each sign change of the squash, twice per wiggle cycle.
        float wiggleSquash = Mathf.Sin(Time.time * wiggleHz * 2 * Mathf.PI);
        bodyToWiggle.localScale = new Vector3(1f + wiggleSquash * wiggleScale, 1f - wiggleSquash * wiggleScale, 1f);
        
        // Twice the squash frequency, so the body tilts through two full swings per squash cycle.
        float wiggleTilt = Mathf.Sin(2 * Time.time * wiggleHz * 2 * Mathf.PI);
        bodyToWiggle.localEulerAngles = new Vector3(0f, 0f, wiggleTilt * 2f);

        // wigglingUp stores the last squash sign. With wiggleHz 2 the sign changes four times a
        // second, so stepFX fires four times a second.
        if (wiggleSquash > 0 && !wigglingUp)
        {
            wigglingUp = true;
            stepFX.Trigger(transform);
        }
        else if (wiggleSquash < 0 && wigglingUp)
        {
            wigglingUp = false;
            stepFX.Trigger(transform);
        }
    }

    void ResetWiggle()
    {
        bodyToWiggle.localScale = new Vector3(1f, 1f, 1f);
        bodyToWiggle.localEulerAngles = new Vector3(0f, 0f, 0f);
    }

    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            // ScreenToWorldPoint returns a Vector3; converting it to Vector2 drops z before
            // clamping.
            moveToPos = ClampToGameplayArea(Camera.main.ScreenToWorldPoint(Input.mousePosition));
            targetX.gameObject.SetActive(true);
            targetX.position = moveToPos;
        }

        if (Vector2.Distance(transform.position, moveToPos) < ArrivalRadius)
        {
            move.moveDir = Vector2.zero;
            targetX.gameObject.SetActive(false);
            ResetWiggle();
        }
        else
        {
            move.moveDir = (moveToPos - (Vector2)transform.position).normalized;
            WalkWiggle();
        }
    }
}
