using UnityEngine;

public class Player : MonoBehaviour
{
    // for ghost tailing, allow snapshotting a target and discpenses with findgameobject
    public static Transform playerTransform;

    void Start()
    {
        playerTransform = transform;
    }
}
