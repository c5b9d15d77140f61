/*
 * Plays level 1 in a fresh game for each test and checks its scripted objects. Each test places or
 * throws the ball with Throw, advances time with Do("wait …"), then reads positions, velocities,
 * component flags and object names through Named and Get. The base class sets up its own save
 * folder and fails a test when anything is written to the error stream. The constructor enters the
 * level without the six-second intro wait, so every timed check below counts from roughly the
 * level's first frame.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class ObjectTests : PlayTest
{
    public ObjectTests()
    {
        EnterLevel1(false);
    }

    /// <summary>
    /// Named returns null when no active object has that name, so a missing object ends the test
    /// with a NullReferenceException rather than a failed assertion.
    /// </summary>
    static float X(string name)
    {
        return Named(name).transform.position.x;
    }

    [Fact]
    public void A_gravity_well_pulls_the_ball_within_its_radius()
    {
        // The ball starts at rest horizontally, so being left of 13.3 after 0.2 s can only come
        // from a sideways pull.
        Throw(13.5f, 4f, 0f, 0f);
        Do("wait 0.2");
        Assert.True(Ball.transform.position.x < 13.3f);
    }

    [Fact]
    public void A_turret_fires_one_pooled_bullet_a_second_up_and_fires_again_those_that_left()
    {
        // By 0.9 s no bullet exists yet. By 1.2 s Bullet0 rises at 4 units/s, and Bullet1 appears
        // only a second later.
        Do("wait 0.9");
        Assert.Null(Named("Bullet0"));

        Do("wait 0.3");
        Assert.Equal(new Vector2(0f, 4f), Get<Rigidbody2D>("Bullet0").velocity);
        Assert.Null(Named("Bullet1"));
        Do("wait 1");
        Assert.NotNull(Named("Bullet1"));

        // At 3.2 s Bullet0 is low again and no Bullet2 exists, so the third shot is expected to
        // reuse Bullet0 rather than create a new object.
        Do("wait 1");
        Assert.True(Named("Bullet0").transform.position.y < -3.5f);
        Assert.Null(Named("Bullet2"));
    }

    [Fact]
    public void A_bullet_slows_the_ball_it_hits_and_vanishes_with_a_burst()
    {
        Do("wait 1");
        // Gravity is off so that only the bullet changes the velocity: the expected x speed goes
        // from 0.2 to 0.1.
        Throw(15.95f, -3f, 0.2f, 0f);
        BallBody.gravityScale = 0f;
        Do("wait 0.5");

        Assert.Equal(0.1f, BallBody.velocity.x, 3);
        Assert.Null(Named("Bullet0"));
        Assert.Equal(20, Get<ParticleSystem>("BulletBurst").particleCount);
    }

    [Fact]
    public void Spawners_make_copies_at_random_x_forever_a_fixed_number_or_forever_in_place()
    {
        Dictionary<GameObject, float> rocks = new Dictionary<GameObject, float>();
        for (int step = 0; step < 60; step++)
        {
            Do("wait 0.5");
            foreach (Transform rock in Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Where(t => t.gameObject.name == "Rock(Clone)"))
            {
                rocks.TryAdd(rock.gameObject, rock.position.x);
            }
        }

        // Exactly two rocks at x 22, at least four at x 24, and at least five distinct other x
        // values between 20 and 26.
        Assert.Equal(2, rocks.Values.Count(x => x == 22f));
        Assert.True(rocks.Values.Count(x => x == 24f) >= 4);
        Assert.True(rocks.Values.Where(x => x != 22f && x != 24f && x >= 20f && x <= 26f).Distinct().Count() >= 5);
        Assert.True(rocks.Keys.Count(rock => rock == null) >= 11);
    }

    [Fact]
    public void Movers_wrap_ping_pong_spin_pulse_blink_and_swing()
    {
        Transform trampoline = Named("Trampoline").transform;
        float low = 1f;
        float high = 0f;
        // 72 steps of 0.0167 s cover about 1.2 s, which is long enough to see the trampoline's y
        // scale reach both ends of its 0.3–0.4 pulse.
        for (int frame = 0; frame < 72; frame++)
        {
            Do("wait 0.0167");
            low = System.Math.Min(low, trampoline.localScale.y);
            high = System.Math.Max(high, trampoline.localScale.y);
        }
        Assert.InRange(low, 0.299f, 0.31f);
        Assert.InRange(high, 0.39f, 0.4001f);

        Assert.Equal(11.2f, X("Cloud"), 1);
        Assert.Equal(18.8f, X("Lift"), 1);
        Assert.Equal(-2.8f, Named("Elevator").transform.position.y, 1);
        Assert.True(Named("Spinner").transform.up.x < -0.9f);
        Assert.Equal(0.6f, Named("Star").transform.localScale.x, 1);
        Assert.False(Get<Collider2D>("BlinkBlock").enabled);
        Assert.Equal(0.2f, Get<SpriteRenderer>("BlinkBlock").color.a);
        Assert.Equal(Named("PendulumBall").transform.position, Get<LineRenderer>("Pendulum").GetPosition(1));
        Assert.NotEqual(new Vector3(25f, 6f, 0f), Named("PendulumBall").transform.position);

        Do("wait 1.5");
        Assert.Equal(18.7f, X("Lift"), 1);
        Assert.True(Get<Collider2D>("BlinkBlock").enabled);

        // The cloud is placed just past 26, and 0.1 s later it is expected near 10.1, that is,
        // back at the far left.
        Named("Cloud").transform.position = new Vector3(26.01f, 7f, 0f);
        Do("wait 0.1");
        Assert.Equal(10.1f, X("Cloud"), 1);
    }

    [Fact]
    public void The_ball_presses_the_action_button_which_sinks_turns_green_and_switches_its_linked_rotations()
    {
        // The ball is dropped straight onto the button at x 22.
        Throw(22f, -3.9f, 0f, 0f);
        Do("wait 0.5");

        GameObject top = Named("ButtonTop");
        Assert.True(top.transform.localPosition.y <= 0f);
        Assert.Equal(new Color(0, 1, 0, 1), top.GetComponent<SpriteRenderer>().color);
        Assert.False(Get<BoxCollider2D>("ActionButton").enabled);
        Assert.False(Get<ObjectConstantRotation>("SOSG").enabled);
        Assert.True(Get<ObjectConstantRotation>("woodPlatform").enabled);
    }

    [Fact]
    public void A_square_grass_block_presses_the_action_button_too()
    {
        // The Rocket is retagged and set on the button, which shows that the tag alone makes the
        // button react.
        GameObject block = Named("Rocket");
        block.tag = "SquareGrass";
        block.transform.position = new Vector3(22f, -4.2f, 0f);
        Do("wait 0.2");

        Assert.True(Get<ActionButton>("ActionButton").buttonPressed);
    }

    [Fact]
    public void The_wheeled_platform_bounces_between_its_ends_with_its_wheel_spinning_to_its_speed()
    {
        Do("wait 0.5");
        Assert.Equal(-200f, Get<ObjectConstantRotation>("Wheel").rotationSpeed);

        Do("wait 1.5");
        // After 2 s the platform is expected at x 22, with the wheel's spin flipped from -200 to
        // 200.
        Assert.Equal(22f, X("WheelPlatform"), 0);
        Assert.Equal(200f, Get<ObjectConstantRotation>("Wheel").rotationSpeed);
    }

    [Fact]
    public void A_bumper_throws_what_touches_it_away_from_its_centre_five_times_as_hard_for_a_big_grass_wheel()
    {
        // The ball, moving right at 2, and the wheel sit on opposite sides of the bumper. The
        // expected results are -10 for the ball and +50 for the wheel.
        Throw(11.3f, -1f, 2f, 0f);
        Rigidbody2D wheel = Get<Rigidbody2D>("Kicked");
        wheel.gameObject.tag = "BigGrassWheel";
        wheel.transform.position = new Vector3(12.7f, -1f, 0f);
        Do("wait 0.05");

        Assert.Equal(-10f, BallBody.velocity.x, 0);
        Assert.Equal(50f, wheel.velocity.x, 0);
    }

    [Fact]
    public void A_fan_pushes_the_ball_while_it_is_inside()
    {
        Throw(16f, 1f, 0f, 0f);
        Do("wait 0.5");
        // The expected value is net acceleration 6 − 9.81 = −3.81 over 0.5 s, giving −1.905,
        // compared at zero decimals, so it rounds to −2.
        Assert.Equal(0.5f * (6f - 9.81f), BallBody.velocity.y, 0);
    }

    [Fact]
    public void A_body_is_kicked_every_interval_and_another_once_at_start()
    {
        Do("wait 0.6");
        Assert.True(Named("Rocket").transform.position.y > 7.5f);
        Do("wait 0.9");
        Assert.Equal(0.8f, Get<Rigidbody2D>("Kicked").velocity.x, 3);
    }

    [Fact]
    public void The_slow_down_pickup_halves_the_ball_speed_once()
    {
        // Moving right at 4, the ball should drop to 2. The pickup object is removed and its
        // effect clone is spawned.
        Throw(13.4f, 0f, 4f, 0f);
        Do("wait 0.05");

        Assert.Equal(2f, BallBody.velocity.x, 3);
        Assert.Null(Named("SlowDown"));
        Assert.NotNull(Named("PickupEffect(Clone)"));
    }

    [Fact]
    public void The_swap_hides_its_spawner_on_touch_and_shows_its_replacement_once_the_ball_leaves()
    {
        // Gravity is off so the ball keeps drifting on and leaves the swap, which is what lets
        // SwapResult appear.
        Throw(16.3f, 6f, 4f, 0f);
        BallBody.gravityScale = 0f;
        Do("wait 0.2");
        Assert.Null(Named("SwapSpawner"));
        Assert.Null(Named("SwapResult"));

        Do("wait 0.5");
        Assert.NotNull(Named("SwapResult"));
        Assert.False(Get<Collider2D>("Swap").enabled);
    }

    [Fact]
    public void A_hit_tile_falls_and_as_a_yellow_metal_circle_counts_the_coin_below_then_ends_at_the_kill_wall()
    {
        Throw(18.7f, 4f, -5f, 0f);
        Do("wait 0.05");
        GameObject circle = Named("YellowMetalCircle");
        Assert.False(circle.GetComponent<Rigidbody2D>().isKinematic);
        Assert.Null(circle.transform.parent);

        Do("wait 1");
        Assert.Equal("1", Level.nCoinsCaughtOnLevelText.text);
        // This fails only if an active Coin still sits at x 19, meaning the coin below was caught.
        Assert.Null(Named("Coin") is GameObject coin && coin.transform.position.x == 19f ? coin : null);

        Do("wait 1");
        // Unity's overloaded == treats a destroyed object as null.
        Assert.True(circle == null);
    }

    [Fact]
    public void A_block_hit_by_the_ball_disappears()
    {
        Throw(14.5f, -2f, 2f, 0f);
        Do("wait 0.1");
        Assert.Null(Named("Block"));
    }

    [Theory]
    [InlineData("Projectile")]
    [InlineData("ProjectileV2")]
    public void A_mouse_slingshot_launches_its_ball_and_drops_the_spring_at_peak_speed(string script)
    {
        // After six seconds, a horizontal drag across the screen comes before the slingshot ball
        // is pressed at its own screen position.
        Do("wait 6", "down 0 1800 540", "move 0 100 540", "up 0");
        Transform ball = Named(script + "Ball").transform;
        Vector3 anchor = Named(script + "Slingshot").transform.position;
        Vector3 press = UnityEngine.Camera.main.WorldToScreenPoint(ball.position);
        // The 300-pixel pull down and left is expected to hold the ball exactly 1 unit from the
        // anchor.
        Do($"down 0 {press.x} {press.y}", $"move 0 {press.x - 300f} {press.y - 300f}");
        Assert.Equal(1f, (ball.position - anchor).magnitude, 3);

        Do("up 0", "wait 0.5");
        Assert.Null(ball.GetComponent<SpringJoint2D>());
        Assert.True(ball.GetComponent<Rigidbody2D>().velocity.magnitude > 3f);
        // Only ProjectileV2 is expected to end its left band line at the anchor after release.
        if (script == "ProjectileV2")
        {
            Assert.Equal(anchor, Get<LineRenderer>(script + "Left").GetPosition(1));
        }
    }
}
