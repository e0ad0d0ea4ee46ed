/*
 * Starts the object at scale zero, pops it in after showDelay and destroys it showDuration seconds
 * later, 4 s after Start with the defaults.
 */
using DG.Tweening;
using UnityEngine;

public class Instructions : MonoBehaviour
{
    public float showDelay = 2.0f;
    public float showDuration = 2.0f;

    // Start is called before the first frame update
    void Start()
    {
        transform.localScale = Vector3.zero;
        Invoke("ShowInstruction", showDelay);
        Invoke("RemoveInstructions", showDelay+showDuration);
    }

    void ShowInstruction()
    {
        transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
    }

    void RemoveInstructions()
    {
        Destroy(this.gameObject);
    }
}
