/*
 * Holds what an actor carries, None, Pizza or Cash, starting from startingType. Each frame it
 * activates only the matching child object, so other scripts just set type and the visuals follow.
 */
using UnityEngine;

public class Cargo : MonoBehaviour
{
    public ItemType type;
    public ItemType startingType;
    public enum ItemType {  None, Pizza, Cash };
    public GameObject pizzaObj;
    public GameObject cashObj;

    void Start()
    {
        type = startingType;   
    }

    void Update()
    {
        if (type == ItemType.None)
        {
            pizzaObj.SetActive(false);
            cashObj.SetActive(false);
        }
        else if (type == ItemType.Pizza)
        {
            pizzaObj.SetActive(true);
            cashObj.SetActive(false);
        }
        else if (type == ItemType.Cash)
        {
            pizzaObj.SetActive(false);
            cashObj.SetActive(true);
        }
    }
}
