/*
 * When the player touches an object tagged Enemy while carrying anything, the cargo passes to that
 * object through an OnStoleFromPlayer message. The player's cargo becomes None, a failure is
 * scored and the death effect plays. Empty-handed touches are ignored.
 */
using ScrambleKit;
using UnityEngine;

public class PlayerDeath : MonoBehaviour
{
    public FXTrigger deathFX;
    public Transform corposePrefab;

    private Cargo cargo;

    void Start()
    {
        cargo = GetComponent<Cargo>();
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (cargo.type == Cargo.ItemType.None)
        {
            return;
        }

        if (other.CompareTag("Enemy"))
        {
            // Sent before cargo is cleared, because the message carries the current type.
            other.gameObject.SendMessage("OnStoleFromPlayer", cargo.type);
            cargo.type = Cargo.ItemType.None;
            Score.ScoreFail();
            deathFX.Trigger(transform);
        }
    }
}
