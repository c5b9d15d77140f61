/*
 * Builds every scene's objects in code and returns the scene's name: index 0 gives "Menu", any
 * other index gives "Level N" with one shared layout. Menu and Level create GameObjects through
 * small helpers (Make, Look, Body, Circle, Btn, Label) and then hand the created objects, arrays
 * and button callbacks to the game's controller components by setting their fields. Several arrays
 * are built once and shared, such as the ball sprites and trails between the menu controller and
 * the menu ball, the death burst between all ball prefabs, and the rock between three spawners.
 * PointerEvents turns a collider's mouse press and release into two assignable callbacks, which
 * the level's aimer uses.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Builds the game's scenes in code, as Unity loads them from its scene files: scene 0 is the menu,
/// scenes 1 to 48 share one plain level layout. The art is blank placeholder sprites.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Sizes the level-button array (plus one unused slot 0), fills coin counts for levels 1 to 48,
    /// and marks level 48 as last, so it gets no NextLevel or Continue button.
    /// </summary>
    public const int Levels = 48;
    /// <summary>
    /// One count drives the ball sprites, trails, shop buttons, prices and level ball prefabs; shop
    /// pages hold ten balls each, so 30 gives exactly three pages.
    /// </summary>
    public const int Balls = 30;

    /// <summary>
    /// Four coins and a pink coin worth ten.
    /// </summary>
    public const int CoinsPerLevel = 14;

    /// <summary>
    /// Used both as the ball prefabs' layer and as a mask bit: 1 &lt;&lt; 8 is 256, the value given
    /// to layersToPull for the goal and portals.
    /// </summary>
    public const int BallLayer = 8;
    /// <summary>
    /// The gravity well pulls both layers: 1 &lt;&lt; 8 | 1 &lt;&lt; 9 is 256 + 512 = 768.
    /// </summary>
    public const int RockLayer = 9;

    /// <summary>
    /// No range check: any index other than 0, even 49 or a negative one, builds the level layout.
    /// </summary>
    public static string Build(int index)
    {
        return index == 0 ? Menu() : Level(index);
    }

    static string Menu()
    {
        GameObject managerObject = Make("GameManager", "GameManager");
        GameObject ui = Make("UIController", "UIController");
        Make("Main Camera", "MainCamera").AddComponent<Camera>().transform.position = new Vector3(0f, 0f, -10f);
        GameObject menuBall = Make("MenuBall", y: -2f);
        Look(menuBall, "ball0");
        // Trails are children of the menu ball so they move with it; the same array goes to the
        // menu controller and to SettingUpMenuBallSprite.
        ParticleSystem[] trails = Enumerable.Range(0, Balls).Select(i => Make("Trail" + i, parent: menuBall).AddComponent<ParticleSystem>()).ToArray();
        // Built once so the menu controller and SettingUpMenuBallSprite hold the very same Sprite
        // objects.
        Sprite[] ballSprites = Enumerable.Range(0, Balls).Select(i => Art("ball" + i)).ToArray();

        GameManager manager = managerObject.AddComponent<GameManager>();
        managerObject.AddComponent<SaveLoadManager>();
        manager.menuBall = menuBall;
        // Only levels 1 to Levels get a coin count; slot 0, the menu, is not set here.
        for (int i = 1; i <= Levels; i++)
        {
            manager.numberOfCoinsPerLevel[i] = CoinsPerLevel;
        }

        MenuUIController menu = ui.AddComponent<MenuUIController>();
        menu.mainCanvas = Make("MainCanvas");
        menu.levelSelectCanvas = Make("LevelSelectCanvas");
        menu.projectileSelectCanvas = Make("BallShopCanvas");
        menu.WorldSelectCanvas = Make("WorldSelectCanvas");
        menu.helpCanvas = Make("HelpCanvas");
        // Each secondary canvas starts hidden and gets its own Back button passing 1; the main
        // buttons pass 2 to 5, and World1 passes the same 2 as Play.
        foreach (GameObject canvas in new[] { menu.levelSelectCanvas, menu.projectileSelectCanvas, menu.WorldSelectCanvas, menu.helpCanvas })
        {
            canvas.SetActive(false);
            Btn("Back", canvas, () => menu.ChangeToLevelSelectCanvas(1));
        }
        Btn("Play", menu.mainCanvas, () => menu.ChangeToLevelSelectCanvas(2));
        Btn("Shop", menu.mainCanvas, () => menu.ChangeToLevelSelectCanvas(3));
        Btn("Worlds", menu.mainCanvas, () => menu.ChangeToLevelSelectCanvas(4));
        Btn("Help", menu.mainCanvas, () => menu.ChangeToLevelSelectCanvas(5));
        Btn("World1", menu.WorldSelectCanvas, () => menu.ChangeToLevelSelectCanvas(2));
        menu.soundMuteSprites = new[] { Art("soundOff"), Art("soundOn") };
        menu.muteButton = Btn("Mute", menu.mainCanvas, menu.Mute, "soundOn").gameObject;
        Btn("RewardedAd", menu.mainCanvas, () => Manager().ShowRewardedAd());
        menu.rewardAdCoinImage = Make("RewardCoin", parent: menu.mainCanvas).AddComponent<Image>();
        menu.rewardAdCoinImage.sprite = Art("coin");
        // Alpha 0 hides the reward coin and its "+50" text; Game.Show skips graphics whose alpha
        // is 0, so they appear in its output only once something raises the alpha.
        menu.rewardAdCoinImage.color = new Color(1f, 1f, 1f, 0f);
        menu.rewardText = Label("RewardText", menu.mainCanvas, "+50");
        menu.rewardText.color = new Color(1f, 1f, 1f, 0f);

        // Four pages of twelve hold the 48 level buttons; Pages leaves only page 0 active.
        menu.AllLevelSelectPanels = Pages("LevelPage", 4, menu.levelSelectCanvas);
        menu.levelButtons = new Button[Levels + 1];
        // A hidden, do-nothing button fills slot 0 so that levelButtons[n] is the button for level
        // n.
        menu.levelButtons[0] = Btn("Level0", menu.levelSelectCanvas, () => { });
        menu.levelButtons[0].gameObject.SetActive(false);
        for (int i = 1; i <= Levels; i++)
        {
            // Copies the loop variable: a for-loop variable is one variable shared by all lambdas,
            // so without the copy every button would load 49, its value after the loop.
            int level = i;
            // (i - 1) / 12 picks the page: level 1 and level 12 go to page 0, level 13 to page 1,
            // level 48 to page 3.
            menu.levelButtons[i] = Btn("Level" + i, menu.AllLevelSelectPanels[(i - 1) / 12], () => menu.LoadLevelNumber(level));
        }
        // Four star sprites, stars0 to stars3; the level scene builds the same set for its Stars
        // image.
        menu.levelButtonsSpritesStars = Enumerable.Range(0, 4).Select(i => Art("stars" + i)).ToArray();
        menu.leftArrowLevelButton = Btn("LevelsLeft", menu.levelSelectCanvas, menu.GoToPreviousLevelSelectionPage);
        menu.rightArrowLevelButton = Btn("LevelsRight", menu.levelSelectCanvas, menu.GoToNextLevelSelectionPage);

        menu.AllBallSelectPanels = Pages("BallPage", 3, menu.projectileSelectCanvas);
        menu.ballButtons = new Button[Balls];
        menu.buttonsToUnlockBalls = new Button[Balls];
        menu.ballButtonsText = new Text[Balls];
        menu.coinsToUnlock = new int[Balls];
        for (int i = 0; i < Balls; i++)
        {
            int ball = i;
            // i / 10 picks the page: ball 9 goes to page 0, ball 10 to page 1, ball 29 to page 2.
            GameObject page = menu.AllBallSelectPanels[i / 10];
            menu.ballButtons[i] = Btn("Ball" + i, page, () => menu.SelectBall(ball), "ball" + i);
            menu.buttonsToUnlockBalls[i] = Btn("Unlock" + i, page, () => menu.UnlockBall(ball));
            // The price label is a child of its unlock button and starts with empty text.
            menu.ballButtonsText[i] = Label("Price" + i, menu.buttonsToUnlockBalls[i].gameObject);
            // Price rises by 20 per ball: ball 0 costs 0, ball 1 costs 20, ball 29 costs 580.
            menu.coinsToUnlock[i] = 20 * i;
        }
        menu.ballsSprites = ballSprites;
        menu.selectedBallImage = Make("SelectedBall", parent: menu.projectileSelectCanvas).AddComponent<Image>();
        menu.totalCoinsText = Label("TotalCoins", menu.projectileSelectCanvas);
        menu.leftArrowButton = Btn("BallsLeft", menu.projectileSelectCanvas, menu.GoToPreviousBallSelectionPage);
        menu.rightArrowButton = Btn("BallsRight", menu.projectileSelectCanvas, menu.GoToNextBallSelectionPage);
        menu.menuBall = menuBall;
        menu.ballTrailParticles = trails;

        SettingUpMenuBallSprite setup = menuBall.AddComponent<SettingUpMenuBallSprite>();
        setup.menuBall = menuBall;
        setup.ballsSprites = ballSprites;
        setup.trailParticles = trails;
        return "Menu";
    }

    /// <summary>
    /// The index affects only the returned name and whether the completed panel offers NextLevel
    /// and Continue; the layout itself is the same for every level.
    /// </summary>
    static string Level(int index)
    {
        GameObject levelManagerObject = Make("LevelManager", "LevelManager");
        GameObject ui = Make("UIController", "UIController");
        MenuUIController menu = ui.AddComponent<MenuUIController>();

        GameObject canvas = Make("InGameCanvas", "InGameCanvas");
        GameObject pausePanel = Make("PausePanel", "PausePanel", parent: canvas);
        GameObject gameOverPanel = Make("GameOverPanel", parent: canvas);
        GameObject completedPanel = Make("LevelCompletedPanel", parent: canvas);
        // All three panels start hidden and each gets Reload and a Menu button; LoadLevelNumber(0)
        // leads back to scene 0, the menu.
        foreach (GameObject panel in new[] { pausePanel, gameOverPanel, completedPanel })
        {
            panel.SetActive(false);
            Btn("Reload", panel, menu.ReloadCurrentScene);
            Btn("Menu", panel, () => menu.LoadLevelNumber(0));
        }
        // Pause passes 1 and Resume passes 2 to the same ShowPauseMenu method.
        Btn("Pause", canvas, () => menu.ShowPauseMenu(1));
        Btn("Resume", pausePanel, () => menu.ShowPauseMenu(2));
        // True for levels 1 to 47; on level 48 the completed panel keeps only Reload and Menu.
        if (index < Levels)
        {
            Btn("NextLevel", completedPanel, menu.LoadNextLevel);
            Btn("Continue", completedPanel, () => Manager().CompletedLevel());
        }
        // Declared before the button so its click lambda can capture the variable; the lambda
        // reads it at click time, after the next line has stored the component.
        RepositionBallButton repositionScript = null;
        Button reposition = Btn("Reposition", canvas, () => repositionScript.GoToTheNextTry());
        repositionScript = reposition.gameObject.AddComponent<RepositionBallButton>();

        LevelManager levelManager = levelManagerObject.AddComponent<LevelManager>();
        levelManager.currentNumberOfLives = 3;
        levelManager.nLivesText = Label("Lives", canvas);
        levelManager.nCoinsCaughtOnLevelText = Label("Coins", canvas);
        levelManager.levelText = Label("LevelName", canvas);
        levelManager.ballLivesImage = Make("BallLives", parent: canvas).AddComponent<Image>();
        levelManager.starsImage = Make("Stars", parent: completedPanel).AddComponent<Image>();
        levelManager.starSprites = Enumerable.Range(0, 4).Select(i => Art("stars" + i)).ToArray();
        levelManager.ballSprites = Enumerable.Range(0, Balls).Select(i => Art("ball" + i)).ToArray();
        levelManager.gameOverPanel = gameOverPanel;
        levelManager.levelCompletedPanel = completedPanel;
        levelManager.repositionBallButton = reposition;
        // One burst prefab is shared by all 30 ball prefabs as their deathPSBurst.
        ParticleSystem burst = Effect("DeathBurst");
        // balls[i] is the prefab wearing sprite "ball" + i, matching the shop's ball numbering.
        levelManager.balls = Enumerable.Range(0, Balls).Select(i => BallPrefab(i, burst)).ToArray();

        GameObject catapult = Make("Catapulte", "Catapulte", -6f, -2f);
        Look(catapult, "slingshot");
        Body(catapult, true);
        // The two sling edges sit 0.2 left and right of the catapult at x -6, and 0.4 above it.
        Make("LeftEdgeOfCatapulte", "LeftEdgeOfCatapulte", -6.2f, -1.6f).AddComponent<LineRenderer>();
        Make("RightEdgeOfCatapulte", "RightEdgeOfCatapulte", -5.8f, -1.6f).AddComponent<LineRenderer>();
        // The aimer shares the catapult's position, and its 0.8 trigger circle takes the finger
        // presses.
        GameObject aimer = Make("Aimer", "Aimer", -6f, -2f);
        aimer.AddComponent<Aimer>();
        Circle(aimer, 0.8f, true);
        PointerEvents aimerEvents = aimer.AddComponent<PointerEvents>();
        // The Projectile-tagged object is looked up at each press and release, so the callbacks
        // reach whichever ball carries that tag at that moment.
        aimerEvents.down = () => Ball().AimerClicked();
        aimerEvents.up = () => Ball().AimerUnclicked();
        Look(Make("ForceMeterEnvolucro", "ForceMeterEnvolucro", -8f, 4f), "meterFrame");
        Look(Make("MeterFilling", "MeterFilling", -8f, 4f), "meter");

        GameObject cameraObject = Make("Main Camera", "MainCamera");
        Camera camera = cameraObject.AddComponent<Camera>();
        // y is always 5 - 5.05 = -0.05; x depends on the aspect ratio, for 1.5 it is 7.5 - 8.95 =
        // -1.45.
        cameraObject.transform.position = new Vector3(10f * camera.aspect / 2f - 8.95f, 10f / 2f - 5.05f, -10f);
        // Matches zoom.cameraMaxX below and lies just left of the right death wall at x 28.
        cameraObject.AddComponent<CameraFollowBall>().rightCameraEdge = 27.5f;
        CameraZoom zoom = cameraObject.AddComponent<CameraZoom>();
        zoom.cameraMaxX = 27.5f;
        zoom.cameraMinY = -5.1f;
        // The intro pans from left to right up to (18, 8) at 0.2 each way, with one-second waits.
        CameraAutoMovement intro = cameraObject.AddComponent<CameraAutoMovement>();
        intro.moveLeftToRight = true;
        intro.maxPosition = new Vector2(18f, 8f);
        intro.movementSpeedRight = 0.2f;
        intro.movementSpeedLeft = 0.2f;
        intro.levelIntroWaitTime = 1f;
        intro.cornerWaitSeconds = 1f;

        GameObject goal = Make("Goal", "Goal", 3f, -1f);
        Look(goal, "goal");
        Circle(goal, 0.5f, true);
        Gravity goalGravity = goal.AddComponent<Gravity>();
        goalGravity.isAttachedToGoalGameObejct = true;
        // The goal pulls only the ball layer, mask 256; rocks are not drawn in.
        goalGravity.layersToPull = 1 << BallLayer;

        GameObject pickup = Effect("PickupEffect").gameObject;
        // Four regular coins plus the pink one; the coin at x 19 lies right of the goal among the
        // level objects.
        foreach (Vector2 at in new[] { new Vector2(-3.8f, 0.3f), new Vector2(1.6f, 1.2f), new Vector2(-2f, -0.1f), new Vector2(19f, 2f) })
        {
            Coin("Coin", at, pickup);
        }
        Coin("PinkCoin", new Vector2(-0.7f, 2f), pickup);

        // The floor, centred at x 9 with width 40, spans x -11 to 29; the side walls at -9.5 and
        // 28 span y -6 to 10; all three are triggers tagged DeathInvisibleWall.
        Wall(9f, -5.6f, 40f, 1f);
        Wall(-9.5f, 2f, 1f, 16f);
        Wall(28f, 2f, 1f, 16f);
        LevelObjects(pickup);
        return "Level " + index;
    }

    /// <summary>
    /// One of each level object, right of the goal: the camera shows them after a pan or a
    /// long shot.
    /// </summary>
    static void LevelObjects(GameObject pickup)
    {
        GameObject well = Make("GravityWell", x: 12f, y: 4f);
        Look(well, "well");
        Gravity wellGravity = well.AddComponent<Gravity>();
        // Pull radius and max radius are both 2 units around (12, 4).
        wellGravity.pullRadius = wellGravity.maxRadius = 2f;
        wellGravity.layersToPull = 1 << BallLayer | 1 << RockLayer;

        ParticleSystem bulletBurst = Make("BulletBurst").AddComponent<ParticleSystem>();
        // Stopped at once, before the three bullets take it as their death effect.
        bulletBurst.Stop();
        GameObject turret = Make("Turret", x: 16f, y: -4.5f);
        Look(turret, "turret");
        Shooter shooter = turret.AddComponent<Shooter>();
        // Three bullets are made up front, inactive, at the turret's spot, each with a kinematic
        // body and a 0.15 trigger circle.
        shooter.objectsToSpawn = Enumerable.Range(0, 3).Select(i =>
        {
            GameObject bullet = Make("Bullet" + i, x: 16f, y: -4.5f);
            Look(bullet, "bullet");
            Body(bullet, true);
            Circle(bullet, 0.15f, true);
            YellowFlowerBullet flower = bullet.AddComponent<YellowFlowerBullet>();
            flower.percentageOfSlowDown = 0.5f;
            flower.deathPS = bulletBurst;
            bullet.SetActive(false);
            return bullet;
        }).ToArray();
        shooter.initialWaitTime = 1f;
        shooter.intervalTime = 1f;
        // Bullets are limited to the box x 14 to 18, y -5 to 3.
        shooter.minLimits = new Vector2(14f, -5f);
        shooter.maxLimits = new Vector2(18f, 3f);
        shooter.bulletSpeed = 4f;

        // The same rock object is the prefab for all three spawners below.
        GameObject rock = Make("Rock");
        Host.MakePrefab(rock);
        rock.layer = RockLayer;
        Look(rock, "rock");
        Body(rock, false);
        Circle(rock, 0.3f, false);
        rock.AddComponent<DestructableByLimits>();
        // Rain spawns every 2 to 4 seconds at a random x from 20 to 26; Drop stops after 2 rocks;
        // Stream never stops.
        ObjectSpawner rain = Spawner("RockRain", 23f, rock, 2f, 4f);
        rain.spawnObjectsRandomX = true;
        rain.minX = 20f;
        rain.maxX = 26f;
        Spawner("RockDrop", 22f, rock, 1f, 3f).numberOfObjectsToSpawn = 2;
        Spawner("RockStream", 24f, rock, 3f, 6f).infiniteInstantiation = true;

        AutomaticMovement cloud = Make("Cloud", x: 10f, y: 7f).AddComponent<AutomaticMovement>();
        cloud.moveRight = true;
        cloud.minPositionX = 10f;
        cloud.maxPositionX = 26f;
        cloud.moveSpeed = 1f;
        // The lift moves between x 18 and 22, the elevator between y -3 and 2.
        MoveLeftRight lift = Platform("Lift", 20f, 0f).AddComponent<MoveLeftRight>();
        lift.minPositionX = 18f;
        lift.maxPositionX = 22f;
        lift.moveSpeed = 1f;
        MoveUpDown elevator = Platform("Elevator", 25f, -2f).AddComponent<MoveUpDown>();
        elevator.minPositionY = -3f;
        elevator.maxPositionY = 2f;
        elevator.moveSpeed = 1f;
        Spin(Platform("Spinner", 14f, -2f), 90f);
        ScaleChanger star = Make("Star", x: 11f, y: -3f).AddComponent<ScaleChanger>();
        // The star starts at full scale 1 and moves between 0.5 and 1.
        star.initialScale = star.maxScale = 1f;
        star.minScale = 0.5f;
        star.scaleSpeed = 0.5f;
        GameObject trampoline = Make("Trampoline", x: 18f, y: -4.6f);
        // Flattened to 0.3 of its height.
        trampoline.transform.localScale = new Vector3(1f, 0.3f, 1f);
        trampoline.AddComponent<TrampolimAnimation>();
        GameObject blinking = Make("BlinkBlock", x: 13f, y: 0f);
        Look(blinking, "block");
        blinking.AddComponent<BoxCollider2D>();
        Blink blink = blinking.AddComponent<Blink>();
        blink.blinkTime = 1f;
        blink.blinkTime2 = 0.5f;
        blink.startEnabled = true;

        // The anchor at (27, 8) and the ball at (25, 6) start about 2.83 apart (the square root of
        // 8), a bit under the rope's 3.
        GameObject pendulumAnchor = Make("Pendulum", x: 27f, y: 8f);
        pendulumAnchor.AddComponent<LineRenderer>();
        GameObject metalBall = Make("PendulumBall", "MetalBall", 25f, 6f);
        Look(metalBall, "metalBall");
        Circle(metalBall, 0.3f, false);
        SpringJoint2D rope = metalBall.AddComponent<SpringJoint2D>();
        rope.connectedBody = Body(pendulumAnchor, true);
        rope.distance = 3f;
        rope.frequency = 2f;
        Body(metalBall, false);
        pendulumAnchor.AddComponent<Pendulum>().metalBall = metalBall;

        GameObject actionButton = Make("ActionButton", x: 22f, y: -4.6f);
        actionButton.AddComponent<BoxCollider2D>().isTrigger = true;
        ActionButton press = actionButton.AddComponent<ActionButton>();
        // The button top is a child 0.2 above the button, so it moves with it.
        press.buttonUpObject = Make("ButtonTop", y: 0.2f, parent: actionButton);
        Look(press.buttonUpObject, "buttonTop");
        press.moveSpeed = 1f;
        // Each name is also the tag; both platforms spin at 60, with the reaction script first
        // enabled on SOSG and disabled on woodPlatform.
        foreach ((string tag, float x, bool spinning) in new[] { ("SOSG", 23.5f, true), ("woodPlatform", 21f, false) })
        {
            GameObject reacting = Platform(tag, x, -2.5f);
            reacting.tag = tag;
            Spin(reacting, 60f);
            ActionButtonReaction reaction = reacting.AddComponent<ActionButtonReaction>();
            reaction.actionButton = actionButton;
            reaction.initialScriptEnabled = spinning;
        }

        GameObject wheeled = Platform("WheelPlatform", 20f, -3.5f);
        // A kinematic platform given a start speed of 2 to the right, limited to x 18 to 23.
        wheeled.GetComponent<Rigidbody2D>().velocity = new Vector2(2f, 0f);
        MovablePlatformWheel platformWheel = wheeled.AddComponent<MovablePlatformWheel>();
        platformWheel.wheel = Make("Wheel", y: -0.3f, parent: wheeled);
        // Speed 0 gives the wheel a rotation component that does not yet turn.
        Spin(platformWheel.wheel, 0f);
        platformWheel.minX = 18f;
        platformWheel.maxX = 23f;

        GameObject bumper = Make("Bumper", x: 12f, y: -1f);
        Look(bumper, "bumper");
        Circle(bumper, 0.5f, true);
        bumper.AddComponent<AddRadialForce>().forceApplied = 500f;
        GameObject fan = Make("Fan", x: 16f, y: 1f);
        fan.AddComponent<BoxCollider2D>().size = new Vector2(1f, 3f);
        // GetComponent returns the box added on the line above, so the same collider becomes the
        // trigger.
        fan.GetComponent<BoxCollider2D>().isTrigger = true;
        AddForceTrigger wind = fan.AddComponent<AddForceTrigger>();
        wind.maxForce = 10f;
        wind.multiplier = 300f;
        GameObject kicked = Make("Kicked", x: 10f, y: -4f);
        Look(kicked, "box");
        Circle(kicked, 0.3f, false);
        kicked.AddComponent<DestructableByLimits>();
        AddForceInIntervals kicks = kicked.AddComponent<AddForceInIntervals>();
        kicks.rb = Body(kicked, false);
        // With gravity off the box only moves by the 20-unit sideways push, once each second.
        kicks.rb.gravityScale = 0f;
        kicks.waitInterval = 1f;
        kicks.force = new Vector2(20f, 0f);
        GameObject rocket = Make("Rocket", x: 11f, y: 6f);
        Look(rocket, "rocket");
        Body(rocket, false);
        Circle(rocket, 0.3f, false);
        rocket.AddComponent<DestructableByLimits>();
        rocket.AddComponent<AddForce>().thrust = 300f;

        GameObject slow = Make("SlowDown", x: 14f, y: 0f);
        Look(slow, "slowDown");
        Circle(slow, 0.3f, true);
        SlowDownBall slowDown = slow.AddComponent<SlowDownBall>();
        slowDown.slowByPercentage = 0.5f;
        slowDown.pickupPS = pickup;
        GameObject swap = Make("Swap", x: 17f, y: 6f);
        swap.AddComponent<BoxCollider2D>().size = new Vector2(2f, 2f);
        swap.GetComponent<BoxCollider2D>().isTrigger = true;
        SubstituteWithSpawned substitute = swap.AddComponent<SubstituteWithSpawned>();
        substitute.objectSpawner = Make("SwapSpawner", parent: swap);
        Look(substitute.objectSpawner, "swapBefore");
        Circle(substitute.objectSpawner, 0.3f, true);
        substitute.objectSpawner.AddComponent<SubstituteWithSpawnedChild>().pickupPS = pickup;
        substitute.objectToSpawn = Make("SwapResult", parent: swap);
        Look(substitute.objectToSpawn, "swapAfter");
        substitute.objectToSpawn.SetActive(false);
        // A child at local (0, -0.5) under TileHolder at (19, 4.5), so it sits at world (19, 4).
        GameObject metalCircle = Make("YellowMetalCircle", "YellowMetalCircle", 0f, -0.5f, Make("TileHolder", x: 19f, y: 4.5f));
        Look(metalCircle, "metalCircle");
        Body(metalCircle, true);
        Circle(metalCircle, 0.3f, false);
        metalCircle.AddComponent<UndoIsKinematic>();
        metalCircle.AddComponent<DestructableByLimits>();
        GameObject block = Make("Block", x: 15f, y: -2f);
        Look(block, "block");
        block.AddComponent<BoxCollider2D>();
        block.AddComponent<BisappearByCollision>();

        GameObject portals = Make("Portals");
        PortalsManagement pair = portals.AddComponent<PortalsManagement>();
        // The portals are children of Portals at its origin, so their local positions are their
        // world positions.
        pair.redPortal = Portal("RedPortal", 10.5f, 2f, portals);
        pair.bluePortal = Portal("BluePortal", 25f, 0.5f, portals);

        // Two mouse-driven slingshot balls, at x 21 and 24, one for each projectile type.
        MouseSlingshot<Projectile>(21f);
        MouseSlingshot<ProjectileV2>(24f);
    }

    /// <summary>
    /// The tag is also the object's name and sprite name; the strong pull of 100 acts only on the
    /// ball layer.
    /// </summary>
    static GameObject Portal(string tag, float x, float y, GameObject parent)
    {
        GameObject portal = Make(tag, tag, x, y, parent);
        Look(portal, tag);
        Circle(portal, 0.5f, true);
        Gravity pull = portal.AddComponent<Gravity>();
        pull.gravitationalPull = 100f;
        pull.layersToPull = 1 << BallLayer;
        return portal;
    }

    /// <summary>
    /// T must have public fields named leftSling and rightSling, because GetField with just a name
    /// finds only public members.
    /// </summary>
    static void MouseSlingshot<T>(float x) where T : MonoBehaviour
    {
        string name = typeof(T).Name;
        GameObject anchor = Make(name + "Slingshot", x: x, y: 3f);
        Look(anchor, "slingshot");
        LineRenderer left = Make(name + "Left", x: x - 0.2f, y: 3.3f).AddComponent<LineRenderer>();
        LineRenderer right = Make(name + "Right", x: x + 0.2f, y: 3.3f).AddComponent<LineRenderer>();
        GameObject ball = Make(name + "Ball", "MouseBall", x, 3f);
        Look(ball, "ball0");
        Body(ball, false);
        Circle(ball, 0.25f, false);
        // The ball starts at the anchor's point and is held to its kinematic body by a spring
        // joint.
        ball.AddComponent<SpringJoint2D>().connectedBody = Body(anchor, true);
        ball.AddComponent<DestructableByLimits>();
        T projectile = ball.AddComponent<T>();
        typeof(T).GetField("leftSling").SetValue(projectile, left);
        typeof(T).GetField("rightSling").SetValue(projectile, right);
    }

    static GameObject BallPrefab(int index, ParticleSystem burst)
    {
        GameObject ball = Make("Ball" + index, "Projectile");
        // Each ball is made a prefab right after it is created; LevelManager gets the prefabs, not
        // live balls.
        Host.MakePrefab(ball);
        ball.layer = BallLayer;
        Look(ball, "ball" + index);
        Body(ball, false);
        ball.AddComponent<SpringJoint2D>();
        ball.AddComponent<LineRenderer>();
        Circle(ball, 0.25f, false);
        ball.AddComponent<SlingShotCapable>().deathPSBurst = burst;
        ball.AddComponent<ProjectileMainScript>().maxDistanceToTheCenterOfPortals = 0.3f;
        return ball;
    }

    static ParticleSystem Effect(string name)
    {
        GameObject effect = Make(name);
        Host.MakePrefab(effect);
        return effect.AddComponent<ParticleSystem>();
    }

    /// <summary>
    /// A coin's tag picks its sprite: "Coin" shows coin, any other tag shows pinkCoin.
    /// </summary>
    static void Coin(string tag, Vector2 at, GameObject pickup)
    {
        GameObject coin = Make(tag, tag, at.x, at.y);
        Look(coin, tag == "Coin" ? "coin" : "pinkCoin");
        Circle(coin, 0.3f, true);
        coin.AddComponent<CoinScript>().pickupPS = pickup;
    }

    static void Wall(float x, float y, float width, float height)
    {
        BoxCollider2D wall = Make("DeathInvisibleWall", "DeathInvisibleWall", x, y).AddComponent<BoxCollider2D>();
        wall.size = new Vector2(width, height);
        wall.isTrigger = true;
    }

    static GameObject Platform(string name, float x, float y)
    {
        GameObject platform = Make(name, x: x, y: y);
        Look(platform, "platform");
        Body(platform, true);
        platform.AddComponent<BoxCollider2D>().size = new Vector2(2f, 0.3f);
        return platform;
    }

    /// <summary>
    /// Turns about the z axis, the axis pointing out of the 2D screen.
    /// </summary>
    static void Spin(GameObject go, float speed)
    {
        ObjectConstantRotation rotation = go.AddComponent<ObjectConstantRotation>();
        rotation.rotationAxis = new Vector3(0f, 0f, 1f);
        rotation.rotationSpeed = speed;
    }

    static ObjectSpawner Spawner(string name, float x, GameObject prefab, float minTime, float maxTime)
    {
        // Every spawner sits at y 8, above the play area.
        ObjectSpawner spawner = Make(name, x: x, y: 8f).AddComponent<ObjectSpawner>();
        spawner.gameobjects = new[] { prefab };
        spawner.minTime = minTime;
        spawner.maxTime = maxTime;
        return spawner;
    }

    static SlingShotCapable Ball()
    {
        // Looked up on each call, so it finds whichever object has the Projectile tag at that
        // moment.
        return GameObject.FindGameObjectWithTag("Projectile").GetComponent<SlingShotCapable>();
    }

    static GameManager Manager()
    {
        // Looked up at click time by tag.
        return GameObject.FindGameObjectWithTag("GameManager").GetComponent<GameManager>();
    }

    static GameObject Make(string name, string tag = "Untagged", float x = 0f, float y = 0f, GameObject parent = null)
    {
        GameObject go = new GameObject(name) { tag = tag };
        // With a parent, x and y are relative to it; without one they are world coordinates.
        go.transform.parent = parent == null ? null : parent.transform;
        go.transform.localPosition = new Vector3(x, y, 0f);
        return go;
    }

    static GameObject[] Pages(string name, int count, GameObject canvas)
    {
        GameObject[] pages = Enumerable.Range(0, count).Select(i => Make(name + i, parent: canvas)).ToArray();
        // Only the first page stays active; the arrow buttons switch pages.
        foreach (GameObject page in pages.Skip(1))
        {
            page.SetActive(false);
        }
        return pages;
    }

    static Sprite Art(string name)
    {
        // The sprite carries only a name, which Game.Show prints.
        return new Sprite { name = name };
    }

    static void Look(GameObject go, string sprite)
    {
        go.AddComponent<SpriteRenderer>().sprite = Art(sprite);
    }

    static Rigidbody2D Body(GameObject go, bool kinematic)
    {
        Rigidbody2D body = go.AddComponent<Rigidbody2D>();
        body.isKinematic = kinematic;
        return body;
    }

    static void Circle(GameObject go, float radius, bool trigger)
    {
        CircleCollider2D circle = go.AddComponent<CircleCollider2D>();
        circle.radius = radius;
        circle.isTrigger = trigger;
    }

    static Button Btn(string name, GameObject parent, UnityAction onClick, string sprite = null)
    {
        GameObject go = Make(name, parent: parent);
        // A button given no sprite name has a null sprite, so Game.Show prints it without one.
        go.AddComponent<Image>().sprite = sprite == null ? null : Art(sprite);
        Button button = go.AddComponent<Button>();
        button.onClick.AddListener(onClick);
        return button;
    }

    static Text Label(string name, GameObject parent, string text = "")
    {
        Text label = Make(name, parent: parent).AddComponent<Text>();
        label.text = text;
        return label;
    }
}

/// <summary>
/// The editor's pointer events on an object: pressing and lifting the first finger on its
/// collider.
/// </summary>
public class PointerEvents : MonoBehaviour
{
    /// <summary>
    /// Set by the scene builder; Unity calls OnMouseDown and OnMouseUp for presses on this object's
    /// collider.
    /// </summary>
    public UnityAction down;
    public UnityAction up;

    void OnMouseDown()
    {
        down();
    }

    void OnMouseUp()
    {
        up();
    }
}
