/*
 * These tests drive the game only through the start's text commands: the constructor calls
 * Program.Start before every fact so each one begins on a rebuilt scene, and Run sends commands
 * such as click, wait, key, resize and button. The helpers find scene objects by exact name in
 * Engine.scene and read their transform, Cargo or SpriteRenderer, so tests check the game by what
 * the objects show. Some tests also set cargo or call Score directly to skip play they do not
 * need. Parallel runs are turned off because Engine.scene, Score and Time are shared static state
 * that every test rebuilds.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using static System.FormattableString;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of the game, each on a freshly loaded scene that the start builds, driven by the
/// start's own commands; then the rules that the jobs rest on.
/// </summary>
public class JobTests
{
    /// <summary>
    /// Names are matched exactly, so Find returns the first spawned copy when more than one exists.
    /// </summary>
    const string Ghost = "Ghost(Clone)";
    const string Customer = "Customer(Clone)";

    public JobTests()
    {
        Program.Start();
    }

    /// <summary>
    /// Gives null when nothing has the name; At, Load and Look then throw, so tests use Count or
    /// Find == null to check that an object is gone.
    /// </summary>
    static GameObject Find(string name) => Engine.scene.FirstOrDefault(o => o.name == name);

    static int Count(string name) => Engine.scene.Count(o => o.name == name);

    static Vector3 At(string name) => Find(name).transform.position;

    static Cargo Load(string name) => Find(name).GetComponent<Cargo>();

    static SpriteRenderer Look(string name) => Find(name).GetComponent<SpriteRenderer>();

    static float Apart(string a, string b) => Vector2.Distance(At(a), At(b));

    /// <summary>
    /// Invariant keeps the numbers in commands written with a dot, for example "wait 0.5", whatever
    /// the machine's culture.
    /// </summary>
    static string Run(FormattableString command) => Program.Run(Invariant(command));

    static void Near(float x, float y, Vector3 p)
    {
        // Compares only x and y, each within 0.001; z is ignored.
        Assert.True(Math.Abs(p.x - x) < 1e-3f && Math.Abs(p.y - y) < 1e-3f, Invariant($"({p.x}, {p.y}) is not ({x}, {y})"));
    }

    static void Place(string name, float x, float y)
    {
        Find(name).transform.position = new Vector3(x, y, 0f);
    }

    /// <summary>
    /// Clicks there and waits until the player has had time to arrive.
    /// </summary>
    static void Walk(float x, float y)
    {
        // The travel time assumes 5 units per second plus a 0.3 s margin: from the origin to (4,
        // 0) it waits 4 / 5 + 0.3 = 1.1 s.
        float seconds = Vector2.Distance(At("Player"), new Vector2(x, y)) / 5f + 0.3f;
        Run($"click {x} {y}");
        Run($"wait {seconds}");
    }

    /// <summary>
    /// Runs frames for up to the given seconds and says whether the condition was seen.
    /// </summary>
    static bool Seen(float seconds, Func<bool> condition)
    {
        // Each step runs one 1/60 s frame and then checks, so 2 seconds gives about 120 checks. It
        // stops on the first true, which leaves the scene at that frame.
        for (float t = 0f; t < seconds; t += 1f / 60f)
        {
            Run($"wait {1f / 60f}");
            if (condition())
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Reads the private field state by reflection; if that field is renamed, GetField gives null
    /// and this throws.
    /// </summary>
    static AIGhost.State State(string ghost) => (AIGhost.State)typeof(AIGhost).GetField("state", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Find(ghost).GetComponent<AIGhost>());

    /// <summary>
    /// Keeps the ghost and the customer away from the path a test walks.
    /// </summary>
    static void Clear(float ghostX = -9f, float ghostY = -5f, float customerX = 6f, float customerY = 0f)
    {
        // The defaults put the ghost at (-9, -5) and the customer at (6, 0); Deliver relies on the
        // customer starting at x 6.
        Place(Ghost, ghostX, ghostY);
        Place(Customer, customerX, customerY);
    }

    /// <summary>
    /// Plays the twelfth round: eleven are scored, then the player cashes in at the truck.
    /// </summary>
    static void Finish()
    {
        Clear();
        // Eleven scored rounds make the cash-in below the twelfth, the round after which
        // GameFinished turns true.
        for (int i = 0; i < 11; i++)
        {
            Score.ScoreCash();
        }
        Walk(0f, 3f);
        // Setting the cargo directly skips a delivery; clicking the origin then cashes in, as in
        // CashIn.
        Load("Player").type = Cargo.ItemType.Cash;
        Run($"click 0 0");
        Assert.True(Seen(2f, Score.GameFinished));
    }

    [Fact]
    public void SceneStart()
    {
        Assert.Equal(Cargo.ItemType.Pizza, Load("Player").type);
        Assert.Equal(0f, At("Player").magnitude);
        Assert.Equal(Cargo.ItemType.Cash, Load(Customer).type);
        Assert.True(At(Customer).magnitude >= 4.5f && At(Ghost).magnitude >= 4.5f);
        Assert.False(Look(Ghost).enabled);
        // The instructions are still at full scale after 2.3 s and gone by 4.1 s. No pips show at
        // 6.4 s, and twelve empty ones show at 7.9 s.
        Run($"wait 2.3");
        Assert.Equal(1f, Find("Instructions").transform.localScale.x, 2);
        Run($"wait 1.8");
        Assert.Null(Find("Instructions"));
        Run($"wait 2.3");
        Assert.DoesNotContain("pip_", Program.Show());
        Run($"wait 1.5");
        Assert.Equal(12, Program.Show().Split('\n').Count(l => l.Contains("pip_empty")));
        Assert.Equal(At("Player"), At("Darkness"));
        float scale = Find("Darkness").transform.localScale.x;
        Run($"wait 0.2");
        Assert.NotEqual(scale, Find("Darkness").transform.localScale.x);
    }

    [Fact]
    public void WalkByClick()
    {
        Clear();
        Run($"click 3 2");
        Near(3f, 2f, At("Target"));
        Run($"wait 0.2");
        // The body's scale moves away from 1 while the player walks.
        Assert.NotEqual(1f, Find("Body").transform.localScale.x);
        Assert.True(Count("StepFX(Clone)") > 0);
        Run($"wait 1");
        Assert.True(Vector2.Distance(At("Player"), new Vector2(3f, 2f)) < 0.05f);
        Assert.False(Find("Target").activeSelf);
        // A click far outside the field puts the target at the clamped point (10.67, -6).
        Run($"click 30 -30");
        Near(10.67f, -6f, At("Target"));
    }

    [Fact]
    public void Deliver()
    {
        Clear();
        // Holding cash, the player gets nothing from the customer, who stays at x 6. With a pizza,
        // the customer faces the player, swaps pizza for cash, starts eating and moves to 6.75.
        // Walking away then removes the customer.
        Walk(4f, 0f);
        Load("Player").type = Cargo.ItemType.Cash;
        Walk(5.3f, 0f);
        Assert.Equal(Cargo.ItemType.Cash, Load(Customer).type);
        Assert.Equal(6f, At(Customer).x);
        Walk(4f, 0f);
        Load("Player").type = Cargo.ItemType.Pizza;
        Assert.True(Look(Customer).flipX);
        Walk(5.3f, 0f);
        Assert.Equal(Cargo.ItemType.Cash, Load("Player").type);
        Assert.Equal(Cargo.ItemType.Pizza, Load(Customer).type);
        Assert.Equal("customer_eating", Look(Customer).sprite.name);
        Assert.Equal(1, Count("EatingFX(Clone)"));
        Assert.Equal(6.75f, At(Customer).x);
        Assert.False(Look(Customer).flipX);
        Walk(0f, 3f);
        Assert.Equal(0, Count(Customer));
    }

    [Fact]
    public void CashIn()
    {
        Clear();
        // Reaching the customer swaps the starting pizza for cash. Clicking the origin then scores
        // round 1 as a success, refills the pizza, shows PizzaFX within 0.7 s, moves the boss and
        // pip 1, adds a second ghost and brings a new customer with cash.
        Walk(5.3f, 0f);
        Run($"click 0 0");
        Assert.True(Seen(2f, () => Score.GetResult(1) == Score.ResultType.Success));
        Assert.Equal(Cargo.ItemType.Pizza, Load("Player").type);
        Assert.Equal(0, Count("PizzaFX(Clone)"));
        Assert.True(Seen(0.7f, () => Count("PizzaFX(Clone)") == 1));
        Assert.NotEqual(1f, Find("Boss").transform.localPosition.y);
        Assert.NotEqual(0f, Find("Boss").transform.localEulerAngles.z);
        Assert.Equal("pip_full", Look("Pip1").sprite.name);
        Assert.NotEqual(1f, Find("Pip1").transform.localScale.x);
        Assert.Equal(2, Count(Ghost));
        Assert.Equal(1, Count(Customer));
        Assert.Equal(Cargo.ItemType.Cash, Load(Customer).type);
    }

    [Fact]
    public void GhostHunt()
    {
        Clear(-9f, -5f, -9f, 5f);
        Walk(1.5f, 0f);
        // With no cargo, the ghost can take nothing, so round 1 stays unscored.
        Load("Player").type = Cargo.ItemType.None;
        Place(Ghost, 5f, 0f);
        Run($"wait {1f / 60f}");
        Assert.True(Look(Ghost).enabled);
        Assert.True(Look(Ghost).flipX);
        // The ghost squashes, passes more than 1 unit beyond the player, tilts to -10 degrees and
        // then stalks.
        Assert.True(Seen(1f, () => Find(Ghost).transform.localScale.y < 0.6f));
        Assert.True(Seen(2f, () => At(Ghost).x < At("Player").x - 1f));
        Assert.True(Seen(2f, () => Find(Ghost).transform.eulerAngles.z == -10f));
        Assert.True(Seen(1f, () => State(Ghost) == AIGhost.State.Stalking));
        Assert.Equal(Cargo.ItemType.None, Load(Ghost).type);
        Assert.Equal(Score.ResultType.None, Score.GetResult(1));
        Place(Ghost, -9f, 5f);
        Run($"wait {1f / 60f}");
        Assert.Equal(AIGhost.State.Wander, State(Ghost));
        // Pinning the ghost far away every frame shows that it turns from Wander to Stalking
        // between 8.5 and 9.5 s, however far off it is.
        Func<bool> stalking = () =>
        {
            Place(Ghost, -9f, 5f);
            return State(Ghost) == AIGhost.State.Stalking;
        };
        Assert.False(Seen(8.5f, stalking));
        Assert.True(Seen(1f, stalking));
        float x = At("Player").x + 3f, y = At("Player").y;
        Place(Ghost, x, y);
        Run($"wait {1f / 60f}");
        float lungeFrom = Time.time;
        Assert.True(Seen(3f, () =>
        {
            Place(Ghost, x, y);
            // Stops once the next frame would pass 2.5 s after the ghost was pinned 3 units right
            // of the player.
            return Time.time + 1f / 60f > lungeFrom + 2.5f;
        }));
        Assert.Equal(AIGhost.State.Lunge, State(Ghost));
        // x - 4.875 lies 1.875 units left of the player, and there the ghost is Stalking again.
        Place(Ghost, x - 4.875f, y);
        Run($"wait {1f / 60f}");
        Assert.Equal(AIGhost.State.Stalking, State(Ghost));
    }

    [Fact]
    public void Theft()
    {
        // The ghost waits at (3.5, 0) on the path to (3, 0), so the walk runs into it.
        Clear(3.5f, 0f, -9f, 5f);
        Run($"click 3 0");
        Assert.True(Seen(3f, () => Load("Player").type == Cargo.ItemType.None));
        Assert.Equal(Score.ResultType.Failure, Score.GetResult(1));
        Assert.Equal(1, Count("DeathFX(Clone)"));
        Run($"wait 0.1");
        Assert.Equal("pip_fail", Look("Pip1").sprite.name);
        Assert.Equal(Cargo.ItemType.Pizza, Load(Ghost).type);
        // The multiplier is -1 when the ghost is flipped, so a positive product means the pizza
        // lies on the side the ghost faces.
        Assert.True((Load(Ghost).pizzaObj.transform.position.x - At(Ghost).x) * (Look(Ghost).flipX ? -1f : 1f) > 0f);
        var hunter = Find(Ghost).GetComponent<AIGhost>();
        Assert.False(hunter.bodyCollider.enabled || hunter.triggerCollider.enabled);
        Run($"wait 3");
        // Three seconds after the theft the ghost is 1.5 to 4 units from the player, and it leaves
        // the scene within three more seconds. Walking back to the origin refills the pizza.
        Assert.InRange(Apart(Ghost, "Player"), 1.5f, 4f);
        Assert.True(Seen(3f, () => Find(Ghost) == null));
        Walk(0f, 0f);
        Assert.Equal(Cargo.ItemType.Pizza, Load("Player").type);
        Assert.Equal(1, Count(Ghost));
        Assert.NotEqual(0f, Find("Boss").transform.localEulerAngles.z);
    }

    [Fact]
    public void Finale()
    {
        Finish();
        // After the last cash-in the player holds nothing.
        Assert.Equal(Cargo.ItemType.None, Load("Player").type);
        Run($"wait 1.6");
        Assert.Equal(Vector3.zero, At("ScoreBoard"));
        Assert.True(Find("SightLine").transform.localScale.x > 1.5f);
        Run($"wait 0.6");
        // By 2.2 s Player.playerTransform points at FakePlayer. The Replay button is not there yet
        // and appears by 3.1 s, which is why ReplayAndQuit waits 3.1 s.
        Assert.Equal(Find("FakePlayer").transform, Player.playerTransform);
        Assert.True(Find("Finale").transform.eulerAngles.z > 0f);
        Assert.Equal(Cargo.ItemType.None, Load("Player").type);
        Assert.StartsWith("no Replay button", Run($"button Replay"));
        Run($"wait 0.9");
        Assert.Contains("Replay replay", Program.Show());
        Assert.Contains("Quit quit", Program.Show());
    }

    [Fact]
    public void ReplayAndQuit()
    {
        Finish();
        Run($"wait 3.1");
        Run($"button Replay");
        // Replay restores the starting cargo and position and clears all twelve results.
        Assert.Equal(Cargo.ItemType.Pizza, Load("Player").type);
        Assert.Equal(Vector3.zero, At("Player"));
        Assert.All(Enumerable.Range(1, 12), i => Assert.Equal(Score.ResultType.None, Score.GetResult(i)));
        Finish();
        Run($"wait 3.1");
        Run($"button Quit");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void ReloadKey()
    {
        Clear();
        Score.ScoreFail();
        Walk(3f, 2f);
        // Pressing R resets position, cargo and round 1's result.
        Run($"key R");
        Assert.Equal(Vector3.zero, At("Player"));
        Assert.Equal(Cargo.ItemType.Pizza, Load("Player").type);
        Assert.Equal(Score.ResultType.None, Score.GetResult(1));
    }

    [Fact]
    public void WindowShape()
    {
        // 1024 by 768 has aspect 1.333. A rect of height 0.75 gives 1.333 / 0.75 = 1.778, and 2560
        // by 1080 at width 0.75 gives 2.370 × 0.75 = 1.778. Clicks still reach the same world
        // points either way.
        Assert.Contains("camera rect 0, 0.125, 1, 0.75\n", Run($"resize 1024 768"));
        Run($"click 3 2");
        Near(3f, 2f, At("Target"));
        Assert.Contains("camera rect 0.125, 0, 0.75, 1\n", Run($"resize 2560 1080"));
        Run($"click -4 -5");
        Near(-4f, -5f, At("Target"));
    }

    [Fact]
    public void ScoreKeepsRoundsInOrderAndEndsAfterTwelve()
    {
        Score.ScoreFail();
        Score.ScoreCash();
        Assert.Equal(Score.ResultType.Failure, Score.GetResult(1));
        Assert.Equal(Score.ResultType.Success, Score.GetResult(2));
        // Nine more successes make eleven scored rounds, still not finished; the twelfth result
        // ends the game.
        for (int i = 2; i < 11; i++)
        {
            Score.ScoreCash();
        }
        Assert.False(Score.GameFinished());
        Score.ScoreFail();
        Assert.True(Score.GameFinished());
    }

    [Fact]
    public void TruckRefillsNothingAfterTheLastRound()
    {
        Clear();
        for (int i = 0; i < 12; i++)
        {
            Score.ScoreCash();
        }
        // With all twelve rounds scored, going back to the origin with no cargo refills nothing
        // and adds no ghost.
        Walk(0f, 3f);
        Load("Player").type = Cargo.ItemType.None;
        Walk(0f, 0f);
        Assert.Equal(Cargo.ItemType.None, Load("Player").type);
        Assert.Equal(1, Count(Ghost));
    }

    [Fact]
    public void CustomerThatHasEatenIgnoresThePlayer()
    {
        Clear();
        // The first walk delivers the starting pizza, so the customer is eating at 6.75. A second
        // pizza brought to 6.2 is neither taken nor moves the customer.
        Walk(5.3f, 0f);
        Walk(4f, 0f);
        Load("Player").type = Cargo.ItemType.Pizza;
        Walk(6.2f, 0f);
        Assert.Equal(Cargo.ItemType.Pizza, Load("Player").type);
        Assert.Equal(6.75f, At(Customer).x);
    }
}
