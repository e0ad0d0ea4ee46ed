/*
 * Builds the game's scene in code each time the engine loads it. Register stores Build under the
 * scene name, and a load destroys every object, calls Build again and then starts the new
 * behaviours. Make creates each object, which joins the running scene at once, and Art gives it a
 * named sprite with no image. Effects and the customer and ghost templates are marked as assets,
 * so only copies of them appear in the scene. Build's order matters, because a template's children
 * must exist before the template is marked.
 */
using ScrambleKit;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scene built in code: the objects that a scene file would hold, wired as the scripts
/// expect. Sprites are named blank placeholders; no art is drawn.
/// </summary>
public static class GameScene
{
    public const string Name = "Game";

    /// <summary>
    /// Registers the scene with the engine, so that a load or a reload builds it.
    /// </summary>
    public static void Register()
    {
        Engine.scenes[Name] = Build;
    }

    static Sprite Art(string name)
    {
        return new Sprite { name = name };
    }

    static GameObject Make(string name, Transform parent, float x, float y, Sprite sprite = null)
    {
        var go = new GameObject(name);
        // The parent is set before localPosition, so x and y are offsets from the parent, scaled
        // by its scale.
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0f);
        if (sprite != null)
        {
            go.AddComponent<SpriteRenderer>().sprite = sprite;
        }
        return go;
    }

    static FXTrigger Effect(string name)
    {
        var effect = Make(name, null, 0f, 0f, Art(name));
        // The template stays out of the scene. FXTrigger.Trigger places a live copy at a
        // transform's position and destroys it after the 0.5-second lifetime.
        Engine.ToAsset(effect);
        return new FXTrigger { effect = effect, lifetime = 0.5f };
    }

    static Collider2D Circle(GameObject go, float radius, bool isTrigger)
    {
        var circle = go.AddComponent<Collider2D>();
        circle.radius = radius;
        // Trigger messages are sent only for overlapping pairs in which at least one circle is a
        // trigger. The player's solid 0.4 circle meets the truck's 1.0 trigger when their centres
        // are less than 1.4 apart.
        circle.isTrigger = isTrigger;
        return circle;
    }

    /// <summary>
    /// Cargo with its pizza and cash children, shown as the starting type; they follow the
    /// holder's facing where a renderer is given.
    /// </summary>
    static void Carry(GameObject holder, Cargo.ItemType startingType, SpriteRenderer facing)
    {
        var cargo = holder.AddComponent<Cargo>();
        cargo.startingType = startingType;
        cargo.pizzaObj = Make("Pizza", holder.transform, 0.5f, 0f, Art("pizza"));
        cargo.cashObj = Make("Cash", holder.transform, 0.5f, 0f, Art("cash"));
        // Both items sit at the same spot. Only the starting type's child is active, so with None
        // both are hidden.
        cargo.pizzaObj.SetActive(startingType == Cargo.ItemType.Pizza);
        cargo.cashObj.SetActive(startingType == Cargo.ItemType.Cash);
        if (facing != null)
        {
            cargo.pizzaObj.AddComponent<FlipLocalXWithRenderer>().rendToFollow = facing;
            cargo.cashObj.AddComponent<FlipLocalXWithRenderer>().rendToFollow = facing;
        }
    }

    static void Build()
    {
        var camera = Make("Main Camera", null, 0f, 0f);
        camera.tag = "MainCamera";
        // An orthographic size of 6 shows 12 units of height. At 1920 by 1080 the half width is 6
        // × 1920 / 1080 ≈ 10.67 units.
        camera.AddComponent<Camera>().orthographicSize = 6f;
        camera.AddComponent<CameraResolution>();
        camera.AddComponent<ReloadSceneKey>();

        var player = Make("Player", null, 0f, 0f);
        player.tag = "Player";
        player.AddComponent<Player>();
        Carry(player, Cargo.ItemType.Pizza, null);
        var walk = player.AddComponent<TopDownMovement>();
        walk.speedLimit = 5f;
        walk.moveAcceleration = 50f;
        // At 60 frames a second the speed rises by 50/60 ≈ 0.83 a frame and reaches 5 in six
        // frames. The stop step of 500/60 ≈ 8.3 exceeds 5, so stopping takes one frame.
        walk.stopDeceleration = 500f;
        var mouse = player.AddComponent<MouseMovement>();
        mouse.stepFX = Effect("StepFX");
        mouse.targetX = Make("Target", null, 0f, 0f, Art("target")).transform;
        mouse.targetX.gameObject.SetActive(false);
        mouse.bodyToWiggle = Make("Body", player.transform, 0f, 0f, Art("player")).transform;
        player.AddComponent<PlayerDeath>().deathFX = Effect("DeathFX");
        Circle(player, 0.4f, false);

        var truck = Make("Truck", null, 0f, 0f, Art("truck"));
        var boss = truck.AddComponent<AITruck>();
        boss.boss = Make("Boss", truck.transform, 0f, 1f, Art("boss")).transform;
        boss.scoreFX = Effect("ScoreFX");
        boss.replacementPizzaFX = Effect("PizzaFX");
        Circle(truck, 1f, true);

        var customer = Make("Customer", null, 0f, 0f, Art("customer"));
        var eater = customer.AddComponent<AICustomer>();
        eater.eatingFX = Effect("EatingFX");
        eater.eatingSprite = Art("customer_eating");
        Carry(customer, Cargo.ItemType.Cash, customer.GetComponent<SpriteRenderer>());
        customer.AddComponent<RandomStartPos>();
        Circle(customer, 0.5f, true);
        // Carry has already added the Pizza and Cash children, so ToAsset marks them too. A child
        // added after this call would stay in the running scene.
        Engine.ToAsset(customer);
        boss.customerPrefab = customer.transform;

        var ghost = Make("Ghost", null, 0f, 0f, Art("ghost"));
        ghost.tag = "Enemy";
        var hunter = ghost.AddComponent<AIGhost>();
        hunter.wakeFX = Effect("WakeFX");
        hunter.lungeFX = Effect("LungeFX");
        hunter.bodyCollider = Circle(ghost, 0.4f, false);
        hunter.triggerCollider = Circle(ghost, 0.5f, true);
        var thief = ghost.AddComponent<GhostGetsPizza>();
        thief.stealFX = Effect("StealFX");
        thief.tauntFX = Effect("TauntFX");
        Carry(ghost, Cargo.ItemType.None, ghost.GetComponent<SpriteRenderer>());
        ghost.AddComponent<TopDownMovement>();
        ghost.AddComponent<FlipTowardPlayer>();
        ghost.AddComponent<RandomStartPos>();
        Engine.ToAsset(ghost);
        boss.ghostPrefab = ghost.transform;
        // Each copy is a live object whose root name ends in "(Clone)". Public fields that point
        // into the template are redirected to the copy's own objects, and other values are copied
        // as they stand.
        Object.Instantiate(customer);
        Object.Instantiate(ghost);

        var sightLine = Make("SightLine", null, 0f, 0f);
        sightLine.AddComponent<CenterOnPlayer>();
        Make("Darkness", sightLine.transform, 0f, 0f, Art("darkness")).AddComponent<SightWobble>();

        var scoreBoard = Make("ScoreBoard", null, 0f, 5.2f);
        scoreBoard.AddComponent<Score>();
        Sprite empty = Art("pip_empty"), full = Art("pip_full"), fail = Art("pip_fail");
        for (int i = 1; i <= 12; i++)
        {
            // The twelve pips are 0.7 apart and centred on zero: pip 1 sits at x −3.85 and pip 12
            // at 3.85.
            var pip = Make("Pip" + i, scoreBoard.transform, (i - 6.5f) * 0.7f, 0f, empty).AddComponent<CashPip>();
            pip.pipNum = i;
            pip.emptySprite = empty;
            pip.fullSprite = full;
            pip.failSprite = fail;
        }

        var finale = Make("Finale", null, 0f, 0f, Art("finale")).AddComponent<Finale>();
        finale.scoreBoard = scoreBoard.transform;
        finale.sightLine = sightLine.transform;
        finale.fakePlayer = Make("FakePlayer", finale.transform, 0f, 0f).transform;
        finale.buttonGroup = Make("Buttons", null, 0f, -2.5f);
        // While Buttons is inactive, Replay and Quit are not shown, and the start's button command
        // cannot find them.
        finale.buttonGroup.SetActive(false);
        Make("Replay", finale.buttonGroup.transform, -2f, 0f, Art("replay")).AddComponent<Button>().onClick = finale.OnClickReplay;
        Make("Quit", finale.buttonGroup.transform, 2f, 0f, Art("quit")).AddComponent<Button>().onClick = finale.OnClickQuit;

        Make("Instructions", null, 0f, 2f, Art("instructions")).AddComponent<Instructions>();
    }
}
