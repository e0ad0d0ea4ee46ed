/*
 * Waits for Score.GameFinished, then schedules the end sequence once. The darkness is removed at
 * once, the scoreboard grows and moves to the origin from 0.5 s, Player.playerTransform switches
 * to fakePlayer at 2 s and the buttons appear at 3 s. This object keeps spinning every frame after
 * that.
 */
using DG.Tweening;
using ScrambleKit;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Finale : MonoBehaviour
{
    public Transform scoreBoard;
    public Transform sightLine;
    public GameObject buttonGroup;
    public Transform fakePlayer;
    private bool launched = false;

    private void GrowScoreBoard()
    {
        scoreBoard.DOScale(3f, 1.8f).SetEase(Ease.InQuad);
        scoreBoard.DOMove(Vector3.zero, 1.0f);
    }

    private void RemoveDarkness()
    {
        sightLine.DOScale(8f, 5.0f);
    }

    private void SetFakePlayer()
    {
        // Every script that reads Player.playerTransform, such as ghosts, customers and flippers,
        // follows fakePlayer from here on.
        Player.playerTransform = fakePlayer;
    }

    private void ShowButtonGroup()
    {
        buttonGroup.SetActive(true);
    }

    void Spin()
    {
        // Spins 20 degrees per second, independent of frame rate.
        transform.eulerAngles += new Vector3(0, 0, 20) * Time.deltaTime;
    }

    void Update()
    {
        if (!Score.GameFinished())
        {
            return;
        }

        if (!launched)
        {
            launched = true;
            Invoke("GrowScoreBoard", 0.5f);
            Invoke("RemoveDarkness", 0f);
            Invoke("SetFakePlayer", 2f);
            Invoke("ShowButtonGroup", 3f);
        }

        Spin();
    }

    public void OnClickReplay()
    {
        // All running tweens are killed without completing before the scene reloads.
        DG.Tweening.DOTween.KillAll(false);
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void OnClickQuit()
    {
        Application.Quit();
    }
}
