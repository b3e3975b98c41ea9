/*
 * Builds a game scene for a mission number, drives it with text commands, and reads component
 * state back by object name to check crouching, running, the punch combo, assassinations, enemy
 * sight, countdowns, trigger zones, the tutorial overlay, the wire-cut minigame and a mission
 * intro. Every test starts with Play, and later Commands.Run calls continue the same scene, so the
 * order of commands is the order of events. The lookup helpers search the live scene by name on
 * each call, so renaming an object in a test changes which name later commands and lookups must
 * use. The scene is shared static state, so the assembly attribute runs tests one at a time.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using ControlFreak2;
using DG.Tweening;
using Xunit;

// The stand-in's scene is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test builds the example's scene and plays it with the start's own commands.
public class JobTests
{
    /// <summary>
    /// Returns everything written to the console while the level is built and the commands run, so
    /// a test can count output lines. Calling it a second time in one test builds the level again,
    /// and the tests then fetch components by name afresh.
    /// </summary>
    static string Play(int mission, params string[] commands)
    {
        StringWriter output = new StringWriter();
        // Console.SetOut swaps the process-wide writer, so tests running in parallel would also
        // mix their output.
        Console.SetOut(output);
        Level.Build(mission);
        foreach (string command in commands)
        {
            Commands.Run(command);
        }
        return output.ToString();
    }

    /// <summary>
    /// FirstOrDefault gives null when no object has the name, so Get, Active and ButtonSprite then
    /// throw. OtherMissionsSkipTheTutorialAndTheIntro relies on this null to show an object is
    /// absent.
    /// </summary>
    static GameObject Find(string name)
    {
        return Engine.scene.FirstOrDefault(go => go.name == name);
    }

    static T Get<T>(string name)
    {
        return Find(name).GetComponent<T>();
    }

    [Fact]
    public void CrouchKeyCrouchesThenStands()
    {
        // The C key toggles crouching. Crouched, the collider is centre 0.6 and height 1.32, the
        // camera anchor is 1.5 and the crouch button shows the stand sprite. Standing, these are
        // 0.94, 1.9, 2 and the crouch sprite.
        Play(0, "key C");
        PlayerControl player = Get<PlayerControl>("PLAYER");
        CapsuleCollider body = Get<CapsuleCollider>("PLAYER");
        Assert.True(player.isCrouching);
        Assert.Equal(true, Get<Animator>("PLAYER").parameters["isCrouching"]);
        Assert.Equal(1.5f, Get<CameraController>("CAMERA RIG").AnchorOffset.y);
        Assert.Equal((0.6f, 1.32f), (body.center.y, body.height));
        Assert.Same(player.standBtnSprite, Get<TouchButtonSpriteAnimator>("CROUCH BUTTON").spriteNeutral.sprite);

        Commands.Run("key C");
        Assert.False(player.isCrouching);
        Assert.Equal(2f, Get<CameraController>("CAMERA RIG").AnchorOffset.y);
        Assert.Equal((0.94f, 1.9f), (body.center.y, body.height));
        Assert.Same(player.crouchBtnSprite, Get<TouchButtonSpriteAnimator>("CROUCH BUTTON").spriteNeutral.sprite);
    }

    static bool Active(string name)
    {
        return Find(name).activeInHierarchy;
    }

    static object Parameter(string name, string parameter)
    {
        // GetValueOrDefault yields null for a parameter that was never set instead of throwing.
        // The tutorial test uses this to show "Hide Swipe" has not fired yet.
        return Get<Animator>(name).parameters.GetValueOrDefault(parameter);
    }

    static Sprite ButtonSprite(string name)
    {
        return Get<TouchButtonSpriteAnimator>(name).spriteNeutral.sprite;
    }

    [Fact]
    public void RunStateAllowsShiftToToggleRunningAndForbiddingStopsIt()
    {
        // ChangeRunState allows running, C crouches, and LeftShift then runs. Starting the run
        // restores the standing collider, camera and crouch sprite, and the run button shows the
        // walk sprite while running.
        Play(0, "send PLAYER ChangeRunState", "key C", "key LeftShift");
        PlayerControl player = Get<PlayerControl>("PLAYER");
        Assert.True(player.isRunning);
        Assert.False(player.isCrouching);
        Assert.Equal(true, Parameter("PLAYER", "isRunning"));
        Assert.Equal((0.94f, 1.9f), (Get<CapsuleCollider>("PLAYER").center.y, Get<CapsuleCollider>("PLAYER").height));
        Assert.Equal(2f, Get<CameraController>("CAMERA RIG").AnchorOffset.y);
        Assert.Same(player.crouchBtnSprite, ButtonSprite("CROUCH BUTTON"));
        Assert.Same(player.walkBtnSprite, ButtonSprite("RUN BUTTON"));

        Commands.Run("key LeftShift");
        Assert.False(player.isRunning);
        Assert.Same(player.runBtnSprite, ButtonSprite("RUN BUTTON"));

        // Shift starts the run again, and a second ChangeRunState both stops it and clears the
        // animator's isRunning flag.
        Commands.Run("key LeftShift");
        Commands.Run("send PLAYER ChangeRunState");
        Assert.False(player.isRunning);
        Assert.Equal(false, Parameter("PLAYER", "isRunning"));
        Assert.Same(player.runBtnSprite, ButtonSprite("RUN BUTTON"));
    }

    [Fact]
    public void ShiftDoesNothingUntilRunningIsAllowedAndPunchStopsTheRun()
    {
        // Until ChangeRunState has been sent, LeftShift leaves isRunning false, and the player
        // stays crouched.
        Play(0, "key C", "key LeftShift");
        PlayerControl player = Get<PlayerControl>("PLAYER");
        Assert.False(player.isRunning);
        Assert.True(player.isCrouching);

        Commands.Run("send PLAYER ChangeRunState");
        Commands.Run("key LeftShift");
        // A punch pressed during a run ends it and puts back the run sprite.
        Commands.Run("key P");
        Assert.False(player.isRunning);
        Assert.Same(player.runBtnSprite, ButtonSprite("RUN BUTTON"));
    }

    [Fact]
    public void AssassinationTurnsTheEnemyOffAndTriggersTheKillHalfASecondLater()
    {
        // The expected forward (0.6, 0.8) is the direction (3, 4) divided by its length 5, so the
        // player turns toward the moved enemy before the kill.
        Play(0, "move ENEMY 3 0 4", "key X", "wait 0.1", "send PLAYER AssassninateEnemy");
        Assert.Equal((0.6f, 0.8f), (Find("PLAYER").transform.forward.x, Find("PLAYER").transform.forward.z));
        Assert.Equal(true, Parameter("PLAYER", "Walk Forward"));
        Assert.Equal(true, Parameter("PLAYER", "Kill Strangle"));
        EnemyAIScript enemy = Get<EnemyAIScript>("ENEMY");
        Assert.False(enemy.agent.enabled);
        Assert.False(Active("ENEMY BODY HIT AREA") || Active("ENEMY HIT BOX 1") || Active("ENEMY HIT BOX 2"));
        Assert.False(Get<CapsuleCollider>("ENEMY").enabled);
        // Straight after the call, the enemy's agent, hit areas and collider are off, but the
        // sound has not started yet.
        Assert.False(Get<AudioSource>("SOUND MANAGER").isPlaying);

        // After half a second, the kill sound plays and the enemy's strangle animation is
        // triggered.
        Commands.Run("wait 0.5");
        Assert.True(Get<AudioSource>("SOUND MANAGER").isPlaying);
        Assert.Equal(true, Parameter("ENEMY", "Assassinate Strangle"));
    }

    [Fact]
    public void ChipkuKillPicksTheOtherVariantAndAnUnassignedHitBoxKeepsTheEnemyParts()
    {
        // With chipkuKill set, the plain "Kill" and "Assassinate" triggers are used instead of the
        // strangle ones.
        Play(0, "set ENEMY chipkuKill True");
        EnemyAIScript enemy = Get<EnemyAIScript>("ENEMY");
        // Clearing hitBox2 before the kill leaves the agent and hit areas on, while the enemy
        // collider is still disabled.
        enemy.hitBox2 = null;
        Commands.Run("send PLAYER AssassninateEnemy");
        Commands.Run("wait 0.5");
        Assert.True(enemy.agent.enabled && Active("ENEMY BODY HIT AREA") && Active("ENEMY HIT BOX 1"));
        Assert.False(Get<CapsuleCollider>("ENEMY").enabled);
        Assert.Equal(true, Parameter("PLAYER", "Kill"));
        Assert.Equal(true, Parameter("ENEMY", "Assassinate"));
    }

    [Fact]
    public void PunchComboGoesThroughPunch2AndKickThenHitBoxesGoOff()
    {
        // Two presses with no combo check leave HitCount at 1, and both hand hit boxes stay on.
        Play(0, "key P", "key P");
        PlayerControl player = Get<PlayerControl>("PLAYER");
        Assert.Equal(1, Parameter("PLAYER", "HitCount"));
        Assert.True(Active("HIT BOX LEFT") && Active("HIT BOX RIGHT"));

        // The combo moves on only when CheckForNextS is sent while the matching animation plays. A
        // second press during Punch 1 gives 2, and a third press during Punch 2 gives 3.
        Play(0, "key P", "key P", "play PLAYER Punch 1", "send PLAYER CheckForNextS Punch");
        Assert.Equal(2, Parameter("PLAYER", "HitCount"));
        Commands.Run("key P");
        Commands.Run("play PLAYER Punch 2");
        Commands.Run("send PLAYER CheckForNextS Punch");
        Assert.Equal(3, Parameter("PLAYER", "HitCount"));
        Commands.Run("play PLAYER Kick");
        Commands.Run("send PLAYER CheckForNextS Kick");
        // The Kick check resets HitCount and hitNum to 0 and allows hitting again.
        Assert.Equal((0, 0, true), (Parameter("PLAYER", "HitCount"), Get<PlayerControl>("PLAYER").hitNum, Get<PlayerControl>("PLAYER").canHit));
        Commands.Run("wait 0.8");
        Assert.False(Active("HIT BOX LEFT") || Active("HIT BOX RIGHT"));
    }

    [Fact]
    public void ComboEndsAfterOnePressOrExactlyTwoAndStopsCountingOutsideThePunches()
    {
        // A single press checked during Punch 1 ends the combo at 0.
        Play(0, "key P", "play PLAYER Punch 1", "send PLAYER CheckForNextS Punch");
        Assert.Equal((0, 0), (Parameter("PLAYER", "HitCount"), Get<PlayerControl>("PLAYER").hitNum));

        // Exactly two presses checked during Punch 2 also end it, and the hit boxes are off 0.8
        // seconds later.
        Play(0, "key P", "key P", "play PLAYER Punch 2", "send PLAYER CheckForNextS Punch");
        Assert.Equal((0, 0), (Parameter("PLAYER", "HitCount"), Get<PlayerControl>("PLAYER").hitNum));
        Commands.Run("wait 0.8");
        Assert.False(Active("HIT BOX LEFT") || Active("HIT BOX RIGHT"));

        // A check sent during Idle does not reset the combo, so the later press leaves hitNum at 1
        // and canHit false.
        Play(0, "key P", "play PLAYER Idle", "send PLAYER CheckForNextS Punch", "key P");
        Assert.Equal(1, Get<PlayerControl>("PLAYER").hitNum);
        Assert.False(Get<PlayerControl>("PLAYER").canHit);

        // Commands address objects by name, so after the rename they must use "PLAYER COPY". The
        // Kick check then leaves hitNum at 1.
        Find("PLAYER").name = "PLAYER COPY";
        Commands.Run("play PLAYER COPY Kick");
        Commands.Run("send PLAYER COPY CheckForNextS Kick");
        Assert.Equal(1, Get<PlayerControl>("PLAYER COPY").hitNum);
    }

    [Fact]
    public void EnemyCarSeesThePlayerOnceWithinTenUnits()
    {
        string output = Play(0, "move PLAYER 25 0 0", "wait 0.5");
        // A half-second wait spans many frames, yet exactly one "Mission Failed" line is printed,
        // so the car reports the detection once.
        Assert.Equal(1, output.Split('\n').Count(line => line == "Mission Failed"));
        Assert.Equal("You have been detected", Get<Text>("FAILED REASON").text);
        Assert.True(Active("MISSION FAILED"));

        Play(0);
        // Renamed to HERO, the player is still detected, so detection does not depend on the name
        // "PLAYER".
        Find("PLAYER").name = "HERO";
        Commands.Run("move HERO 25 0 0");
        Commands.Run("wait 0.1");
        Assert.True(Get<SimpleEnemyCar>("ENEMY CAR").detectedPlayer);
    }

    [Fact]
    public void EnemyCarDoesNotSeeThePlayerBehindAColliderOrOverTenUnits()
    {
        // x 19 is out of sight range, and at x 25 the WALL moved to x 27 blocks the view, so
        // neither step fails the mission.
        string output = Play(0, "move PLAYER 19 0 0", "wait 0.1", "move PLAYER 25 0 0", "move WALL 27 0 0", "wait 0.1");
        Assert.DoesNotContain("Mission Failed", output);
        Assert.False(Active("MISSION FAILED") || Get<SimpleEnemyCar>("ENEMY CAR").detectedPlayer);
    }

    [Fact]
    public void StoneInLevel10CallsThatEnemyToItsStonePointAndOtherLevelsDoNothing()
    {
        // With 9 as the first argument in mission 10, ENEMY 2 stays at x 20. With 10, its agent
        // heads for its stone point and has moved below x 17 within a second, while ENEMY does not
        // move.
        Play(10, "send STONE DETECTION DetectStone 9 1", "wait 0.5");
        Assert.Equal(20f, Find("ENEMY 2").transform.position.x);

        Commands.Run("send STONE DETECTION DetectStone 10 1");
        Commands.Run("wait 1");
        Assert.Equal(Find("ENEMY 2 STONE POINT").transform.position, Get<NavMeshAgent>("ENEMY 2").destination);
        Assert.True(Find("ENEMY 2").transform.position.x < 17);
        Assert.Equal(new Vector3(0, 0, 20), Find("ENEMY").transform.position);
    }

    [Fact]
    public void MissionCountdownBeepsFromTenAndFailsAtZero()
    {
        // The checkpoints are: 01 : 59 after 1.5 seconds, no beep at 111.5, beeping by 113.5 with
        // the mission still running, and failure by 125.5.
        Play(0, "wait 1.5");
        Assert.Equal("01 : 59", Get<Text>("LEVEL TIME").text);
        Commands.Run("wait 110");
        Assert.False(Get<AudioSource>("TIMER").isPlaying);
        Commands.Run("wait 2");
        Assert.True(Get<AudioSource>("TIMER").isPlaying);
        Assert.False(Active("MISSION FAILED"));
        Commands.Run("wait 12");
        Assert.Equal("Time's Up, Mission Failed", Get<Text>("FAILED REASON").text);
        Assert.True(Active("MISSION FAILED"));
    }

    [Fact]
    public void TutorialMissionTakesMission1stTimeForCountdownAndTimeTaken()
    {
        // Mission 99 takes its time from mission 1. After 65.5 seconds, 26 seconds are left and 64
        // (01:04) are taken, so the start time is 64 + 26 = 90.
        Play(99, "wait 65.5", "send TIMER GetTimeLeft");
        Assert.Equal("00 : 26", Get<Text>("LEVEL TIME").text);
        Assert.Equal("TOTAL TIME TAKEN : 01:04", Get<Text>("TIME TAKEN").text);
    }

    [Fact]
    public void LockPickCountdownFailsThePickAtZero()
    {
        // The lock-pick timer starts at 12 and beeps once it is running. After 2.5 seconds it
        // shows 10, and ten seconds later the pick fails, the mission-failed panel shows and the
        // lock-pick control is turned off.
        Play(0, "set TIMER timeLockPick 12", "set TIMER lockPickTime True", "set TIMER isTimeStartedLockPick True", "wait 2.5");
        Assert.Equal("00 : 10", Get<Text>("LOCK PICK TIME").text);
        Assert.True(Get<AudioSource>("TIMER").isPlaying);
        Commands.Run("wait 10");
        Assert.Equal("You failed to pick the lock", Get<Text>("FAILED REASON").text);
        Assert.True(Active("MISSION FAILED"));
        Assert.False(Get<AnalogLockpickScript>("LOCK PICK").canControl);
    }

    [Fact]
    public void TimeTakenIsStartTimeLessTimeLeft()
    {
        Play(3, "wait 65.5", "send TIMER GetTimeLeft");
        Assert.Equal("TOTAL TIME TAKEN : 01:04", Get<Text>("TIME TAKEN").text);
        // The same text is also stored on the game manager.
        Assert.Equal(Get<Text>("TIME TAKEN").text, Get<GameManager>("GAME MANAGER").totalTimeTakenText);
    }

    [Fact]
    public void TriggerZoneFiresForThePlayerGoingInAndOut()
    {
        // The zone turns the alarm on as the player enters at z 49 and off as it leaves.
        Play(0, "move PLAYER 0 0 49", "wait 0.1");
        Assert.True(Active("ZONE ALARM"));
        Commands.Run("move PLAYER 0 0 0");
        Commands.Run("wait 0.1");
        Assert.False(Active("ZONE ALARM"));
    }

    [Fact]
    public void TriggerZoneEnterAndExitNeedTheTagPlayer()
    {
        // An untagged enemy entering does nothing. An alarm switched on by hand stays on when the
        // untagged enemy leaves.
        Play(0, "move ENEMY 0 0 49", "wait 0.1");
        Assert.False(Active("ZONE ALARM"));

        Find("ZONE ALARM").SetActive(true);
        Commands.Run("move ENEMY 0 0 20");
        Commands.Run("wait 0.1");
        Assert.True(Active("ZONE ALARM"));

        Find("ZONE ALARM").SetActive(false);
        // Tagged "Player", the enemy now switches the alarm on and off, so the zone checks the
        // tag, not the name.
        Find("ENEMY").tag = "Player";
        Commands.Run("move ENEMY 0 0 49");
        Commands.Run("wait 0.1");
        Assert.True(Active("ZONE ALARM"));
        Commands.Run("move ENEMY 0 0 20");
        Commands.Run("wait 0.1");
        Assert.False(Active("ZONE ALARM"));
    }

    [Fact]
    public void TutorialOverlayBlursThenHidesAfterTheDismissText()
    {
        // After 2 seconds the blur is between 3 and 3.5. A HideTutorial sent before the dismiss
        // text appears leaves the tutorial text shown.
        Play(99, "wait 2", "send TUTORIAL HideTutorial");
        TutorialLineAnimation tutorial = Get<TutorialLineAnimation>("TUTORIAL");
        Assert.InRange(tutorial.lerpBlur, 3f, 3.5f);
        // Invariant formatting keeps a dot as the decimal separator in the expected material
        // string whatever the machine's culture.
        Assert.Equal(FormattableString.Invariant($"Blur _Size {tutorial.lerpBlur}"), tutorial.blurMat.ToString());
        Assert.True(Active("TUTORIAL TEXT"));
        Assert.False(Active("DISMISS TEXT"));

        // Once the dismiss text has faded in, HideTutorial hides the text and the line. The hand
        // tutorial, swipe hint, first HUD and objectives then appear 1.2 seconds later, and the
        // swipe hides about 9 seconds after that.
        Commands.Run("wait 1.1");
        Assert.Equal(true, Parameter("DISMISS TEXT", "Fade In Dismiss Text"));
        Commands.Run("send TUTORIAL HideTutorial");
        Assert.False(Active("TUTORIAL TEXT"));
        Assert.Equal(true, Parameter("TUTORIAL", "Hide Line"));
        Assert.False(Active("HAND TUTORIAL"));
        Commands.Run("wait 1.2");
        Assert.True(Active("HAND TUTORIAL") && Active("SWIPE HINT"));
        Assert.Equal(true, Parameter("SWIPE HINT", "Show Swipe"));
        Assert.False(Get<bl_HudManager>("HUD MANAGER").Huds[0].Hide);
        Assert.StartsWith("<color=orange>Sneak</color>", Get<Text>("OBJECTIVES").text);
        Assert.Null(Parameter("SWIPE HINT", "Hide Swipe"));
        Commands.Run("wait 9");
        Assert.Equal(true, Parameter("SWIPE HINT", "Hide Swipe"));
    }

    [Fact]
    public void TutorialUnblursBlursAndTweensTheBall()
    {
        // Unblurring for 3 seconds brings the blur below 0.1 and stops the background from
        // catching raycasts. Blurring for 1 second takes it back above 3 and makes it catch them
        // again.
        Play(99, "send TUTORIAL DoUnblur", "wait 3");
        Assert.True(Get<TutorialLineAnimation>("TUTORIAL").lerpBlur < 0.1f);
        Assert.False(Get<Image>("TUTORIAL BG").raycastTarget);
        Commands.Run("send TUTORIAL DoBlur");
        Commands.Run("wait 1");
        Assert.True(Get<TutorialLineAnimation>("TUTORIAL").lerpBlur > 3);
        Assert.True(Get<Image>("TUTORIAL BG").raycastTarget);

        Commands.Run("send TUTORIAL ShowBall");
        // The ball's two tweens are taken in component order: the first plays on ShowBall, the
        // second on HideBall.
        DOTweenAnimation[] ball = Find("BALL").components.OfType<DOTweenAnimation>().ToArray();
        Assert.Equal((true, false), (ball[0].isPlaying, ball[1].isPlaying));
        Commands.Run("send TUTORIAL HideBall");
        Assert.True(ball[1].isPlaying);
    }

    [Fact]
    public void OtherMissionsSkipTheTutorialAndTheIntro()
    {
        // Outside the tutorial and intro missions, the tutorial background object does not exist,
        // and the controls are shown from the start.
        Play(0, "wait 25");
        Assert.Null(Find("TUTORIAL BG"));
        Assert.False(Active("TUTORIAL") || Active("INTRO ANIMATION") || Active("LEVEL 9A"));
        Assert.True(Active("CONTROL BUTTONS") && Active("MOVEMENT STICK"));
    }

    [Fact]
    public void CuttingFiveWiresAtActiveNodesTurnsTheLasersOff()
    {
        // Wire numbers are row index plus one, so with both rows at index 1, clicking WIRE 2 cuts
        // that wire, greens both nodes and sets the row speeds to 0.9 and 1.6.
        Play(0, "send WIRECUT MINIGAME ShowWirecutMinigame", "wait 0.5");
        WirebreakHack hack = Get<WirebreakHack>("WIRECUT MINIGAME");
        Assert.Equal(true, Parameter("WIRECUT MINIGAME", "Show Unlock Minigame"));
        Assert.True(Get<Animator>("WIRE LIGHTS").enabled);
        Assert.Equal((1, 1), (hack.row1Index, hack.row2Index));
        Commands.Run("click WIRE 2");
        Assert.Same(hack.brokenWireSprite, Get<Image>("WIRE 2").sprite);
        Assert.False(Get<Button>("WIRE 2").interactable);
        Assert.Equal((Color.green, Color.green), (Get<Image>("NODE 1-2").color, Get<Image>("NODE 2-2").color));
        Assert.Equal((0.9f, 1.6f), (hack.row1Speed, hack.row2Speed));
        Commands.Run("wait 1");
        Assert.Equal((2, 1), (hack.row1Index, hack.row2Index));

        // Steps in 0.02-second waits, up to 6000 of them (120 seconds), cutting a wire whenever
        // both rows sit on the same uncut index, until the done panel shows.
        for (int frame = 0; frame < 6000 && !Active("DONE WIRE PANEL"); frame++)
        {
            int row1Was = hack.row1Index;
            if (hack.row1Index == hack.row2Index && Get<Button>("WIRE " + (hack.row1Index + 1)).interactable)
            {
                Commands.Run("click WIRE " + (hack.row1Index + 1));
            }
            Commands.Run("wait 0.02");
            // A step never lands on a cut position.
            Assert.True(hack.row1Index == row1Was || !hack.brokenWiresTopRow.Contains(hack.row1Index.ToString()));
        }
        // No wrong click was made, so all 3 tries remain. The lasers stay on until 2 seconds after
        // the panel closes.
        Assert.Equal(3, hack.triesInHand);
        Assert.False(Active("MAIN WIRE PANEL"));
        Assert.True(Active("LASER 1"));
        Commands.Run("wait 2");
        Assert.False(Active("LASER 1") || Active("LASER 2"));
        Assert.Equal(true, Parameter("WIRECUT MINIGAME", "Hide Unlock Minigame"));
    }

    [Fact]
    public void WrongWireClicksCostTriesAndTheLastFailsTheMission()
    {
        // WIRE 1 is index 0 while the rows sit at 1, so the click is wrong. It costs one try out
        // of 3, plays the incorrect animation and leaves the wire clickable.
        Play(0, "click WIRE 1");
        Assert.Equal("Tries in hand: 2", Get<Text>("TRIES TEXT").text);
        Assert.Equal(true, Parameter("WIRE 1", "Incorrect Attempt"));
        Assert.True(Get<Button>("WIRE 1").interactable);

        Commands.Run("click WIRE 3");
        Commands.Run("click WIRE 4");
        // When the last try goes, the minigame stops taking input and the failure text is set at
        // once. The failed panel appears only after 2 seconds.
        Assert.False(Get<CanvasGroup>("WIRECUT MINIGAME").interactable);
        Assert.Same(Get<WirebreakHack>("WIRECUT MINIGAME").inactiveNodeSprite, Get<Image>("NODE 2-2").sprite);
        Assert.True(Get<Animator>("NODE 2-2").enabled);
        Assert.Equal("Alarm has been raised\nmission failed", Get<Text>("FAILED REASON").text);
        Assert.False(Active("MISSION FAILED"));
        Commands.Run("wait 2");
        Assert.True(Active("MISSION FAILED"));
    }

    [Fact]
    public void Mission14IntroBringsTheItemsBackAfter24AndAHalfSeconds()
    {
        // Mission 14's intro keeps the controls hidden through 24 seconds and brings them back
        // with the level items by 24.6. The objectives text stays empty until 2 seconds later.
        Play(14, "wait 24");
        Assert.True(Active("INTRO ANIMATION"));
        Assert.False(Active("CONTROL BUTTONS") || Active("MOVEMENT STICK"));
        Commands.Run("wait 0.6");
        Assert.True(Active("CONTROL BUTTONS") && Active("MOVEMENT STICK") && Active("LEVEL 9A") && Active("NIGHT VISION EFFECT"));
        Assert.False(Active("INTRO ANIMATION"));
        Assert.True(Get<DOTweenAnimation>("INTRO").isPlaying);
        Assert.Null(Get<Text>("OBJECTIVES").text);
        Commands.Run("wait 2");
        Assert.StartsWith("<color=orange>1. Kill</color>", Get<Text>("OBJECTIVES").text);
    }
}
