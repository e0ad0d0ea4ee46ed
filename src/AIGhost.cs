/*
 * A ghost run by a state machine. It starts asleep and invisible and wakes when the player comes
 * near. It stalks the player, and in lunge range it telegraphs by squashing and drifting back,
 * then lunges at a fixed point past the player, recovers and stalks again; if the player gets too
 * far away it wanders to random points. EnterState applies speed, facing and tween settings and
 * records the state, while Update steers through TopDownMovement.moveDir and picks transitions.
 * Once its Cargo holds anything it taunts: it disables its colliders, orbits the player fast, then
 * flees and destroys itself.
 */
using DG.Tweening;
using ScrambleKit;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AIGhost : MonoBehaviour
{
    public ScrambleKit.FXTrigger wakeFX;
    public ScrambleKit.FXTrigger lungeFX;

    public Collider2D bodyCollider;
    public Collider2D triggerCollider;

    /// <summary>
    /// With the defaults a ghost woken at under 3.8 may still be outside lunge range (3.25) and
    /// stalks closer; stalking gives way to wandering beyond 5.0.
    /// </summary>
    public float wakeupDistance = 3.8f;
    public float lungeDistance = 3.25f;
    public float stalkingDistance = 5.0f;
    public float telegraphTime = 0.6f;
    public float recoverTime = 0.8f;
    public float tauntTime = 4.0f;
    public float baseSpeed = 4.0f;
    public float lungeSpeed = 6.0f;
    public float teleSpeed = 0.5f;
    public float tauntSpeed = 20f;

    private Cargo cargo;
    /// <summary>
    /// Both are absolute Time.time deadlines set on entering Telegraphing and Taunting.
    /// </summary>
    private float telegraphUntil;
    private float tauntUntil;
    /// <summary>
    /// Time the current target was chosen; it drives the 2.5 s lunge failsafe, the 9 s wander
    /// timeout and the recoverTime countdown.
    /// </summary>
    private float lastTargetTime;
    private ScrambleKit.TopDownMovement move;
    private FlipTowardPlayer flipper;
    private Vector2 moveToPos;
    private Vector2 recoverPos;
    private SpriteRenderer rend;

    public enum State { Asleep, Stalking, Telegraphing, Lunge, Wander, Recovering, Taunting };
    private State state;

    // Start is called before the first frame update
    void Start()
    {
        move = GetComponent<ScrambleKit.TopDownMovement>();
        rend = GetComponent<SpriteRenderer>();
        flipper = GetComponent<FlipTowardPlayer>();
        cargo = GetComponent<Cargo>();
        EnterState(State.Asleep);
    }

    /// <summary>
    /// Both targets lie on the ghost-to-player line at the start of telegraphing, so the lunge does
    /// not track later player movement. With lungeDistance 3.25 the lunge point is 4.875 units out
    /// and the recover point 9.75 units out, both past a player who was under 3.25 away.
    /// </summary>
    void ChooseLungeTarget()
    {
        lastTargetTime = Time.time;
        var dir = ((Vector2)(Player.playerTransform.position - transform.position).normalized);
        moveToPos = (Vector2)transform.position + dir * (1.5f*lungeDistance);
        recoverPos = (Vector2)transform.position + dir * (3.0f*lungeDistance);
    }

    /// <summary>
    /// Recovery continues along the lunge line to recoverPos; resetting lastTargetTime starts the
    /// recoverTime countdown.
    /// </summary>
    void ChooseRecoverTarget()
    {
        lastTargetTime = Time.time;
        moveToPos = recoverPos;
    }

    void ChooseWanderTarget()
    {
        lastTargetTime = Time.time;
        // Random point in x from -9 to 9 and y from -5 to 5 world units, not checked against the
        // player's position.
        moveToPos = new Vector2(UnityEngine.Random.Range(-9.0f, 9.0f), UnityEngine.Random.Range(-5.0f, 5.0f));
    }

    void WakeUp()
    {
        rend.enabled = true;
        wakeFX.Trigger(transform);
    }

    bool PlayerClose()
    {
        return Vector2.Distance(transform.position, Player.playerTransform.position) < wakeupDistance;
    }

    /// <summary>
    /// Only entry actions run, and none undo the previous state's settings, so a tween or collider
    /// change stays until a later case overrides it. For example, the telegraph squash lasts until
    /// Lunge scales back to one.
    /// </summary>
    public void EnterState(State newState)
    {
        switch (newState)
        {
            case State.Asleep:
                {
                    rend.enabled = false;
                    flipper.enabled = true;
                }
                break;

            case State.Stalking:
                {
                    flipper.enabled = true;
                    move.speedLimit = baseSpeed;
                }
                break;

            case State.Telegraphing:
                {
                    // Faces the player once at the start of the windup, then disables the flipper
                    // so facing stays locked through the telegraph and lunge.
                    flipper.Flip();
                    flipper.enabled = false;
                    move.speedLimit = teleSpeed;
                    // The squash reaches 1.5 by 0.5 at 80% of telegraphTime, before the lunge
                    // begins.
                    transform.DOScale(new Vector3(1.5f, 0.5f, 1f), telegraphTime * 0.8f).SetEase(Ease.InQuad);

                    telegraphUntil = Time.time + telegraphTime;
                    ChooseLungeTarget();
                }
                break;

            case State.Lunge:
                {
                    flipper.enabled = false;
                    move.speedLimit = lungeSpeed;
                    transform.DOScale(Vector3.one, 0.06f).SetEase(Ease.InCubic);
                    lungeFX.Trigger(transform);
                }
                break;

            case State.Wander:
                {
                    flipper.enabled = true;
                    move.speedLimit = baseSpeed;
                    ChooseWanderTarget();
                }
                break;

            case State.Recovering:
                {
                    flipper.enabled = false;
                    move.speedLimit = teleSpeed;
                    transform.DOScale(new Vector3(0.75f, 1.25f, 1f), 0.2f*recoverTime).SetEase(Ease.OutQuad);
                    // Tilt follows the current facing: flipX true tilts -10 degrees, false tilts
                    // +10.
                    var sign = rend.flipX ? -1 : 1;
                    transform.DORotate(new Vector3(0, 0, sign*10), 0.1f).SetEase(Ease.InQuad);
                    ChooseRecoverTarget();
                }
                break;

            case State.Taunting:
                {
                    flipper.enabled = true;
                    // With both colliders off, the taunting ghost can no longer touch or be
                    // touched by the player.
                    bodyCollider.enabled = false;
                    triggerCollider.enabled = false;
                    move.speedLimit = tauntSpeed;
                    // At 50 times the speed limit (1000 with the default 20), acceleration and
                    // deceleration make direction changes nearly instant, which the orbit steering
                    // relies on.
                    move.moveAcceleration = tauntSpeed * 50f;
                    move.stopDeceleration = tauntSpeed * 50f;
                    tauntUntil = Time.time + tauntTime;
                    // 18 yoyo loops of 0.175 s last 3.15 s, which ends before the default 4 s
                    // taunt.
                    transform.DOScale(new Vector3(1.3f, 0.7f, 1f), 0.175f).SetEase(Ease.InCubic).SetLoops(18, LoopType.Yoyo);
                }
                break;
        }
        state = newState;
    }

    public void Update()
    {
        // Any cargo, such as one set after a steal from the player, overrides the current state;
        // the return skips steering for that frame.
        if (cargo.type != Cargo.ItemType.None)
        {
            if (state != State.Taunting)
            {
                EnterState(State.Taunting);
                return;
            }
        }

        switch (state)
        {
            case State.Asleep:
                {
                    if (PlayerClose())
                    {
                        WakeUp();
                        EnterState(State.Stalking);
                    }
                    // Runs even on the wake frame, so the ghost only starts moving the frame after
                    // Stalking begins.
                    move.moveDir = Vector2.zero;
                }
                break;

            case State.Stalking:
                {
                    if (Vector2.Distance(transform.position, Player.playerTransform.position) < lungeDistance)
                    {
                        EnterState(State.Telegraphing);
                        break;
                    }

                    if (Vector2.Distance(transform.position, Player.playerTransform.position) > stalkingDistance)
                    {
                        EnterState(State.Wander);
                        break;
                    }

                    move.moveDir = ((Vector2)(Player.playerTransform.position - transform.position).normalized);
                }
                break;

            case State.Telegraphing:
                {
                    if (Time.time > telegraphUntil)
                    {
                        EnterState(State.Lunge);
                    }
                    // The minus sign makes the ghost creep away from the lunge target at
                    // teleSpeed, a windup before it springs forward.
                    move.moveDir = -(moveToPos - (Vector2)transform.position).normalized;
                }
                break;

            case State.Lunge:
                {
                    // lastTargetTime was set when telegraphing began, so the 2.5 s includes the
                    // telegraph. If the 0.1 unit arrival check is never met, the ghost gives up
                    // and stalks again.
                    if (Time.time > lastTargetTime + 2.5f)
                    {
                        // failsafe recover
                        EnterState(State.Stalking);
                        break;
                    }

                    if (Vector2.Distance(transform.position, moveToPos) < 0.1f)
                    {
                        EnterState(State.Recovering);
                        break;
                    }

                    move.moveDir = (moveToPos - (Vector2)transform.position).normalized;
                }
                break;

            case State.Wander:
                {
                    // ChooseWanderTarget resets lastTargetTime, so the 9 s limit restarts with
                    // each new wander point.
                    if (Vector2.Distance(transform.position, Player.playerTransform.position) < stalkingDistance || Time.time > lastTargetTime + 9.0f)
                    {
                        EnterState(State.Stalking);
                        break;
                    }

                    if (Vector2.Distance(transform.position, moveToPos) < 0.1f)
                    {
                        ChooseWanderTarget();
                        break;
                    }

                    move.moveDir = (moveToPos - (Vector2)transform.position).normalized;
                }
                break;

            case State.Recovering:
                {
                    // Recovery lasts recoverTime after ChooseRecoverTarget; then scale and
                    // rotation tween back to normal before stalking resumes.
                    if (Time.time > lastTargetTime + recoverTime)
                    {
                        transform.DOScale(Vector3.one, 0.04f).SetEase(Ease.InCubic);
                        transform.DORotate(new Vector3(0, 0, 0), 0.05f).SetEase(Ease.OutQuad);
                        EnterState(State.Stalking);
                        break;
                    }
                    move.moveDir = (recoverPos - (Vector2)transform.position).normalized;
                }
                break;

            case State.Taunting:
                {
                    /*
                    This is an ugly approach but it creates a sliding orbital horizon while the ghost ZIPS up back and forth
                    Steering behaviors should respect speedLimit independently of forces, but instead we're smuggling it in.
                    */
                    if (Time.time > tauntUntil)
                    {
                        // After the taunt the ghost steers straight away from the player, and is
                        // destroyed only on a frame when it is more than 10 units away.
                        if (Vector2.Distance(transform.position, Player.playerTransform.position) > 10.0f)
                        {
                            Destroy(this.gameObject);
                        }
                        move.moveDir = ((Vector2)(transform.position - Player.playerTransform.position).normalized);
                        break;
                    }

                    // The orbit radius is 0.8 times lungeDistance (2.6 with defaults). The offset
                    // is positive inside the radius, pushing outward, and negative outside it,
                    // pulling inward. For example, at 4.0 units it is -1.4, so the steering mixes
                    // -1.4 radial with 1 tangential.
                    float orbitOffsetDist =0.8f*lungeDistance - Vector2.Distance(transform.position, Player.playerTransform.position);

                    Vector2 dirRadial = ((Vector2)(transform.position - Player.playerTransform.position).normalized);
                    // The radial direction rotated 90 degrees counterclockwise, so the ghost
                    // circles the player counterclockwise.
                    Vector2 dirTangent = new Vector2(-dirRadial.y, dirRadial.x);
                    move.moveDir = (dirRadial*orbitOffsetDist + dirTangent).normalized;
                }
                break;
        }
    }
}
