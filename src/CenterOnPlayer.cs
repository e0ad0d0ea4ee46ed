using UnityEngine;

/// <summary>
/// Follows Player.playerTransform, so it tracks whatever target Finale sets.
/// </summary>
public class CenterOnPlayer : MonoBehaviour
{
    public Vector3 offset;
    // Start is called before the first frame update
    void Start()
    {
        transform.position = Player.playerTransform.position + offset;
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = Player.playerTransform.position + offset;
    }
}
