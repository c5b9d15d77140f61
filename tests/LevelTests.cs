/*
 * Plays level 1 through scripted taps, touches and waits, then checks what the game did. The
 * checks cover the active scene, the time scale, the save file's JSON text, the ball, goal,
 * portals and camera, and the lines that Output("show") lists. Assertions after a "wait" depend on
 * the game time that has passed before them, so the timings in each test matter as much as the
 * commands.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelTests : PlayTest
{
    [Fact]
    public void A_level_button_loads_its_scene_and_the_level_buttons_restart_time()
    {
        EnterLevel1(false);
        Assert.Equal("Level 1", SceneManager.GetActiveScene().name);
        Assert.Equal(1, Manager.currentLevel);

        // Reload from the pause panel must set time back to 1, stay on build index 1 and remove
        // the PausePanel. Menu must also restore time while going to build index 0.
        Do("tap Pause", "tap Reload");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Assert.Null(Named("PausePanel"));

        Do("tap Pause", "tap Menu");
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void After_a_completed_level_the_next_one_loads_with_time_running()
    {
        EnterLevel1();
        Shoot(Lob);
        Do("wait 3", "tap NextLevel");

        Assert.Equal("Level 2", SceneManager.GetActiveScene().name);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void CompletedLevel_saves_unlocks_and_loads_the_next_level()
    {
        EnterLevel1();
        Shoot(Lob);
        Do("wait 3");
        // The save is deleted between the win and Continue, so the JSON read below can only have
        // been written by Continue. Its flags read level 0 locked, levels 1 to 3 unlocked and
        // level 4 locked.
        File.Delete(SaveFile);
        Do("tap Continue");

        Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(2, Manager.currentLevel);
        Assert.Contains("\"levelsUnlocked\":[false,true,true,true,false", File.ReadAllText(SaveFile));
    }

    [Fact]
    public void Loading_a_locked_level_unlocks_and_saves_it_first()
    {
        Do("tap Play");
        // The assertions follow a wait of about one 60 Hz frame (0.0167 s). The saved flags show
        // index 5 unlocked while indexes 2 to 4 stay locked.
        Menu.LoadLockedLevelNumber(5);
        Do("wait 0.0167");

        Assert.Equal(5, SceneManager.GetActiveScene().buildIndex);
        Assert.Contains("\"levelsUnlocked\":[false,true,false,false,false,true,false", File.ReadAllText(SaveFile));
    }

    [Fact]
    public void A_level_starts_with_the_chosen_ball_on_the_slingshot_and_its_counters()
    {
        // With ball 2 saved as the choice, the level must spawn Ball2(Clone) on the Catapulte with
        // 3 lives and 0 coins. Reposition stays untappable until a touch on the ball is released
        // and 0.05 s pass.
        Save(0, 2);
        EnterLevel1(false);

        Assert.Equal("Ball2(Clone)", Ball.name);
        Assert.Equal(Named("Catapulte").transform.position, Ball.transform.position);
        string shown = Output("show");
        foreach (string line in new[] { "image BallLives: ball2", "text Lives: x 3", "text Coins: 0", "text LevelName: Level 1", "button Reposition: can't tap", "sprite Ball2(Clone) ball2" })
        {
            Assert.Contains(line, shown);
        }

        Do("down 0 319 329", "up 0", "wait 0.05");
        Assert.Contains("button Reposition: can tap", Output("show"));
    }

    [Fact]
    public void Dragging_the_ball_pulls_it_within_the_limit_and_letting_go_launches_it_at_peak_speed()
    {
        EnterLevel1();
        Vector3 anchor = Named("Catapulte").transform.position;
        Do("down 0 319 329", "move 0 100 100");

        // The touch is dragged far past the limit, yet the ball ends exactly 2 units from the
        // anchor, and the meter reads 7.6 for that full pull.
        Assert.Equal(2f, (Ball.transform.position - anchor).magnitude, 3);
        Assert.True(Ball.GetComponent<LineRenderer>().enabled);
        Assert.Equal(7.6f, Named("MeterFilling").transform.localScale.x, 3);

        Do("up 0");
        float peak = 0f;
        // Steps up to 60 frames of 0.0167 s, about one second, while the spring still holds the
        // ball, keeping the highest speed seen. Once the joint turns off, the speed must equal
        // that peak to 3 decimals, and both band ends go back to the anchor.
        for (int frame = 0; frame < 60 && Ball.GetComponent<SpringJoint2D>().enabled; frame++)
        {
            peak = Math.Max(peak, BallBody.velocity.magnitude);
            Do("wait 0.0167");
        }
        Assert.False(Ball.GetComponent<SpringJoint2D>().enabled);
        Assert.Equal(peak, BallBody.velocity.magnitude, 3);
        Assert.Equal(anchor, Get<LineRenderer>("LeftEdgeOfCatapulte").GetPosition(1));
        Assert.Equal(anchor, Get<LineRenderer>("RightEdgeOfCatapulte").GetPosition(1));

        float climb = BallBody.velocity.y;
        Do("wait 0.5");
        // The upward speed must drop by more than 4 within half a second, which shows gravity
        // acting on the freed ball.
        Assert.True(BallBody.velocity.y < climb - 4f);
    }

    [Fact]
    public void Touching_the_aimer_beside_the_ball_drags_and_launches_it_too()
    {
        EnterLevel1();
        // The first touch lands away from the ball, yet after AimerClicked the ball's x matches
        // the world point under screen (250, 250). A drag that starts elsewhere moves the ball
        // there too, and releasing it launches the ball.
        Do("down 0 250 250", "up 0");
        Ball.GetComponent<SlingShotCapable>().AimerClicked();
        Do("wait 0.05");
        Assert.Equal(Named("Main Camera").GetComponent<UnityEngine.Camera>().ScreenToWorldPoint(new Vector3(250f, 250f, 0f)).x, Ball.transform.position.x, 3);

        Do("down 0 319 390", "move 0 250 250");
        Assert.Equal(Named("Main Camera").GetComponent<UnityEngine.Camera>().ScreenToWorldPoint(new Vector3(250f, 250f, 0f)).x, Ball.transform.position.x, 3);

        Do("up 0");
        Assert.True(Ball.GetComponent<SlingShotCapable>().launched);
        Assert.False(BallBody.isKinematic);
    }

    [Fact]
    public void Coins_count_once_and_vanish_and_the_ball_held_in_the_goal_completes_the_level_with_its_stars()
    {
        EnterLevel1();
        Shoot(Lob);
        Do("wait 3");

        // One lob must collect 12 coins, remove every PinkCoin sprite and leave three PickupEffect
        // entries. The ball must then be held in the goal, which stops time, gives 3 stars and
        // unlocks levels 2 and 3 but not level 4.
        string shown = Output("show");
        Assert.Contains("text Coins: 12", shown);
        Assert.DoesNotContain("sprite PinkCoin", shown);
        Assert.Equal(3, Regex.Matches(shown, "effect PickupEffect").Count);
        Assert.Contains("image Stars: stars3", shown);
        Assert.Contains("button Continue: can tap", shown);
        Assert.Equal(0f, Time.timeScale);
        Assert.Equal(3, Manager.starsOfEachLevel[1]);
        Assert.Equal(12, Manager.GetTotalNumberOfCoins());
        Assert.True(Manager.levelsUnlocked[2] && Manager.levelsUnlocked[3]);
        Assert.False(Manager.levelsUnlocked[4]);
        Assert.Contains("\"starsOfEachLevel\":[0,3,", File.ReadAllText(SaveFile));
    }

    [Fact]
    public void The_goal_completes_the_level_only_within_0_3_of_its_centre()
    {
        EnterLevel1(false);
        Vector3 goal = Named("Goal").transform.position;
        // 0.35 units from the goal's centre is outside the 0.3 limit, so no panel appears; 0.25 is
        // inside and completes the level.
        Ball.transform.position = goal + new Vector3(0.35f, 0f, 0f);
        Do("wait 0.1");
        Assert.Null(Named("LevelCompletedPanel"));

        Ball.transform.position = goal + new Vector3(0.25f, 0f, 0f);
        Do("wait 0.1");
        Assert.NotNull(Named("LevelCompletedPanel"));
    }

    [Theory]
    [InlineData(0, 0)]
    [InlineData(1, 1)]
    [InlineData(2, 2)]
    [InlineData(3, 3)]
    public void Stars_go_by_the_quarters_of_the_coins_caught(int coins, int stars)
    {
        EnterLevel1(false);
        // With 4 coins in the level each coin is a quarter, so catching 1 coin gives stars1,
        // catching 3 gives stars3 and catching 0 gives stars0.
        Manager.numberOfCoinsPerLevel[1] = 4;
        for (int i = 0; i < coins; i++)
        {
            Level.AddCoin();
        }
        Level.LevelCompleted();

        Assert.Equal("stars" + stars, Level.starsImage.sprite.name);
        Assert.Equal(stars, Manager.starsOfEachLevel[1]);
    }

    [Fact]
    public void A_worse_result_keeps_the_best_stars_and_still_adds_its_coins()
    {
        EnterLevel1();
        Shoot(Lob);
        // The first run earns 12 coins and 3 stars. A weaker second shot scores stars0, yet the
        // best stays 3 and the total coins rise to 13, one more.
        Do("wait 3", "tap Reload", "wait 6");
        Shoot("238 189");
        Do("wait 3");

        Assert.Equal("stars0", Level.starsImage.sprite.name);
        Assert.Equal(3, Manager.starsOfEachLevel[1]);
        Assert.Equal(13, Manager.GetTotalNumberOfCoins());
    }

    [Fact]
    public void A_death_wall_takes_a_life_and_puts_the_ball_back_with_a_burst()
    {
        EnterLevel1();
        // This shot must reach a death wall within 4 s. Lives fall from 3 to 2, the ball is back
        // on the Catapulte, kinematic and held by its spring, and a DeathBurst clone exists.
        Shoot("319 221");
        Do("wait 4");

        Assert.Equal("x 2", Level.nLivesText.text);
        Assert.Equal(Named("Catapulte").transform.position, Ball.transform.position);
        Assert.True(BallBody.isKinematic && Ball.GetComponent<SpringJoint2D>().enabled);
        Assert.NotNull(Named("DeathBurst(Clone)"));
    }

    [Fact]
    public void The_reposition_button_spends_the_tries_and_at_no_lives_the_game_is_over()
    {
        EnterLevel1(false);
        // Each touch-and-Reposition round spends one life (x 2, x 1, x 0); the last one opens the
        // game-over panel and stops time.
        for (int life = 2; life >= 0; life--)
        {
            Do("down 0 319 329", "up 0", "wait 0.05", "tap Reposition", "wait 0.05");
            Assert.Equal("x " + life, Level.nLivesText.text);
        }

        Assert.True(Level.gameOverPanel.activeSelf);
        Assert.Equal(0f, Time.timeScale);
    }

    [Fact]
    public void Pause_stops_time_until_resume()
    {
        EnterLevel1(false);
        Do("tap Pause");
        Assert.Equal(0f, Time.timeScale);
        Assert.NotNull(Named("PausePanel"));

        Do("tap Resume");
        Assert.Equal(1f, Time.timeScale);
        Assert.Null(Named("PausePanel"));
    }

    [Fact]
    public void A_ball_at_the_centre_of_a_portal_comes_out_of_the_other_which_flips_its_gravity_when_left()
    {
        EnterLevel1(false);
        Throw(10f, 2f, 5f, 0f);
        Do("wait 0.1");
        // Being past x 24 within 0.1 s shows the ball left through the other portal. Half a second
        // later the blue portal pulls -100 and the red one 100.
        Assert.True(Ball.transform.position.x > 24f);

        Do("wait 0.5");
        Assert.Equal(-100f, Get<Gravity>("BluePortal").gravitationalPull);
        Assert.Equal(100f, Get<Gravity>("RedPortal").gravitationalPull);

        Throw(9.5f, 2.45f, 8f, 0f);
        Do("wait 0.3");
        Throw(24.4f, 0.5f, 5f, 0f);
        Do("wait 0.1");
        Assert.True(Ball.transform.position.x < 12f);
    }

    [Fact]
    public void Inverting_gravity_turns_any_pull_into_a_weak_push_and_back_into_the_pull_it_had()
    {
        EnterLevel1(false);
        Gravity goal = Get<Gravity>("Goal");
        // The goal's pull of 5000 inverts to -100 and inverts back to 5000, not 100.
        goal.InverteGravity();
        Assert.Equal(-100f, goal.gravitationalPull);
        goal.InverteGravity();
        Assert.Equal(5000f, goal.gravitationalPull);
    }

    [Fact]
    public void Before_launch_one_finger_pans_and_two_fingers_zoom_within_the_bounds()
    {
        EnterLevel1();
        UnityEngine.Camera camera = UnityEngine.Camera.main;
        float x = Camera.position.x;
        // Moving one finger 100 px left moves the camera 2.5 units right. Dragging to 1900 px
        // stops it at x = -8.95 + 5 × (1920 / 1080) ≈ -0.061, which holds the view's left edge at
        // -8.95.
        Do("down 0 1500 800", "move 0 1400 800");
        Assert.Equal(x + 2.5f, Camera.position.x, 3);

        Do("move 0 1900 800", "move 0 1900 800");
        Assert.Equal(-8.95f + 5f * camera.aspect, Camera.position.x, 3);

        // Moving two fingers from 300 px to 200 px apart zooms out to 5 + 100 × 0.75 / 60 = 6.25.
        // Pinching to 0 px caps the size at 7, and spreading to 1100 px floors it at 5.
        Do("up 0", "down 0 800 500", "down 1 1100 500", "move 1 1000 500");
        Assert.Equal(5f + 100f * 0.75f / 60f, camera.orthographicSize, 3);

        Do("move 1 800 500");
        Assert.Equal(7f, camera.orthographicSize);
        Do("move 1 1900 500");
        Assert.Equal(5f, camera.orthographicSize);
    }

    [Fact]
    public void After_launch_the_camera_follows_the_ball_and_slides_back_before_the_next()
    {
        EnterLevel1();
        float x = Camera.position.x;
        // Within 1 s of a launch the camera must be more than 1 unit right of its start. By 5 s
        // the ball is reset and the camera is back at its start x.
        Shoot("103 329");
        Do("wait 1");
        Assert.True(Camera.position.x > x + 1f);

        Do("wait 4");
        Assert.False(Ball.GetComponent<SlingShotCapable>().launched);
        Assert.Equal(x, Camera.position.x, 3);
    }

    [Fact]
    public void The_intro_pans_right_pauses_and_returns()
    {
        EnterLevel1(false);
        float x = Camera.position.x;
        // The intro holds still for 0.9 s, is past x 18 by 2.7 s and is still there at 3.3 s. It
        // is back at its start, marked complete, by 5.3 s.
        Do("wait 0.9");
        Assert.Equal(x, Camera.position.x);

        Do("wait 1.8");
        Assert.True(Camera.position.x >= 18f);
        Do("wait 0.6");
        Assert.True(Camera.position.x >= 18f);

        Do("wait 2");
        Assert.Equal(x, Camera.position.x, 3);
        Assert.True(Get<CameraAutoMovement>("Main Camera").movementCompleted);
    }

    [Fact]
    public void An_upward_intro_returns_down_to_its_start()
    {
        Do("tap Play", "tap Level1");
        // Zoom and follow are turned off so that only the intro moves the camera. With a top of y
        // 8 it must reach 8 by 3.5 s and be back at 0, to whole units, by 6.5 s.
        Get<CameraZoom>("Main Camera").enabled = Get<CameraFollowBall>("Main Camera").enabled = false;
        CameraAutoMovement intro = Get<CameraAutoMovement>("Main Camera");
        intro.moveLeftToRight = false;
        intro.moveDownToUp = true;
        intro.maxPosition = new Vector2(0f, 8f);
        intro.movementSpeedUp = 0.2f;
        Camera.position = new Vector3(0f, 0f, -10f);

        Do("wait 3.5");
        Assert.True(Camera.position.y >= 8f);
        Do("wait 3");
        Assert.True(intro.movementCompleted);
        Assert.Equal(0f, Camera.position.y, 0);
    }
}
