/*
 * Drives the game headlessly through xUnit. Each test resets the scripts' statics, starts the host
 * and feeds it text commands such as click, type, space, wait and hit. It then checks the returned
 * screen text and the live objects in Engine.objects. Play turns a list of commands into the last
 * screen, and ShootDucks, Rule and the small lookups build on it to reach later levels, the lost
 * screen or the won screen quickly. The level number at the start of a screen shows where play is:
 * 1 to 3 are game levels, 4 is lost, 5 is won, and 6 and 7 come before levels 2 and 3.
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

// The tests share the game's static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game as the README does and plays it through the host's scenes and
// commands, with a PlayerPrefs file of its own.
public class GameTests : IDisposable
{
    /// <summary>
    /// A fresh temporary path for each test instance, so scores saved in one test are not read by
    /// another.
    /// </summary>
    readonly string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
    readonly string menu;

    public GameTests()
    {
        // Must come before Start, because PlayerPrefs reads PLAYERPREFS_FILE on every access and
        // the main menu built in Start already reads saved scores.
        Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
        menu = Start();
    }

    /// <summary>
    /// File.Delete does not throw when the file is absent, so tests that never save a score clean
    /// up without error.
    /// </summary>
    public void Dispose() => File.Delete(prefs);

    // A new start of the program: the statics that the scripts keep across levels begin anew.
    static string Start()
    {
        // Puts the statics back to their starting values so a second Start, here or in another
        // test, sees no earlier nickname, scores or counters; only the PlayerPrefs file carries
        // over, which ScoresOutliveTheProgramHighestOnTop relies on.
        MainMenuController.userName = "Enter Nickname!";
        MainMenuController.playerScores = new UnityScript.Lang.Array();
        MainMenuController.sortingPlayers = new Hashtable();
        MainMenuController.counter = 0;
        LostGameController.oldScore = WonAllGameController.oldScore = 0;
        return Host.Start();
    }

    /// <summary>
    /// Runs the commands in order and returns only the screen after the last one; with no commands,
    /// Last throws InvalidOperationException.
    /// </summary>
    static string Play(params string[] commands) => commands.Select(Host.Run).ToList().Last();

    static GameObject[] Tagged(string tag) => Engine.objects.Where(o => o.tag == tag).ToArray();

    /// <summary>
    /// The last object carrying a CannonSphereController, or null when there is none; tests read it
    /// straight after a shot.
    /// </summary>
    static GameObject Ball => Engine.objects.LastOrDefault(o => o.GetComponent<CannonSphereController>() != null);

    /// <summary>
    /// First throws when no object has that name.
    /// </summary>
    static float X(string name) => Engine.objects.First(o => o.name == name).transform.position.x;

    /// <summary>
    /// Parses with the invariant culture so the decimal point reads the same in any locale; without
    /// the label the group is empty and float.Parse throws.
    /// </summary>
    static float Force(string screen) => float.Parse(Regex.Match(screen, "Bullet Force: (\\S+)").Groups[1].Value, CultureInfo.InvariantCulture);

    // Shoots each flying duck, until the level ends.
    static string ShootDucks()
    {
        // The loop ends on any change of level, whether the level was won or lost.
        var level = Application.loadedLevel;
        var screen = "";
        while (Application.loadedLevel == level)
        {
            // A tag containing Duck matches DuckLeft, DuckRight and SpecialDuck; when none is
            // present, five frames pass to let the next ducks arrive.
            var target = Engine.objects.FirstOrDefault(o => o.tag.Contains("Duck"));
            screen = target == null ? Play("wait 5") : Play("space 1", "hit " + target.tag);
        }
        return screen;
    }

    // Sets the timer and counters of the running level, then plays one frame.
    static string Rule(float runtime, int left)
    {
        // First throws outside a level, where no TimeController exists.
        Engine.objects.Select(o => o.GetComponent<TimeController>()).First(t => t != null).runtimeInSeconds = runtime;
        TimeController.duckCounter = left;
        // This frame lets the level react to the forced values: with a runtime of 0.01 the time
        // runs out and the outcome depends on the ducks left.
        return Play("wait 1");
    }

    [Fact]
    public void MainMenuTakesANicknameAndStartsOrQuits()
    {
        Assert.Contains("TextField: No Scores added yet!", menu);
        Assert.Contains("TextField: Ann", Play("click Enter Nickname!", "type Ann"));
        Assert.StartsWith("level 1", Play("click New Game!"));
        Assert.Equal("Ann", MainMenuController.userName);
        Start();
        Play("click Quit Game!");
        Assert.True(Engine.quit);
    }

    /// <summary>
    /// Five frames right give 6, which is 1.2 a frame, and ten frames left reach -6; seventeen
    /// frames right then cross the right edge to -13.3, and two frames left cross the left edge to
    /// 12.7, checked to two decimals.
    /// </summary>
    [Fact]
    public void CannonMovesWithTheArrowsAndWrapsRoundAtBothEdges()
    {
        Play("click New Game!", "right 5");
        Assert.Equal(6, X("Cannon"), 2);
        Play("left 10");
        Assert.Equal(-6, X("Cannon"), 2);
        Play("right 17");
        Assert.Equal(-13.3, X("Cannon"), 2);
        Play("left 2");
        Assert.Equal(12.7, X("Cannon"), 2);
    }

    [Fact]
    public void BarrelAimsAndTheBallFliesAlongTheAim()
    {
        Play("click New Game!", "up 30", "space 30", "wait 20");
        Assert.True(Ball.transform.position.x < -1);
        Play("down 60", "space 30", "wait 20");
        Assert.True(Ball.transform.position.x > 1);
    }

    /// <summary>
    /// Ten frames at 0.02 s give force 0.2, and the expected speed is (0.2 + 0.3) × 10000 × 0.02 /
    /// 10 = 10.
    /// </summary>
    [Fact]
    public void SpaceChargesTheShotAndItsReleaseFiresIt()
    {
        var force = Force(Play("click New Game!", "space 10"));
        Assert.Equal(0.2, force, 3);
        Assert.Equal((force + 0.3f) * 10000 * Time.deltaTime / 10, Ball.GetComponent<Rigidbody>().velocity.magnitude, 3);
    }

    /// <summary>
    /// Forty frames would give 0.8, but the force stops at 0.6, up to one frame's 0.02 more; 100
    /// further frames leave it unchanged, and one frame after release it reads 0.
    /// </summary>
    [Fact]
    public void ChargeStopsAtItsCapAndStartsAgainAfterAShot()
    {
        var full = Force(Play("click New Game!", "space 40"));
        Assert.InRange(full, 0.6, 0.6 + Time.deltaTime + 1e-4);
        Assert.Equal(full, Force(Play("space 100")));
        Assert.Equal(0, Force(Play("wait 1")));
    }

    /// <summary>
    /// Records the highest and last heights until the ball leaves Engine.objects, capped at 500
    /// frames; then balls touching Floor or Cannon must vanish too.
    /// </summary>
    [Fact]
    public void BallIsPulledDownAndGoneOutsideTheFieldOrOnTheFloorOrTheCannon()
    {
        Play("click New Game!", "space 40");
        var ball = Ball;
        float top = -10, last = 0;
        for (var i = 0; i < 500 && Engine.objects.Contains(ball); i++)
        {
            last = ball.transform.position.y;
            top = Math.Max(top, last);
            Play("wait 1");
        }
        Assert.InRange(top, 9, 11);
        Assert.InRange(last, -10, -9);
        Assert.DoesNotContain(ball, Engine.objects);
        foreach (var tag in new[] { "Floor", "Cannon" })
        {
            Play("space 5");
            ball = Ball;
            Play("hit " + tag);
            Assert.DoesNotContain(ball, Engine.objects);
        }
    }

    /// <summary>
    /// A dead duck counts once: a second ball touching it keeps Ducks to Hit at 9 and DucksKilled
    /// at 1. While falling it keeps its x, it is still present after 267 more frames and gone five
    /// frames later.
    /// </summary>
    [Fact]
    public void HitDuckStopsFallsIsGoneLaterAndCounts()
    {
        Play("click New Game!", "space 1");
        var ball = Ball;
        var duck = Tagged("DuckLeft").Single();
        var screen = Play("hit DuckLeft");
        Assert.DoesNotContain(ball, Engine.objects);
        Assert.Null(duck.GetComponent<DuckController>());
        Assert.Equal("DeadDuckLeft", duck.GetComponent<Renderer>().material.name);
        Assert.Contains("Ducks to Hit: 9", screen);
        Assert.Equal(1, TimeController.DucksKilled);
        Play("space 1");
        Engine.Touch(Ball, duck);
        Assert.Contains("Ducks to Hit: 9", Play("wait 1"));
        Assert.Equal(1, TimeController.DucksKilled);
        var position = duck.transform.position;
        Play("wait 100");
        Assert.Equal(position.x, duck.transform.position.x);
        Assert.True(duck.transform.position.y < position.y - 1);
        Play("wait 167");
        Assert.Contains(duck, Engine.objects);
        Play("wait 5");
        Assert.DoesNotContain(duck, Engine.objects);
    }

    /// <summary>
    /// Drift is speed × 10 frames × 0.02, so 0.6, 1.0 and 1.6 units in levels 1, 2 and 3. The last
    /// duck then turns at x = -9 and within 60 frames is removed between -16.2 and -16, counted as
    /// missed.
    /// </summary>
    [Fact]
    public void DucksFlyAtTheLevelsSpeedTurnNearTheFarSideAndAreMissedPastSixteen()
    {
        Play("click New Game!", "wait 1");
        GameObject duck = null;
        foreach (var speed in new[] { 3, 5, 8 })
        {
            if (speed > 3)
            {
                ShootDucks();
                Play("wait 1", "click Start Level " + (speed == 5 ? 2 : 3) + "!", "wait 1");
            }
            duck = Tagged("DuckLeft").Single();
            var x = duck.transform.position.x;
            Play("wait 10");
            Assert.Equal(x - speed * 10 * Time.deltaTime, duck.transform.position.x, 3);
        }
        while (duck.transform.position.x > -9)
        {
            Assert.Equal("DuckLeft", duck.GetComponent<Renderer>().material.name);
            Play("wait 1");
        }
        Assert.Equal("DuckLeftTurning", duck.GetComponent<Renderer>().material.name);
        Play("wait 60");
        Assert.DoesNotContain(duck, Engine.objects);
        Assert.InRange(duck.transform.position.x, -16.2, -16);
        Assert.True(TimeController.missedDucks >= 1);
    }

    /// <summary>
    /// DuckRight starts off the left side and DuckLeft off the right; a second pair joins between
    /// 248 and 251 frames, about five seconds at 0.02 s a frame.
    /// </summary>
    [Fact]
    public void DucksComeInPairsFromBothSidesEveryDelay()
    {
        Play("click New Game!", "wait 1");
        var right = Tagged("DuckRight").Single().transform.position;
        var left = Tagged("DuckLeft").Single().transform.position;
        Assert.InRange(right.x, -18, -15);
        Assert.InRange(left.x, 15, 18);
        Assert.InRange(right.y, 1, 8);
        Assert.InRange(left.y, 1, 8);
        Play("wait 248");
        Assert.Equal(2, Engine.objects.Count(o => o.GetComponent<DuckController>() != null));
        Play("wait 3");
        Assert.Equal(4, Engine.objects.Count(o => o.GetComponent<DuckController>() != null));
    }

    /// <summary>
    /// The level 2 special duck moves 6 × 12 × 0.02 = 1.44 units, and a hit on it leaves six balls;
    /// in level 3 it moves 10 × 10 × 0.02 = 2 units, and the miss count rises in exactly the frame
    /// it is removed.
    /// </summary>
    [Fact]
    public void SpecialDucksFlyInLevelsTwoAndThreeFromFiveSecondsBurstWhenHitAndCountWhenMissed()
    {
        Play("click New Game!", "wait 300");
        Assert.Empty(Tagged("SpecialDuck"));
        ShootDucks();
        Play("wait 1", "click Start Level 2!", "wait 249");
        Assert.Empty(Tagged("SpecialDuck"));
        Play("wait 2");
        var duck = Tagged("SpecialDuck").Single();
        var x = duck.transform.position.x;
        Play("wait 10", "space 1");
        Assert.Equal(x - 6 * 12 * Time.deltaTime, duck.transform.position.x, 3);
        Play("hit SpecialDuck");
        Assert.Equal("DeadDuckLeft", duck.GetComponent<Renderer>().material.name);
        Assert.Equal(6, Engine.objects.Count(o => o.GetComponent<CannonSphereController>() != null));
        ShootDucks();
        Play("wait 1", "click Start Level 3!", "wait 252");
        duck = Tagged("SpecialDuck").Single();
        x = duck.transform.position.x;
        Play("wait 10");
        Assert.Equal(x - 10 * 10 * Time.deltaTime, duck.transform.position.x, 3);
        while (Engine.objects.Contains(duck))
        {
            var missed = TimeController.missedDucks;
            Play("wait 1");
            Assert.Equal(missed + (Engine.objects.Contains(duck) ? 0 : 1), TimeController.missedDucks);
        }
        Assert.True(duck.transform.position.x < -16);
    }

    [Fact]
    public void LevelShowsTimeMissesAndDucksToHitAndIsWonWhenAllAreHit()
    {
        var screen = Play("click New Game!", "wait 1");
        Assert.Contains("Label: Time Passed: 29", screen);
        Assert.Contains("Label: Missed Ducks: 0", screen);
        Assert.Contains("Label: Ducks to Hit: 10", screen);
        Assert.StartsWith("level 6", ShootDucks());
    }

    /// <summary>
    /// One of the first pair escapes, giving one miss after 650 frames; 250 more frames lead to the
    /// lost screen.
    /// </summary>
    [Fact]
    public void EachEscapedDuckIsMissedOnceAndThreeMissesLose()
    {
        Play("click New Game!", "space 1", "hit DuckLeft");
        Assert.Contains("Missed Ducks: 1", Play("wait 650"));
        Assert.StartsWith("level 4", Play("wait 250"));
    }

    [Fact]
    public void TimeOutLosesWithThreeOrMoreDucksLeft()
    {
        Play("click New Game!", "wait 1");
        Assert.StartsWith("level 1", Rule(1, 3));
        Assert.StartsWith("level 4", Rule(0.01f, 3));
    }

    /// <summary>
    /// Two ducks left at time-out win every level: level 1 leads to 6, level 2 to 7 and level 3 to
    /// the won screen 5.
    /// </summary>
    [Fact]
    public void TimeOutWithTwoOrFewerDucksLeftWinsEachLevel()
    {
        Play("click New Game!", "wait 1");
        Assert.StartsWith("level 6", Rule(0.01f, 2));
        Play("wait 1", "click Start Level 2!", "wait 1");
        Assert.StartsWith("level 7", Rule(0.01f, 2));
        Play("wait 1", "click Start Level 3!", "wait 1");
        Assert.StartsWith("level 5", Rule(0.01f, 2));
    }

    /// <summary>
    /// Each hit scores 10, so 20 survives a later 10 but is replaced by a later 30, keeping only
    /// the best score for Ann.
    /// </summary>
    [Fact]
    public void LostScreenKeepsTheBetterScoreAndOffersTryAgainAndQuit()
    {
        Play("click Enter Nickname!", "type Ann", "click New Game!", "space 1", "hit DuckLeft", "space 1", "hit DuckRight");
        var screen = Play("wait 1600", "wait 1");
        Assert.StartsWith("level 4", screen);
        Assert.Contains("TextField: Nickname: Ann    Score: 20", screen);
        Assert.Contains("Label: Sorry you Lost! Your Score was: 20", screen);
        Assert.StartsWith("level 1", Play("click Try Again!"));
        screen = Play("space 1", "hit DuckLeft", "wait 1600", "wait 1");
        Assert.Contains("TextField: Nickname: Ann    Score: 20", screen);
        Assert.Contains("Your Score was: 10", screen);
        Play("click Try Again!", "space 1", "hit DuckLeft", "space 1", "hit DuckRight", "wait 250", "space 1", "hit DuckLeft");
        screen = Play("wait 1600", "wait 1");
        Assert.Contains("TextField: Nickname: Ann    Score: 30", screen);
        Assert.DoesNotContain("Score: 20", screen);
        Play("click Quit Game!");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void LevelsWonLeadThroughTheNextLevelScreensToTheWonScreen()
    {
        Play("click Enter Nickname!", "type Cy", "click New Game!");
        foreach (var next in new[] { 2, 3 })
        {
            ShootDucks();
            Assert.Contains("Button: Start Level " + next + "!", Play("wait 1"));
            Assert.StartsWith("level " + next, Play("click Start Level " + next + "!"));
        }
        ShootDucks();
        var screen = Play("wait 1");
        Assert.StartsWith("level 5", screen);
        Assert.Contains("TextField: Nickname: Cy    Score: 300", screen);
        Assert.Contains("Label: You Won! Your Score was: 300", screen);
        Assert.StartsWith("level 1", Play("click Play Again!"));
        Play("wait 1", "wait 1500", "wait 1", "click Quit Game!");
        Assert.True(Engine.quit);
    }

    /// <summary>
    /// Start rebuilds the menu from the file alone, with the higher score on the first line.
    /// </summary>
    [Fact]
    public void ScoresOutliveTheProgramHighestOnTop()
    {
        Play("click Enter Nickname!", "type Ann", "click New Game!", "space 1", "hit DuckLeft", "space 1", "hit DuckRight", "wait 1600");
        Assert.Contains("TextField: Nickname: Ann    Score: 20", Start());
        Play("click Enter Nickname!", "type Bob", "click New Game!", "space 1", "hit DuckLeft", "wait 1600");
        Assert.Contains("TextField: Nickname: Ann    Score: 20\nTextField: Nickname: Bob    Score: 10", Start());
    }

    /// <summary>
    /// The names include spaces, an empty string, | and : characters, a newline and a non-ASCII
    /// letter; a missing key, or a key of the other array type, reads as empty.
    /// </summary>
    [Fact]
    public void PlayerPrefsXKeepsArraysAndReadsMissingOrOtherTypesAsEmpty()
    {
        PlayerPrefsX.SetIntArray("scores", new[] { 30, -5, 0 });
        Assert.Equal(new[] { 30, -5, 0 }, PlayerPrefsX.GetIntArray("scores"));
        var names = new[] { " Ann ", "", "a|b:3", "Zoë\nnew line" };
        PlayerPrefsX.SetStringArray("names", names);
        Assert.Equal(names, PlayerPrefsX.GetStringArray("names"));
        Assert.Empty(PlayerPrefsX.GetIntArray("missing"));
        Assert.Empty(PlayerPrefsX.GetStringArray("scores"));
        Assert.Empty(PlayerPrefsX.GetIntArray("names"));
    }
}
