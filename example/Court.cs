// The start's "TestScene", the match, built in code as Unity would load it: every object the scripts
// look up, by the names they use, with blank placeholder art. The basket is on the right; the ground's
// top is at y = -1.7, where a standing player's centre is at -1.2 and a ball's at -1.45.
using System.Linq;
using UnityEngine;

/// <summary>
/// Builds the match scene into the current object list: Build makes every object through Make,
/// which places each one at a world position under an optional parent, and then adds colliders,
/// bodies, sprite animators and the game's controllers through the small helpers below. The first
/// object made, the camera, is the one Game.Show compares to tell that a scene has been loaded
/// anew. The crater is taken out of the scene as a template and handed to the ball. Each player is
/// made by Player, with its blocking collider and launch point as children.
/// </summary>
public static class Court
{
    /// <summary>
    /// Each name becomes one six-frame animation whose sprites are the name plus an index, so
    /// "a_idle_" gives a_idle_0 to a_idle_5.
    /// </summary>
    static readonly string[] playerAnimations =
    {
        "a_idle_", "d_idle_", "d_reach_", "d_reachwithball_", "a_walk_", "d_walk_", "a_readytoshoot_", "a_fakefail_",
        "a_fake_", "a_fakenoball_", "a_jumpshootstart_", "a_jumpshootend_", "a_dunkrise_", "a_dunkloop_", "a_dunkapex_",
        "a_dunkfall_", "a_dunkcomplete_"
    };

    public static void Build()
    {
        GameObject camera = Make("Main Camera", null, 0f, 0f);
        camera.transform.position = new Vector3(0f, 0f, -10f);
        camera.AddComponent<Camera>();
        camera.AddComponent<CameraController>();
        camera.AddComponent<Shake>();

        // The ground box is 1 high and centred at -2.2, so its top is at -1.7. The walls' inner
        // faces are at -9 and 7, and their height of 400 spans y from -200 to 200.
        Box(Make("Ground", null, 0f, -2.2f), 40f, 1f);
        Box(Make("LeftWall", null, -9.5f, 0f), 1f, 400f);
        Box(Make("RightWall", null, 7.5f, 0f), 1f, 400f);

        // A player's box is 1 high, so a centre at -1.2 puts its bottom exactly on the ground's
        // top at -1.7.
        GameObject offence = Make("OffenceStart", null, 0f, -1.2f);
        GameObject defence = Make("DefenceStart", null, 2f, -1.2f);
        Make("ThreePointMarker", null, -1f, -1.2f);
        Make("DunkLine", null, 2.5f, -1.2f);
        Make("DunkTarget", null, 3f, 2.7f);

        Transform basketRoot = Make("BasketRoot", null, 4f, 2.2f).transform;
        basketRoot.gameObject.AddComponent<Rotator>();
        Transform basket = Make("Basket", basketRoot, 4f, 2.2f).transform;
        basket.gameObject.AddComponent<Rotator>();
        // Positions here are world positions: Rim at (4, 2.2) under Basket at (4, 2.2) gets
        // localPosition zero, and BasketTarget gets (0, -0.2).
        Make("Rim", basket, 4f, 2.2f);
        Make("BasketTarget", basket, 4f, 2f);
        // Far enough below the Rim that a ball crossing it faster than 40 scores there first.
        GameObject sensor = Make("BasketSensor", basket, 4.2f, 0.25f);
        Box(sensor, 1f, 0.5f).isTrigger = true;
        sensor.AddComponent<BasketSensorController>();
        Animate(Make("Sprite", basket, 4f, 2.2f), 6, "basket_");
        // The slow-motion trigger is 2 by 2 around the rim, covering x from 3 to 5 and y from 1.2
        // to 3.2.
        GameObject slowMo = Make("SlowMoSensor", null, 4f, 2.2f);
        Box(slowMo, 2f, 2f).isTrigger = true;
        slowMo.AddComponent<SlowMoSensorController>();

        GameObject meter = Make("ShotMeter", null, 0f, 3f);
        Art(Make("Indicator", meter.transform, 0f, 3f));
        Art(Make("Target", meter.transform, 4f, 3f));
        Art(Make("bg", meter.transform, 2f, 3f));
        Art(Make("FakeSprite", meter.transform, 0f, 3.6f));
        // TargetBG is made at the root, not under ShotMeter, so moving the meter does not carry it
        // along.
        Art(Make("TargetBG", null, 4f, 3f));
        meter.AddComponent<ShotMeterController>();

        GameObject board = Make("ScoreBoard", null, 0f, 5f);
        Numbers(board.transform, "RightNumbers", 1f);
        Numbers(board.transform, "LeftNumbers", -1f);
        ScoreBoardController scoreBoard = board.AddComponent<ScoreBoardController>();
        // The winner sprites exist only as names. The Winner renderer below starts with no sprite,
        // which Game.Show prints as "-".
        scoreBoard.p1WinsSprite = new Sprite { name = "P1Wins" };
        scoreBoard.p2WinsSprite = new Sprite { name = "P2Wins" };
        Make("Winner", null, 0f, 4f).AddComponent<SpriteRenderer>();
        Make("GameController", null, 0f, 0f).AddComponent<GameController>();

        // Engine.Prefab removes the crater from the scene's objects before its parts are added. It
        // is therefore never updated itself and only serves as the original handed to the ball.
        GameObject crater = Engine.Prefab(new GameObject("BallCrater"));
        Animate(crater, 6, "groundshatter_");
        crater.AddComponent<BallCraterController>();

        Transform entities = Make("Entities", null, 0f, 0f).transform;
        Player(entities, "Player", 0, offence.transform.position.x);
        Player(entities, "Player2", 1, defence.transform.position.x);

        // The ball starts at the standing player's centre height, 0.25 above where it rests on the
        // ground at -1.45 with its 0.25 radius.
        GameObject ball = Make("Ball", entities, offence.transform.position.x, -1.2f);
        Animate(ball, 6, "ball_", "ballheatup_", "ballonfire_");
        Body(ball, 1.5f);
        Circle(ball, 0.25f).sharedMaterial = new PhysicsMaterial2D { bounciness = 0.5f };
        ball.AddComponent<BallController>().ballCraterPrefab = crater;
        // The player sensor is a child of the ball with twice its radius, on the BallSensor layer,
        // which Game.Start sets to ignore the Default layer.
        GameObject playerSensor = Make("PlayerSensor", ball.transform, offence.transform.position.x, -1.2f);
        playerSensor.layer = LayerMask.NameToLayer("BallSensor");
        Circle(playerSensor, 0.5f).isTrigger = true;
    }

    static void Player(Transform entities, string name, int index, float x)
    {
        GameObject player = Make(name, entities, x, -1.2f);
        player.layer = LayerMask.NameToLayer("Player");
        Animate(player, 6, playerAnimations);
        // Players fall with gravity scale 5, against the ball's 1.5, and their rotation is frozen.
        Body(player, 5f).freezeRotation = true;
        Box(player, 1f, 1f);
        player.AddComponent<Flippable>();
        player.AddComponent<PlayerController>().playerIndex = index;

        // The reach box sits 0.4 ahead of the player's start x and 0.6 above its centre; x is
        // passed in because Make takes world positions. It is made as a disabled trigger, so it
        // meets nothing until something enables it.
        GameObject block = Make("BlockCollider", player.transform, x + 0.4f, -0.6f);
        block.layer = LayerMask.NameToLayer("PlayerBlocking");
        BoxCollider2D reach = Box(block, 0.8f, 1f);
        reach.isTrigger = true;
        reach.enabled = false;
        // BallLaunchPos is 0.3 ahead of the player's centre and 0.5 above it.
        Make("BallLaunchPos", player.transform, x + 0.3f, -0.7f);
    }

    // A number of two digits: an animator whose one animation holds the digits 0 to 9 as its frames.
    static void Numbers(Transform board, string name, float x)
    {
        GameObject numbers = Make(name, board, x, 5f);
        // The digit frames are renamed to plain "0" to "9", replacing the digits0 names that
        // Animate gave them. A shown sprite's name is therefore the digit itself, and Game.Digits
        // reads a 0 and a 7 as "07".
        Animate(numbers, 10, "digits").animations[0].frames = Frames("", 10);
        numbers.AddComponent<NumberController>().animName = "digits";
        // The tens digit sits 0.5 left of the number's centre and the units digit 0.5 right. Each
        // starts with no sprite, which Game.Digits reads as nothing shown yet.
        Make("10", numbers.transform, x - 0.5f, 5f).AddComponent<SpriteRenderer>();
        Make("1", numbers.transform, x + 0.5f, 5f).AddComponent<SpriteRenderer>();
    }

    // An object at this world position.
    static GameObject Make(string name, Transform parent, float x, float y)
    {
        var made = new GameObject(name);
        // The parent is set before the position, so the position setter turns the given world
        // position into a localPosition relative to that parent.
        made.transform.parent = parent;
        made.transform.position = new Vector3(x, y, 0f);
        return made;
    }

    static void Art(GameObject art) => art.AddComponent<SpriteRenderer>().sprite = new Sprite { name = art.name };

    static SpriteAnimator Animate(GameObject animated, int frames, params string[] names)
    {
        SpriteAnimator animator = animated.AddComponent<SpriteAnimator>();
        animator.currentAnimation = "";
        animator.animations = names.Select(n => new SpriteAnimator.VeldetoAnimation { name = n, frames = Frames(n, frames) }).ToArray();
        return animator;
    }

    /// <summary>
    /// Sprites are named by appending the index: ("ball_", 3) gives ball_0, ball_1 and ball_2, and
    /// an empty name gives just the digits.
    /// </summary>
    static Sprite[] Frames(string name, int count) => Enumerable.Range(0, count).Select(i => new Sprite { name = name + i }).ToArray();

    static Rigidbody2D Body(GameObject moving, float gravityScale)
    {
        Rigidbody2D body = moving.AddComponent<Rigidbody2D>();
        body.gravityScale = gravityScale;
        return body;
    }

    static BoxCollider2D Box(GameObject shaped, float width, float height)
    {
        BoxCollider2D box = shaped.AddComponent<BoxCollider2D>();
        box.size = new Vector2(width, height);
        return box;
    }

    static CircleCollider2D Circle(GameObject shaped, float radius)
    {
        CircleCollider2D circle = shaped.AddComponent<CircleCollider2D>();
        circle.radius = radius;
        return circle;
    }
}
