using ScrambleKit;
using UnityEngine;

/// <summary>
/// Monitors a Cargo component and will potentially steal the contents from the player.
/// </summary>
public class GhostGetsPizza : MonoBehaviour
{
    public FXTrigger stealFX;
    public FXTrigger tauntFX;

    private Cargo cargo;

    void Start()
    {
        cargo = GetComponent<Cargo>();
    }

    /// <summary>
    /// Called by name via SendMessage from PlayerDeath, with the stolen cargo type. Setting the
    /// cargo is what drives AIGhost into Taunting.
    /// </summary>
    private void OnStoleFromPlayer(Cargo.ItemType cargoType)
    {
        stealFX.Trigger(transform);
        cargo.type = cargoType;
        Invoke("Taunt", 0.75f);
    }

    private void Taunt()
    {
        tauntFX.Trigger(transform);
    }
}
