/*
 * Records success or failure for a run of twelve pizzas in static fields, so any script can read
 * them without an instance. Start resets every slot to None, and each score call fills the next
 * slot in order.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Score : MonoBehaviour
{
    // stores whether last game was successful
    // 0 - havent played yet
    // 1 - successful
    // 2 - unsuccessful

    public enum ResultType
    {
        None,
        Success,
        Failure
    }

    static ResultType[] results;
    static int nextPizza;

    public static bool GameFinished()
    {
        return nextPizza == 12;
    }

    public static ResultType GetResult(int pizzaNum)
    {
        // Pizza numbers are one-based: pizza 1 reads index 0, and pizza 12 reads index 11.
        return results[pizzaNum - 1];
    }

    public static void ScoreCash()
    {
        results[nextPizza] = ResultType.Success;
        nextPizza++;
    }

    public static void ScoreFail()
    {
        results[nextPizza] = ResultType.Failure;
        nextPizza++;
    }

    void Start()
    {
        ResetResults();
    }
    void ResetResults()
    {
        results = new ResultType[12];
        for (int i = 0; i < results.Length; i++)
        {
            results[i] = ResultType.None;
        }
        nextPizza = 0;
    }
}
