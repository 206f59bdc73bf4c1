/*
 * Drives both mission scenes and shared world objects through GameTest helpers, running each level
 * test once for scene 2 and once for scene 4 so both level managers are held to the same
 * behaviour. Each test opens a mission, issues named commands and timed waits through Run, then
 * checks object activity, UI text, saved preferences, Time.timeScale and the captured log.
 * WorldTests covers crowd walkers and the kill zone in scene 4, and the head-shot marker reached
 * from the menu.
 */
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.UI;
using Xunit;

// Scene 2 runs LevelManager, scene 4 Level1Manager1.
public class LevelTests : GameTest
{
    /// <summary>
    /// Reads the static failure counter of whichever manager the scene runs; any scene other than 2
    /// reads Level1Manager1.
    /// </summary>
    static int Failures(int scene) => scene == 2 ? LevelManager.counting : Level1Manager1.counting;

    [Theory]
    [InlineData(2)]
    [InlineData(4)]
    public void LevelStartsTheSelectedMission(int scene)
    {
        // Seeding the saved sensitivity under this exact key lets the asserts below check that
        // both the look script and the slider load 2.5.
        PlayerPrefs.SetFloat("Senstivity", 2.5f);
        Mission(scene, 3);
        Assert.True(Active("Level3") && !Active("Level2"));
        Assert.Equal(new Vector3(3, 0, -100).ToString(), Obj("Player").transform.position.ToString());
        Assert.Equal("Mission 3: clear the area", Text("MissionText"));
        Assert.Equal(2.5f, Get<SmoothMouseLook>("Player").sensitivity);
        Assert.Equal(2.5f, Get<Slider>("sensitivitySlider").value);
        Assert.Contains("interstitial cached at Pause", log.ToString());
        Assert.Contains("banner requested", log.ToString());
        // Logic must still be hidden at 1.8 s and shown by 1.9 s, which pins its activation inside
        // that window; MissionStatement is gone by 3.9 s.
        Run("wait 1.8");
        Assert.False(Active("Logic"));
        Run("wait 0.1");
        Assert.True(Active("Logic") && Active("MissionStatement"));
        Run("wait 2");
        Assert.False(Active("MissionStatement"));
        // Moving the slider must update the look script and also persist the new value under the
        // same key.
        Run("slider sensitivitySlider 4");
        Assert.Equal(4, Get<SmoothMouseLook>("Player").sensitivity);
        Assert.Equal(4, PlayerPrefs.GetFloat("Senstivity"));
    }

    [Theory]
    [InlineData(2)]
    [InlineData(4)]
    public void HudFollowsTheGame(int scene)
    {
        Mission(scene, 0);
        // With no sensitivity seeded in this test, the look script is expected to sit at 1.1.
        Assert.Equal(1.1f, Get<SmoothMouseLook>("Player").sensitivity);
        Run("wait 3");
        Assert.Equal("3", Text("TimerText"));
        Assert.Equal("3", Text("TotalTime"));
        Get<FPSPlayer>("Player").hitPoints = 40;
        Get<WeaponBehavior>("Weapon").bulletsLeft = 12;
        // Pausing right after the kill and waiting two more seconds leaves the timer at 3, so the
        // timer stops while paused; health, ammo as bulletsLeft over 90, and both kill counters
        // reflect the values set just above.
        Run("EnemyKilled", "PausedBtnFun", "wait 2");
        Assert.Equal("3", Text("TimerText"));
        Assert.Equal(40, Get<Slider>("Health").value);
        Assert.Equal("12/90", Text("bulletTxt"));
        Assert.Equal("1", Text("Killed"));
        Assert.Equal("1", Text("Killed2"));
    }

    [Theory]
    [InlineData(2)]
    [InlineData(4)]
    public void EscapePausesAndResumes(int scene)
    {
        Mission(scene, 0);
        // The first escape pauses, stopping time, swapping the HUD panels for pause panels and
        // showing ads; the second escape reverses each of these.
        Run("escape");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Active("Panel0") && Active("Panel4") && !Active("Panel3") && !Active("Panel5") && !Active("Panel6"));
        Assert.Contains("interstitial shown at Pause", log.ToString());
        Assert.Contains("banner 2 shown", log.ToString());
        Run("escape");
        Assert.Equal(1, Time.timeScale);
        Assert.True(Active("Panel3") && !Active("Panel0") && !Active("Panel4") && Active("Panel5") && Active("Panel6"));
        Assert.Contains("banner 2 removed", log.ToString());
    }

    [Theory]
    [InlineData(2)]
    [InlineData(4)]
    public void KillsAndObjectiveCompleteTheLevel(int scene)
    {
        Mission(scene, 1);
        // Trace: after one kill and the objective, 3.2 s pass with no Panel2; after the second
        // kill Panel2 is still hidden at 2.9 s and shown by 3.1 s, so mission 1 completes about
        // three seconds after its last kill.
        Run("EnemyKilled", For(scene, "LevelObjectiveisCompleted"), "wait 3.2");
        Assert.False(Active("Panel2"));
        Run("EnemyKilled", "wait 2.9");
        Assert.False(Active("Panel2"));
        Run("wait 0.2");
        Assert.True(Active("Panel2") && Active("Panel4") && !Active("Panel5") && !Active("Panel6"));
        // Completing mission 1 stores 2 as unlocked, shows 300 total cash both saved and on
        // screen, and moves the completion counter to 1.
        Assert.Equal(2, Saved(For(scene, "LevelUnlocked")));
        Assert.Equal(300, Saved("TotalCash"));
        Assert.Equal("300", Text("TotalCash"));
        Assert.Equal(1, Saved("counting_complete"));
        Assert.Contains("interstitial shown", log.ToString());
        // The timer is frozen after completion, so two more seconds leave its text unchanged.
        var time = Text("TimerText");
        Run("wait 2");
        Assert.Equal(time, Text("TimerText"));
    }

    [Theory]
    [InlineData(2)]
    [InlineData(4)]
    public void CompletionNeedsTheObjectiveAndExactlyNoEnemies(int scene)
    {
        Mission(scene, 0);
        // In mission 0 neither one kill alone nor a second kill followed by the objective brings
        // up Panel2 within four seconds.
        Run("EnemyKilled", "wait 4");
        Assert.False(Active("Panel2"));
        Run("EnemyKilled", For(scene, "LevelObjectiveisCompleted"), "wait 4");
        Assert.False(Active("Panel2"));
    }

    [Theory]
    [InlineData(2)]
    [InlineData(4)]
    public void UnlockOnlyMovesForward(int scene)
    {
        // Trace with 5 stored: completing level 2 and later level 3 leaves it at 5, while
        // completing level 5 raises it to 6, so the stored value only grows to the completed level
        // plus one.
        PlayerPrefs.SetInt(For(scene, "LevelUnlocked"), 5);
        Mission(scene, 2);
        Run(For(scene, "LevelCompletedFun"));
        Assert.Equal(5, Saved(For(scene, "LevelUnlocked")));
        Run("NextBtnFun", "wait 0.1");
        Assert.Equal(3, Saved(For(scene, "SelectedLevel")));
        Assert.True(Active("Level3"));
        Run(For(scene, "LevelCompletedFun"));
        Assert.Equal(5, Saved(For(scene, "LevelUnlocked")));
        PlayerPrefs.SetInt(For(scene, "SelectedLevel"), 5);
        Run(For(scene, "LevelCompletedFun"));
        Assert.Equal(6, Saved(For(scene, "LevelUnlocked")));
        // Next from level 19 wraps round to Level0.
        PlayerPrefs.SetInt(For(scene, "SelectedLevel"), 19);
        Run("NextBtnFun", "wait 0.1");
        Assert.True(Active("Level0"));
    }

    [Theory]
    [InlineData(2)]
    [InlineData(4)]
    public void CompletionsAndFailuresCountBackToZeroOnTheThird(int scene)
    {
        Mission(scene, 0);
        // The counter steps 1, 2, then resets to 0 on the third call instead of reaching 3;
        // failures follow the same cycle.
        Run(For(scene, "LevelCompletedFun"), For(scene, "LevelCompletedFun"));
        Assert.Equal(2, Saved("counting_complete"));
        Run(For(scene, "LevelCompletedFun"));
        Assert.Equal(0, Saved("counting_complete"));
        Run(For(scene, "LevelFailedFun"), For(scene, "LevelFailedFun"));
        Assert.Equal(2, Failures(scene));
        Run(For(scene, "LevelFailedFun"));
        Assert.Equal(0, Failures(scene));
    }

    [Theory]
    [InlineData(2)]
    [InlineData(4)]
    public void DeathFreezesAndFailureShowsTheFailedPanel(int scene)
    {
        Mission(scene, 0);
        // Death hides the player and HUD, stops time and offers a revive; a later failure restores
        // the player, drops the revive panel, shows the failed and pause panels and counts one
        // failure.
        Run("PlayerDiedFun");
        Assert.False(Active("Player") || Active("Panel6"));
        Assert.Equal(0, Time.timeScale);
        Assert.True(Active("RevivePanel"));
        Run(For(scene, "LevelFailedFun"));
        Assert.True(Active("Player") && !Active("RevivePanel"));
        Assert.True(Active("Panel1") && Active("Panel4") && !Active("Panel5") && !Active("Panel6"));
        Assert.Equal(1, Failures(scene));
    }

    [Theory]
    [InlineData(2)]
    [InlineData(4)]
    public void ReloadedLevelRunsItsTimerAgain(int scene)
    {
        Mission(scene, 0);
        // After reload the timer reads 2 at 2.1 s, showing it restarted from zero, and Logic is
        // active again as in a fresh start; Home then lands in scene 1.
        Run("PlayerDiedFun", For(scene, "LevelFailedFun"), "ReloadBtnFun", "wait 2.1");
        Assert.Equal(scene, Scene);
        Assert.Equal("2", Text("TimerText"));
        Assert.True(Active("Logic"));
        Assert.Contains("banner removed", log.ToString());
        Run("HomeBtnFun");
        Assert.Equal(1, Scene);
    }

    [Theory]
    [InlineData(2)]
    [InlineData(4)]
    public void SettingsAndRatePanelsReturnToThePausePanel(int scene)
    {
        Mission(scene, 0);
        // Opening settings from pause hides Panel4 and going back restores it; closing the rate
        // panel also returns to Panel4.
        Run("PausedBtnFun", "SetSettingPanel");
        Assert.True(Active("settingPanel") && !Active("Panel4"));
        Run("backToPausePanel");
        Assert.True(Active("Panel4") && !Active("settingPanel"));
        Obj("RateUsPanel").SetActive(true);
        Run("SetSettingPanel", "RateUSDeActive");
        Assert.True(Active("Panel4") && !Active("RateUsPanel"));
    }
}

/// <summary>
/// Checks scene 4 world behaviour: crowd walkers reacting to the player, the kill zone, and the
/// head-shot marker.
/// </summary>
public class WorldTests : GameTest
{
    [Fact]
    public void CrowdWalksItsWaypointsAndLoops()
    {
        Mission(4, 0);
        var person = Get<CrowndMovement>("Person2");
        var seen = new System.Collections.Generic.List<int>();
        // Records each change of Person2's waypoint index, skipping repeats, until three steps are
        // seen or 400 frames pass; the order 1, 2, 0 shows the walker wrapping from its last
        // waypoint to the first.
        for (int frame = 0; frame < 400 && seen.Count < 3; frame++)
        {
            Engine.Frame();
            if (seen.Count == 0 || seen[^1] != person.wayPointIndex)
                seen.Add(person.wayPointIndex);
        }
        Assert.Equal(new[] { 1, 2, 0 }, seen);
        // Having looped, the walker idles and heads for Waypoint2a.
        Assert.True(person.anim.GetBool("idle"));
        Assert.Equal(Obj("Waypoint2a").transform.position, Get<NavMeshAgent>("Person2").destination);
    }

    [Fact]
    public void CrowdRunsToTheFirstWaypointFiftyAwayFromThePlayer()
    {
        Mission(4, 0);
        // Placing the player on Person1 makes it flee within 1.6 s: speed 12, running animation
        // and Waypoint1c as destination.
        Obj("Player").transform.position = Obj("Person1").transform.position;
        Run("wait 1.6");
        var agent = Get<NavMeshAgent>("Person1");
        Assert.Equal(12, agent.speed);
        Assert.True(Get<Animator>("Person1").GetBool("runing"));
        Assert.Equal(Obj("Waypoint1c").transform.position, agent.destination);
    }

    [Fact]
    public void CrowdKeepsItsTargetWhenNoWaypointIsFiftyAway()
    {
        Mission(4, 0);
        // When no waypoint qualifies, Person2 keeps walking speed 3.5, does not run and keeps its
        // previous destination.
        Obj("Player").transform.position = Obj("Person2").transform.position;
        var target = Get<NavMeshAgent>("Person2").destination;
        Run("wait 1.6");
        Assert.Equal(3.5f, Get<NavMeshAgent>("Person2").speed);
        Assert.False(Get<Animator>("Person2").GetBool("runing"));
        Assert.Equal(target, Get<NavMeshAgent>("Person2").destination);
    }

    [Fact]
    public void KillZoneDestroysAWholeCharacter()
    {
        Mission(4, 0);
        // The multiline pattern matches EnemyBody as a whole log line, allowing a trailing
        // carriage return; both Enemy and its body object are gone afterwards.
        Run("move Enemy 300 0 0");
        Assert.Matches("(?m)^EnemyBody\r?$", log.ToString());
        Assert.Null(Obj("Enemy"));
        Assert.Null(Obj("EnemyBody"));
    }

    [Fact]
    public void KillZoneSparesWhatHasNoCharacterDamage()
    {
        Mission(4, 0);
        // The player is logged on entering the zone but survives it.
        Run("move Player 300 0 0");
        Assert.Matches("(?m)^Player\r?$", log.ToString());
        Assert.NotNull(Obj("Player"));
    }

    [Fact]
    public void HeadShotFacesThePlayerRisesAndGoes()
    {
        // Starts from the menu rather than a mission: 0.7 s after picking mission 0 the marker
        // exists, over the next 0.5 s it turns to face the player within 0.01 and rises one unit
        // along its own up axis, and 0.2 s later it is destroyed.
        Run("MissionSpecificButtonCode 0", "wait 0.7");
        var marker = Obj("HeadShot").transform;
        var start = marker.position;
        Engine.Run(0.5f);
        var toPlayer = (Obj("Player").transform.position - marker.position).normalized;
        Assert.True(Vector3.Distance(marker.forward, toPlayer) < 0.01f);
        Assert.True(Vector3.Distance(marker.position, start + marker.up * 1) < 0.02f);
        Engine.Run(0.2f);
        Assert.Null(Obj("HeadShot"));
    }
}
