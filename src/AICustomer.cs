/*
 * A customer that trades with the player. While it holds Cash it faces the player. When the player
 * touches it carrying Pizza, the player gets Cash and the customer gets Pizza, plays its eating
 * effect, swaps to the eating sprite and steps aside. The same touch sets the static
 * newCustomerNeeded flag that AITruck reads when spawning. Once it holds Pizza it faces away from
 * the player and destroys itself when the player is disappearAfterEatingDistance or more away.
 */
using DG.Tweening;
using ScrambleKit;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AICustomer : MonoBehaviour
{
    public ScrambleKit.FXTrigger eatingFX;
    /// <summary>
    /// Static, so every customer shares it: each customer's Start resets it to false, and a
    /// delivery sets it true so the truck spawns a replacement.
    /// </summary>
    public static bool newCustomerNeeded = false;
    public float disappearAfterEatingDistance = 6.0f;
    /// <summary>
    /// Dead zone in world units: while the player's x is within plus or minus this of the
    /// customer's x, flipX keeps its current value, which avoids flicker when the player is
    /// directly above or below.
    /// </summary>
    public float flipThreshold = 0.1f;
    public Sprite eatingSprite;
    private Cargo cargo;
    private SpriteRenderer rend;

    void Start()
    {
        newCustomerNeeded = false;
        cargo = GetComponent<Cargo>();
        rend = GetComponent<SpriteRenderer>();
    }

    private void FlipTowardPlayer()
    {
        if (Player.playerTransform.position.x > transform.position.x + flipThreshold)
        {
            rend.flipX = false;
        }
        else if (Player.playerTransform.position.x < transform.position.x - flipThreshold)
        {
            rend.flipX = true;
        }
    }

    /// <summary>
    /// Same tests as FlipTowardPlayer with the flipX values swapped, so the eaten customer turns
    /// its back on the player.
    /// </summary>
    private void FlipAwayFromPlayer()
    {
        if (Player.playerTransform.position.x > transform.position.x + flipThreshold)
        {
            rend.flipX = true;
        }
        else if (Player.playerTransform.position.x < transform.position.x - flipThreshold)
        {
            rend.flipX = false;
        }
    }

    private bool AtDisappearDistance()
    {
        // Measured from the player, so with the default 6.0 a customer 5.9 units away stays and
        // one 6.0 away is destroyed.
        return Vector2.Distance(Player.playerTransform.position, transform.position) >= disappearAfterEatingDistance;
    }

    void Update()
    {
        if (cargo.type == Cargo.ItemType.Pizza)
        {
            FlipAwayFromPlayer();
            if (AtDisappearDistance())
            {
                Destroy(this.gameObject);
            }
        }
        else if (cargo.type == Cargo.ItemType.Cash)
        {
            FlipTowardPlayer();
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        // If already eaten, don't allow trigger again.
        if (cargo.type == Cargo.ItemType.Pizza)
        {
            return;
        }

        if (other.gameObject.CompareTag("Player") && cargo.type == Cargo.ItemType.Cash)
        {
            Cargo playerCargo = other.gameObject.GetComponent<Cargo>();
            if (playerCargo.type == Cargo.ItemType.Pizza)
            {
                newCustomerNeeded = true;
                playerCargo.type = Cargo.ItemType.Cash;
                cargo.type = Cargo.ItemType.Pizza;
                eatingFX.Trigger(transform);
                rend.sprite = eatingSprite;

                // step out of the way we're eating
                float dirSign = Mathf.Sign(transform.position.x - Player.playerTransform.position.x);
                // dirSign is +1 when the customer is right of the player or level with it, because
                // Mathf.Sign(0) returns 1, so the 0.75 unit step always increases the horizontal
                // gap.
                transform.position += new Vector3(dirSign * 0.75f, 0f, 0f);
            }
        }
    }
}
