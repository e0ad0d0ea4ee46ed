/*
 * The delivery truck where the player cashes in and restocks. Touching it with Cash scores,
 * animates the boss and, unless the game is over, gives the player Pizza and spawns a ghost, plus
 * a customer if one was served. Touching it empty-handed after a theft restocks the same way.
 */
using DG.Tweening;
using ScrambleKit;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AITruck : MonoBehaviour
{
    public ScrambleKit.FXTrigger scoreFX;
    public ScrambleKit.FXTrigger replacementPizzaFX;
    public Transform boss;
    public Transform customerPrefab;
    public Transform ghostPrefab;

    private void ScoreCash(Cargo playerCargo)
    {
        scoreFX.Trigger(transform);
        boss.DOLocalMoveY(0.5f, 0.5f).SetEase(Ease.InOutCubic).SetLoops(2, LoopType.Yoyo);
        boss.DOPunchRotation(new Vector3(0, 0, 30), 1.2f, 20, 1.0f);
        Score.ScoreCash();
        if (Score.GameFinished())
        {
            // At game end the player is left empty-handed, so no more pizza, ghosts or customers
            // are produced.
            playerCargo.type = Cargo.ItemType.None;
        }
        else
        {
            // Delayed 0.6 s so the pizza effect plays after the score effect.
            Invoke("NewPizzaFX", 0.6f);
            playerCargo.type = Cargo.ItemType.Pizza;
            Instantiate(ghostPrefab);
            if (AICustomer.newCustomerNeeded)
            {
                Instantiate(customerPrefab);
            }

        }
    }

    private void NewPizzaFX()
    {
        replacementPizzaFX.Trigger(transform);
    }

    private void ReplaceStolenPizza(Cargo playerCargo)
    {
        if (Score.GameFinished())
        {
            return;
        }
        replacementPizzaFX.Trigger(transform);
        boss.DOLocalRotate(new Vector3(0, 0, 60), 0.6f).SetEase(Ease.InCubic).SetLoops(2, LoopType.Yoyo);
        playerCargo.type = Cargo.ItemType.Pizza;
        Instantiate(ghostPrefab);
        if (AICustomer.newCustomerNeeded)
        {
            Instantiate(customerPrefab);
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.CompareTag("Player"))
        {
            Cargo playerCargo = other.gameObject.GetComponent<Cargo>();
            if (playerCargo.type == Cargo.ItemType.Cash)
            {
                ScoreCash(playerCargo);
            }
            // Not an else-if: ScoreCash sets None only when the game is finished, and
            // ReplaceStolenPizza then returns at once, so a finished game never restocks.
            if (playerCargo.type == Cargo.ItemType.None)
            {
                ReplaceStolenPizza(playerCargo);
            }
        }
    }
}
