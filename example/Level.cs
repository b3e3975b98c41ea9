// Unity's part of the start: builds the level as its scene file would, each object's fields set
// as the Inspector would and its events wired as the scene would.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;
using ControlFreak2;
using DG.Tweening;

/// <summary>
/// Every object here goes through Make, so each one joins Engine.scene and can be reached by name
/// from the commands read later.
/// </summary>
public static class Level
{
    public static void Build(int mission)
    {
        // Reset empties the scene and the queue of pending Invokes and coroutines, so a second
        // Build starts with none of the first level's objects or callbacks left over.
        Engine.Reset();
        // AddComponent runs Awake at once on an active object, so fields assigned after it, like
        // selectedMission here, are not yet set in Awake but are in place for Start, which runs in
        // the frame at the end of Build.
        Make("GAME MANAGER").AddComponent<GameManager>().selectedMission = mission;

        GameplayManager gameplay = Make("GAMEPLAY MANAGER").AddComponent<GameplayManager>();
        gameplay.cameraControllerRig = Make("CAMERA RIG").AddComponent<CameraController>();
        gameplay.cameraControllerRig.AnchorOffset = new Vector3(0, 2, 0);
        // Made inactive so it stays hidden until GameplayManager.MissionFailed activates it; the
        // other objects made with active false below also start hidden.
        gameplay.missionFailedScreen = Make("MISSION FAILED", false);
        gameplay.failedReason = Make("FAILED REASON").AddComponent<Text>();
        gameplay.timeLeft = Make("TIME TAKEN").AddComponent<Text>();
        gameplay.handTutorial = Make("HAND TUTORIAL", false);
        gameplay.swipeHint = Make("SWIPE HINT", false);
        gameplay.swipeHint.AddComponent<Animator>();
        gameplay.dismissText = Make("DISMISS TEXT", false);
        gameplay.dismissText.AddComponent<Animator>();

        GameObject sound = Make("SOUND MANAGER");
        // The assassinate sound is an AudioSource on the sound manager's own object.
        sound.AddComponent<SoundManager>().assassinateSound = sound.AddComponent<AudioSource>();
        Make("HUD MANAGER").AddComponent<bl_HudManager>().Huds = new[] { new HudInfo() };
        GameObject objectives = Make("OBJECTIVES");
        objectives.AddComponent<ObjectivesScript>().objectiveText = objectives.AddComponent<Text>();
        // NightVisionScript.DoNight turns this initially inactive effect on.
        Make("NIGHT VISION").AddComponent<NightVisionScript>().nightVisionEffect = Make("NIGHT VISION EFFECT", false);
        Make("LOCK PICK").AddComponent<AnalogLockpickScript>().canControl = true;
        GameObject lasers = Make("LASERS");
        // The same LASERS object is handed to the wire-cut minigame later in Build as its
        // currentLasers.
        lasers.AddComponent<DeactivateLaserSwitch>().lasers = new[] { Make("LASER 1"), Make("LASER 2") };

        GameObject timerObject = Make("TIMER");
        TimerScript timer = timerObject.AddComponent<TimerScript>();
        // Fifteen times rising from 120 in steps of 10: index 0 gives 120, index 3 gives 150,
        // index 14 gives 260; mission1stTime is set apart, to 90.
        timer.missionTimers = Enumerable.Range(0, 15).Select(i => 120f + 10 * i).ToArray();
        timer.mission1stTime = 90;
        timer.currentLevelTime = Make("LEVEL TIME").AddComponent<Text>();
        timer.currentLockPickTime = Make("LOCK PICK TIME").AddComponent<Text>();
        timer.beepSound = timerObject.AddComponent<AudioSource>();

        GameObject player = Make("PLAYER");
        // The tag lets GameObject.FindGameObjectWithTag("Player") find this object while it is
        // active.
        player.tag = "Player";
        CapsuleCollider body = player.AddComponent<CapsuleCollider>();
        body.center = new Vector3(0, 0.94f, 0);
        body.height = 1.9f;
        // A capsule 1.9 high centred at 0.94 spans y from -0.01 to 1.89 around the player's
        // origin.
        body.radius = 0.3f;
        player.AddComponent<Animator>();
        PlayerControl control = player.AddComponent<PlayerControl>();
        // Sprites are named so that Object.ToString, and with it the show command, prints which
        // sprite a field holds.
        control.standBtnSprite = new Sprite { name = "standBtnSprite" };
        control.crouchBtnSprite = new Sprite { name = "crouchBtnSprite" };
        control.walkBtnSprite = new Sprite { name = "walkBtnSprite" };
        control.runBtnSprite = new Sprite { name = "runBtnSprite" };
        control.controlBtns = Make("CONTROL BUTTONS");
        control.movementStick = Make("MOVEMENT STICK");
        // Both buttons are children of CONTROL BUTTONS, so deactivating that object makes them
        // inactive in hierarchy too, which makes a click on them refused.
        control.crouchStandBtn = Make("CROUCH BUTTON", true, control.controlBtns);
        // The crouch button starts showing the crouch sprite and the run button the run sprite,
        // the same Sprite objects PlayerControl holds.
        control.crouchStandBtn.AddComponent<TouchButtonSpriteAnimator>().spriteNeutral.sprite = control.crouchBtnSprite;
        control.walkRunBtn = Make("RUN BUTTON", true, control.controlBtns);
        control.walkRunBtn.AddComponent<TouchButtonSpriteAnimator>().spriteNeutral.sprite = control.runBtnSprite;
        control.hitBoxLeft = Make("HIT BOX LEFT", false);
        control.hitBoxRight = Make("HIT BOX RIGHT", false);
        control.canHit = true;
        // control.enemy is the Animator of ENEMY at (0, 0, 20), not the object; ENEMY 2 at (20, 0,
        // 20) goes into the stone detection list beside it.
        control.enemy = Enemy("ENEMY", new Vector3(0, 0, 20)).GetComponent<Animator>();
        Make("STONE DETECTION").AddComponent<StoneDetectionOfEnemy>().enemiesToStone = new[] { control.enemy.gameObject, Enemy("ENEMY 2", new Vector3(20, 0, 20)) };

        GameObject car = Make("ENEMY CAR");
        car.transform.position = new Vector3(30, 0, 0);
        SimpleEnemyCar enemyCar = car.AddComponent<SimpleEnemyCar>();
        // The eye is a child of the car, yet its position is set on its own: one unit above the
        // car's (30, 0, 0).
        enemyCar.eye = Make("CAR EYE", true, car).transform;
        enemyCar.eye.position = new Vector3(30, 1, 0);
        enemyCar.onPlayerDetected = new UnityEvent();
        // Detection by the car shows the MISSION FAILED screen through
        // GameplayManager.MissionFailed; listeners run in the order they were added.
        enemyCar.onPlayerDetected.AddListener(gameplay.MissionFailed);
        GameObject wall = Make("WALL");
        wall.transform.position = new Vector3(0, 0, -30);
        // A capsule of radius 1, 30 units behind the player's origin on z.
        wall.AddComponent<CapsuleCollider>().radius = 1;

        GameObject zone = Make("TRIGGER ZONE");
        zone.transform.position = new Vector3(0, 0, 50);
        CapsuleCollider zoneCollider = zone.AddComponent<CapsuleCollider>();
        // A trigger collider of radius 2, 50 units ahead on z; onEnter shows ZONE ALARM and onExit
        // hides it again.
        zoneCollider.isTrigger = true;
        zoneCollider.radius = 2;
        TriggerGenericScript trigger = zone.AddComponent<TriggerGenericScript>();
        GameObject zoneAlarm = Make("ZONE ALARM", false);
        trigger.onEnter = new UnityEvent();
        trigger.onEnter.AddListener(() => zoneAlarm.SetActive(true));
        trigger.onExit = new UnityEvent();
        trigger.onExit.AddListener(() => zoneAlarm.SetActive(false));

        Image blurBG = Make("TUTORIAL BG").AddComponent<Image>();
        GameObject tutorial = Make("TUTORIAL");
        tutorial.AddComponent<Animator>();
        GameObject ball = Make("BALL", true, tutorial);
        // The two tweens on one object differ only by id, so DORestartById can restart one without
        // the other.
        ball.AddComponent<DOTweenAnimation>().id = "Show Ball";
        ball.AddComponent<DOTweenAnimation>().id = "Hide Ball";
        Make("TUTORIAL TEXT", true, tutorial);
        TutorialLineAnimation line = tutorial.AddComponent<TutorialLineAnimation>();
        line.blurMat = new Material { name = "Blur" };
        line.blurBG = blurBG;

        GameObject intro = Make("INTRO");
        intro.AddComponent<DOTweenAnimation>().id = "Start Mission 9";
        startGameAndDeactivateThings start = intro.AddComponent<startGameAndDeactivateThings>();
        // Both intro objects start inactive; MainGameItems lists the same control buttons and
        // stick objects that PlayerControl holds.
        start.animationGameObject = Make("INTRO ANIMATION", false);
        start.level9AGameObject = Make("LEVEL 9A", false);
        start.MainGameItems = new[] { control.controlBtns, control.movementStick };

        // Built after LASERS exists, since the minigame keeps that object as currentLasers.
        WireCutMinigame(lasers);
        // The scene starts: its first frame runs Start on every script.
        Engine.Frame(1 / 60f);
    }

    /// <summary>
    /// Builds the five-wire minigame: each wire is a clickable button under MAIN WIRE PANEL with
    /// two node images beneath it, and the wire and node fields are filled by name through Set.
    /// </summary>
    static void WireCutMinigame(GameObject lasers)
    {
        GameObject minigame = Make("WIRECUT MINIGAME");
        minigame.AddComponent<Animator>();
        minigame.AddComponent<CanvasGroup>();
        WirebreakHack hack = minigame.AddComponent<WirebreakHack>();
        hack.mainWirePanel = Make("MAIN WIRE PANEL", true, minigame);
        // DONE WIRE PANEL starts inactive inside the active minigame, so it is hidden in
        // hierarchy.
        hack.doneWirePanel = Make("DONE WIRE PANEL", false, minigame);
        hack.triesRemaining = Make("TRIES TEXT", true, minigame).AddComponent<Text>();
        Make("WIRE LIGHTS", true, minigame).AddComponent<Animator>().enabled = false;
        hack.brokenWireSprite = new Sprite { name = "brokenWireSprite" };
        hack.activeNodeSprite = new Sprite { name = "activeNodeSprite" };
        hack.inactiveNodeSprite = new Sprite { name = "inactiveNodeSprite" };
        GameObject[] row1 = new GameObject[5], row2 = new GameObject[5];
        for (int i = 0; i < 5; i++)
        {
            // A fresh variable per pass: the listener below captures wireIndex, whereas capturing
            // i would make every button read the value i has after the loop, 5.
            int wireIndex = i + 1;
            GameObject wire = Make("WIRE " + wireIndex, true, hack.mainWirePanel);
            wire.AddComponent<Image>();
            wire.AddComponent<Animator>();
            Button button = wire.AddComponent<Button>();
            // Clicking WIRE 3 calls CheckForBreakingWire(3).
            button.onClick.AddListener(() => hack.CheckForBreakingWire(wireIndex));
            // Fills the fields wire1 to wire5 by name with the Button, not the GameObject.
            Set(hack, "wire" + wireIndex, button);
            // Each wire joins the node of row 1 and the node of row 2 under it.
            row1[i] = Node("NODE 1-" + wireIndex, wire, hack.inactiveNodeSprite);
            row2[i] = Node("NODE 2-" + wireIndex, wire, hack.inactiveNodeSprite);
        }
        // The arrays hold nodes in wire order: nodesRow1[0] is NODE 1-1 under WIRE 1, nodesRow2[4]
        // is NODE 2-5 under WIRE 5.
        Set(hack, "nodesRow1", row1);
        Set(hack, "nodesRow2", row2);
        hack.brokenWiresTopRow = "";
        hack.brokenWiresBottomRow = "";
        hack.row1Speed = 1;
        hack.row2Speed = 2;
        hack.row1Started = true;
        hack.row2Started = true;
        // Three tries; both rows start with their started flag set, and row 2's speed is twice row
        // 1's.
        hack.triesInHand = 3;
        hack.currentLasers = lasers;
    }

    /// <summary>
    /// Builds an enemy at the position with an Animator, a collider, EnemyAIScript and a
    /// NavMeshAgent, its hit areas as children, and returns the object.
    /// </summary>
    static GameObject Enemy(string name, Vector3 position)
    {
        GameObject enemy = Make(name);
        enemy.transform.position = position;
        enemy.AddComponent<Animator>();
        enemy.AddComponent<CapsuleCollider>();
        EnemyAIScript ai = enemy.AddComponent<EnemyAIScript>();
        // The agent is what CallEnemyAtStonePoint sends toward stonePoint.
        ai.agent = enemy.AddComponent<NavMeshAgent>();
        ai.bodyHitArea = Make(name + " BODY HIT AREA", true, enemy);
        ai.hitBox1 = Make(name + " HIT BOX 1", true, enemy);
        ai.hitBox2 = Make(name + " HIT BOX 2", true, enemy);
        // The stone point is not a child of the enemy: it sits 10 units toward -x, e.g. (-10, 0,
        // 20) for ENEMY at (0, 0, 20).
        ai.stonePoint = Make(name + " STONE POINT").transform;
        ai.stonePoint.position = position + new Vector3(-10, 0, 0);
        return enemy;
    }

    /// <summary>
    /// A node image with the given sprite and a disabled Animator, parented to its wire; Build
    /// passes the inactive node sprite for every node.
    /// </summary>
    static GameObject Node(string name, GameObject wire, Sprite sprite)
    {
        GameObject node = Make(name, true, wire);
        node.AddComponent<Image>().sprite = sprite;
        node.AddComponent<Animator>().enabled = false;
        return node;
    }

    /// <summary>
    /// Activity is set before the caller adds scripts, so a script added to an object made
    /// inactive, or under an inactive parent, gets no Awake; a null parent leaves the object at the
    /// root.
    /// </summary>
    static GameObject Make(string name, bool active = true, GameObject parent = null)
    {
        GameObject go = new GameObject(name);
        go.SetActive(active);
        go.transform.parent = parent?.transform;
        return go;
    }

    // Sets a field of a script, whatever its access, as the Inspector does; text is converted to
    // the field's type.
    public static void Set(object script, string field, object value)
    {
        FieldInfo info = script.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
        // A string such as "1.5" becomes a float the same way on any locale; a value of another
        // type is stored as given and must already fit the field, and a field name the type lacks
        // leaves info null so the call throws.
        info.SetValue(script, value is string text ? Convert.ChangeType(text, info.FieldType, CultureInfo.InvariantCulture) : value);
    }
}
