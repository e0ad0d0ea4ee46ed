/*
 * One pip per result slot. It pops in after a delay staggered by pipNum, then each frame mirrors
 * Score.GetResult(pipNum) as the empty, full or fail sprite, playing a punch animation once when
 * it leaves empty.
 */
using DG.Tweening;
using UnityEngine;

public class CashPip : MonoBehaviour
{
    public int pipNum;
    public Sprite emptySprite;
    public Sprite fullSprite;
    public Sprite failSprite;

    private SpriteRenderer rend;
    private float showtime;

    void Start()
    {
        rend = GetComponent<SpriteRenderer>();
        rend.sprite = emptySprite;
        rend.enabled = false;
        // Measured from this pip's Start, so pip 0 appears 6.5 s later and pip 3 at 6.8 s.
        showtime = Time.time + 6.5f + pipNum * 0.1f;
    }

    void Update()
    {
        if ((rend.enabled == false) && (Time.time > showtime))
        {
            ShowPip();
        }

        switch (Score.GetResult(pipNum))
        {
            case Score.ResultType.None:
                {
                    rend.sprite = emptySprite;
                }
                break;

            case Score.ResultType.Success:
                {
                    // The punch runs only on the frame the result first changes; afterwards the
                    // sprite is no longer emptySprite.
                    if (rend.sprite == emptySprite)
                    {
                        rend.sortingOrder = 10001 + pipNum;     // hack to make check pop above other pips
                        transform.DOPunchScale(Vector3.one * 0.6f, 1.75f, 10, 0.5f);
                        transform.DOPunchRotation(new Vector3(0, 0, 20), 1.0f, 10, 0.8f);
                    }
                    rend.sprite = fullSprite;
                }
                break;

            case Score.ResultType.Failure:
                {
                    if (rend.sprite == emptySprite)
                    {
                        rend.sortingOrder = 10001 + pipNum;     // hack to make check pop above other pips
                        transform.DOPunchScale(Vector3.one * 0.4f, 0.85f, 5, 0.4f);
                    }
                    rend.sprite = failSprite;
                }
                break;
        }
    }

    private void ShowPip()
    {
        rend.enabled = true;
        transform.localScale = Vector3.zero;
        transform.DOScale(Vector3.one, 0.2f).SetEase(Ease.OutBack);
    }
}
