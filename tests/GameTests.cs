/*
 * Plays the game through xUnit, which builds a new GameTests for each test; the constructor clears
 * Host.quit and loads the Setup scene. Each test then steps the scene through ScenePlayer with
 * text commands such as "wait 2.1", "click Gamble", "hover Gamble" or "mouse 1920 1080", and
 * asserts on texts, components and the Instance singletons. Host and those singletons are shared
 * statics, which is why the assembly attribute turns off parallel runs. For the hacking grid,
 * Solve and Extend read the round's private matrix and targets by reflection and search them for a
 * matching sequence of picks, which Pick and PickWrong turn into clicks on cell indexes.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test plays a fresh scene "Setup", built and driven by example/ as a player would.
/// </summary>
public class GameTests
{
    private readonly ScenePlayer player = new ScenePlayer();

    public GameTests()
    {
        // Host.quit is static and EndScreenRestartsOrQuits sets it, so it is cleared before each
        // scene.
        Host.quit = false;
        SetupScene.Load();
    }

    [Fact]
    public void BalanceDrainsAndPopsSignedTexts()
    {
        // From $20,000, one $1,000 drain shows by 2.1 s; at 44.6 s the balance reads -$2,000, so
        // it has fallen 22,000 in all, with the minus sign ahead of the dollar sign.
        Run("wait 2.1");
        Assert.Equal("$19,000", Text("Balance"));
        TMP_Text popup = Find("Popup(Clone)").GetComponent<TMP_Text>();
        Assert.Equal("-$1,000", popup.text);
        Assert.Equal(Color.red, popup.color);

        Run("wait 1.5");
        Assert.Null(Find("Popup(Clone)"));

        Run("wait 41");
        Assert.Equal("-$2,000", Text("Balance"));
    }

    [Fact]
    public void MainCountdownEndsLostBelowZeroAndFreezesTheGame()
    {
        // With badAdChance at 1 every spawned ad is bad; the scam starts at 57 s, and at 60 s the
        // main countdown ends with a negative balance.
        Ads().badAdChance = 1f;
        Run("wait 57");
        ScamTriggers.Instance.TriggerScam();
        Run("wait 3");
        Assert.NotNull(Find("Lost"));
        Assert.Null(Find("Won"));
        string balance = Text("Balance");
        // Index 1 takes the second object named Time, the scam's own timer; it and the balance
        // must stay frozen for five more seconds after the end.
        string scamTime = Text("Time", 1);

        Run("wait 5");
        Assert.Equal(balance, Text("Balance"));
        Assert.Equal(scamTime, Text("Time", 1));
        Assert.Empty(AdObjects());
    }

    [Fact]
    public void ABalanceOfExactlyZeroWins()
    {
        Run("wait 0.1");
        // At 0.1 s the first drain has not yet come, so this leaves exactly 0, the boundary that
        // must count as a win.
        MoneyManager.Instance.AddMoney(-20000f);
        MoneyManager.Instance.TriggerEnd();
        Assert.NotNull(Find("Won"));
        Assert.Null(Find("Lost"));
    }

    [Fact]
    public void EndScreenRestartsOrQuits()
    {
        // The old root is checked with == rather than Assert.Null, so the type's equality
        // operator, not a plain reference check, decides whether it is gone.
        GameObject scene = Find("Setup");
        Run("wait 60.1", "click Quit");
        Assert.True(Host.quit);

        Host.quit = false;
        Run("click Restart", "wait 0.1");
        Assert.True(scene == null);
        Assert.Null(Find("Lost"));
        Assert.Equal("$20,000", Text("Balance"));
        // Restarting resets the 60 s countdown, which reads 59.9 after 0.1 s.
        Assert.Equal("59.9", Text("Time"));
    }

    [Fact]
    public void AdsStayInTheAreaUnderTheCapAndStackNewOnesOnTop()
    {
        Ads().badAdChance = 0f;
        Run("wait 0.9");
        Assert.Equal(0, Ads().ActiveAdCount);

        Run("wait 20");
        // Five ads at 20.9 s is the cap, and each ad's position must lie inside the area x -7..1,
        // y -3..3.
        Assert.Equal(5, Ads().ActiveAdCount);
        foreach (GameObject ad in AdObjects())
        {
            Assert.InRange(ad.transform.position.x, -7f, 1f);
            Assert.InRange(ad.transform.position.y, -3f, 3f);
        }

        Run("click Ad(Clone)", "wait 0.02");
        int[] orders = AdObjects().Select(ad => ad.GetComponent<SpriteRenderer>().sortingOrder).ToArray();
        Assert.Equal(5, orders.Length);
        // After a click and one short step there are five ads again, and the last one listed must
        // sort above the other four.
        Assert.True(orders.Take(4).All(order => order < orders[4]));
    }

    [Fact]
    public void AdClicksCloseGoodAdsAndBadAdsStartTheScam()
    {
        Ads().badAdChance = 0f;
        Run("wait 3.1");
        GameObject good = Find("Ad(Clone)");
        Run("click Ad(Clone)");
        Assert.True(good == null);
        Assert.False(ScamTriggers.Instance.isBeingScammed);

        Ads().badAdChance = 1f;
        // Steps in 0.02 s so that the first bad ad is caught as soon as it spawns, which fixes the
        // start of its lifetime.
        while (Find("BadAd(Clone)") == null)
        {
            Run("wait 0.02");
        }
        GameObject unclicked = Find("BadAd(Clone)");
        Run("wait 2.9");
        Assert.False(unclicked == null);
        Run("wait 0.2");
        // An unclicked bad ad survives 2.9 s but is gone by 3.1 s.
        Assert.True(unclicked == null);

        GameObject bad = Find("BadAd(Clone)");
        Run("click BadAd(Clone)");
        Assert.True(bad == null);
        Assert.True(ScamTriggers.Instance.isBeingScammed);
        Assert.True(Find("ScamTriggers").GetComponent<Animator>().bools["Scammed"]);
    }

    [Theory]
    [InlineData("right")]
    [InlineData("wrong")]
    [InlineData("timeout")]
    public void ScamWordGameChargesByHowItEnds(string ending)
    {
        ScamTriggers.Instance.TriggerScam();
        // The word game appears between 2.1 s and 2.3 s after the scam starts.
        Run("wait 2.1");
        Assert.Null(Find("WordGame"));
        Run("wait 0.2");
        Assert.NotNull(Find("WordGame"));

        // The number of lit boxes gives the right word's length: with Box3 and Box4 present, lit
        // is 2, Box4 must exist and exactly one word has 4 letters.
        int lit = new[] { "Box3", "Box4", "Box5", "Box6" }.Count(box => Find(box) != null);
        Assert.NotNull(Find("Box" + (lit + 2)));
        string[] words = Enumerable.Range(0, 4).Select(i => Find("Word" + i).GetComponentInChildren<TMP_Text>().text).ToArray();
        int right = Array.FindIndex(words, word => word.Length == lit + 2);
        Assert.Single(words, word => word.Length == lit + 2);

        Run("wait 4");
        // The second Time text shows seconds left of a 10 s timer; 5.7 left gives 3000 * (1 -
        // 0.57) = 1,290 as the time-based charge.
        float used = 3000f * (1f - float.Parse(Text("Time", 1), CultureInfo.InvariantCulture) / 10f);
        // A wrong pick clicks the next word, wrapping: with the right word at 3 it clicks Word0.
        Run(ending == "timeout" ? "wait 6" : "click Word" + (ending == "right" ? right : (right + 1) % 4));

        // The -$1,000 drain popups are dropped, so only scam charges remain, in the order the host
        // lists them.
        float[] charges = Host.ActiveObjects().Where(go => go.name == "Popup(Clone)")
            .Select(go => Money(go.GetComponent<TMP_Text>().text)).Where(amount => amount != -1000f).ToArray();
        // A right word costs only the time charge, a wrong word costs 3,000 plus the time charge,
        // and a timeout costs 3,000 alone; each match allows 20 either way for frames run after
        // the timer was read.
        float[] expected = ending == "right" ? new[] { -used } : ending == "wrong" ? new[] { -3000f, -used } : new[] { -3000f };
        Assert.Equal(expected.Length, charges.Length);
        Assert.All(expected.Zip(charges), pair => Assert.InRange(pair.Second, pair.First - 20f, pair.First + 20f));
        Assert.Null(Find("WordGame"));
        Assert.True(GambleButton.Instance.isOnCooldown);
    }

    [Fact]
    public void GambleOpensSlotsUnlessScammedOrCoolingDown()
    {
        Run("hover Gamble");
        Assert.True(Find("Gamble").GetComponent<Animator>().bools["hovering"]);

        ScamTriggers.Instance.TriggerScam();
        // While scammed, a Gamble click neither opens the slots nor starts the cooldown.
        Run("click Gamble", "wait 2.3");
        Assert.Null(Find("SlotsGame"));
        Assert.False(GambleButton.Instance.isOnCooldown);

        // Ending the scam starts the cooldown, so this click also opens nothing.
        Run("click Word0", "click Gamble", "wait 0.6");
        Assert.Null(Find("SlotsGame"));

        Run("wait 8", "click Gamble", "wait 0.4");
        Assert.Null(Find("SlotsGame"));
        Assert.True(GambleButton.Instance.isOnCooldown);
        Run("wait 0.2");
        // Eight seconds later the click works, and the slots appear between 0.4 s and 0.6 s after
        // it.
        Assert.NotNull(Find("SlotsGame"));
    }

    [Fact]
    public void MoreAdsSlowTheGambleCooldown()
    {
        Ads().badAdChance = 0f;
        Run("wait 20");
        Assert.Equal(5, Ads().ActiveAdCount);

        Run("click Gamble", "wait 1");
        // With five ads the cooldown reads 4.3 one second after the click.
        Assert.Equal("4.3", Text("Cooldown"));
    }

    [Fact]
    public void HackingGridPaysForMatchesAndAddsTheTotalAfterItsRounds()
    {
        Run("click Gamble", "wait 0.9");
        HackingGame game = Find("SlotsGame").GetComponent<HackingGame>();
        RectTransform highlight = (RectTransform)Find("Highlight").transform;
        // The match clock is two minutes and shows 01:59 before a full second has passed.
        Assert.Equal("01:59", Text("MatchClock"));
        Assert.Equal(new Vector2(10f, -10f), highlight.anchoredPosition);

        // Round 1: a full match along the rows and columns.
        List<(int x, int y)> path = Solve(game);
        Pick(path[0]);
        // Cells are 100 wide with 10 padding and 10 spacing, so column 2 puts the highlight at x
        // 230, and 5 * 100 + 4 * 10 gives its length of 540.
        Assert.Equal(new Vector2(10f + 110f * path[0].x, -10f), highlight.anchoredPosition);
        Assert.Equal(new Vector2(100f, 540f), highlight.sizeDelta);
        // This cell lies off the highlighted column, so the pick must be ignored for path[1] to
        // still complete the match.
        Pick(((path[0].x + 1) % 5, (path[1].y + 1) % 5));
        Pick(path[1]);
        Assert.Equal(new Vector2(10f, -10f - 110f * path[1].y), highlight.anchoredPosition);
        Run("wait 0.1");
        Image[] nodes = Find("Targets").transform.Cast<Transform>().Select(node => node.GetComponent<Image>()).ToArray();
        // After two matches the second target is dimmed to 0.3 alpha, the next one is cyan and
        // rescaled, and the one after it still shows the hidden sprite.
        Assert.Equal(0.3f, nodes[1].color.a);
        Assert.Equal(Color.cyan, nodes[2].color);
        Assert.NotEqual(1f, nodes[2].transform.localScale.x);
        Assert.Equal("hidden", nodes[3].sprite.name);

        Pick(path[2]);
        Pick(path[3]);
        float timeLeft = 30f - Find("RoundTimer").GetComponent<Slider>().value;
        Pick(path[4]);
        float reward = Money(Text("Awards").Split('\n')[0]);
        // The round timer's slider counts seconds used, so 24 s left pays 10,000 + 40,000 * 24 /
        // 30 = 42,000, within 1.
        Assert.InRange(reward, 10000f + 40000f * timeLeft / 30f - 1f, 10000f + 40000f * timeLeft / 30f + 1f);

        // Round 2 ends on the round timer, and round 3 on a wrong pick.
        Run("wait 10");
        Assert.InRange(Find("RoundTimer").GetComponent<Slider>().value, 9.5f, 10.5f);
        Run("wait 20.2");
        // Round 2 runs out on its 30 s timer; the clock then reads 01:27 to 01:30, and since round
        // 2 paid nothing the first award line is unchanged.
        Assert.InRange(Seconds(Text("MatchClock")), 87, 90);
        Assert.NotNull(Find("SlotsGame"));
        Assert.Equal(reward, Money(Text("Awards").Split('\n')[0]));

        Run("wait 0.3");
        PickWrong(game);
        Assert.Null(Find("SlotsGame"));
        // A wrong pick in round 3 closes the grid, and the popup pays the total, which here is
        // round 1's reward alone.
        Assert.Contains(Host.ActiveObjects(), go => go.name == "Popup(Clone)" && Money(go.GetComponent<TMP_Text>().text) == reward);

        // Opened again, the grid starts with the full match clock.
        Run("wait 8", "click Gamble", "wait 0.9");
        Assert.Equal("01:59", Text("MatchClock"));
    }

    [Fact]
    public void EveryCarvedRoundCanBeMatched()
    {
        Run("click Gamble", "wait 0.6");
        HackingGame game = Find("SlotsGame").GetComponent<HackingGame>();
        for (int round = 0; round < 300; round++)
        {
            // Each direct OnEnable call carves a new round, and every one of 300 must have a
            // matching sequence.
            game.OnEnable();
            Assert.NotNull(Solve(game));
            Run("wait 0.02");
        }
    }

    [Fact]
    public void CursorBackgroundClickSoundAndGibberishMove()
    {
        Run("mouse 1920 1080", "wait 0.5");
        // The screen's far corner lies at world (1, 3); after 0.5 s the cursor's y is 3 /
        // sqrt(10), about 0.95, as for one unit moved from the origin toward it, and after 2 more
        // seconds it has arrived.
        Assert.Equal(3f / (float)Math.Sqrt(10), Find("Cursor").transform.position.y, 2);
        Run("wait 2");
        Assert.Equal(new Vector3(1f, 3f, 0f), Find("Cursor").transform.position);

        // The background's uv offset reads 0.125 after 2.5 s, that is 0.05 per second if it
        // started from 0.
        Assert.Equal(0.125f, Find("Background").GetComponent<RawImage>().uvRect.position.x, 3);

        AudioSource click = Find("ClickAudio").GetComponent<AudioSource>();
        Run("click Gamble");
        Assert.Equal(1, click.oneShotsPlayed);

        Run("wait 0.6");
        TMP_Text gibberish = Find("Gibberish").GetComponent<TMP_Text>();
        string before = gibberish.text;
        Run("wait 0.06");
        Assert.Equal(12, gibberish.text.Length);
        // Within 0.06 s the gibberish line is replaced by new text of 12 characters.
        Assert.NotEqual(before, gibberish.text);
    }

    [Fact]
    public void ScamWarningShakesAndSoundPlaysOnlyWhileShown()
    {
        ScamTriggers.Instance.TriggerScam();
        Run("wait 2.3");
        RectTransform warning = (RectTransform)Find("Warning").transform;
        AudioSource sound = Find("ScamSound").GetComponent<AudioSource>();
        Assert.NotEqual(new Vector2(0f, 200f), warning.anchoredPosition);
        // While shown, the warning shakes within 5 units of (0, 200) and is off that point.
        Assert.InRange(warning.anchoredPosition.y, 195f, 205f);
        Assert.True(sound.isPlaying);

        Run("click Word0");
        // Ending the scam puts the warning back at (0, 200) exactly and stops its sound.
        Assert.Equal(new Vector2(0f, 200f), warning.anchoredPosition);
        Assert.False(sound.isPlaying);
    }

    private void Run(params string[] lines)
    {
        foreach (string line in lines)
        {
            player.Run(line);
        }
    }

    /// <summary>
    /// The index picks among objects of the same name, in the order ScenePlayer.Find gives them.
    /// </summary>
    private static GameObject Find(string name, int index = 0) => ScenePlayer.Find(name, index);

    private static string Text(string name, int index = 0) => Find(name, index).GetComponent<TMP_Text>().text;

    private static AdPopUp Ads() => Find("AdArea").GetComponent<AdPopUp>();

    private static IEnumerable<GameObject> AdObjects() => Host.ActiveObjects().Where(go => go.GetComponent<AdSetup>() != null);

    /// <summary>
    /// NumberStyles.Number takes a leading sign and thousands commas, so "-$1,000" parses to -1000
    /// once the dollar sign is removed.
    /// </summary>
    private static float Money(string text) => float.Parse(text.Replace("$", ""), NumberStyles.Number, CultureInfo.InvariantCulture);

    /// <summary>
    /// Reads "mm:ss" as seconds: "01:29" gives 60 + 29 = 89.
    /// </summary>
    private static int Seconds(string clock) => int.Parse(clock.Substring(0, 2)) * 60 + int.Parse(clock.Substring(3));

    /// <summary>
    /// Cells are numbered row by row in a 5-wide grid: (2, 3) is cell 17.
    /// </summary>
    private void Pick((int x, int y) cell) => Run("click Cell(Clone) " + (cell.y * 5 + cell.x));

    /// <summary>
    /// Follows a match until the selected line holds a cell with another code than the target,
    /// and picks that cell.
    /// </summary>
    private void PickWrong(HackingGame game)
    {
        string[,] matrix = Field<string[,]>(game, "matrix");
        List<string> targets = Field<List<string>>(game, "currentTargetSequence");
        List<(int x, int y)> path = Solve(game);
        for (int step = 0; step < path.Count; step++)
        {
            for (int i = 0; i < 5; i++)
            {
                (int x, int y) cell = step % 2 == 0 ? (i, step == 0 ? 0 : path[step - 1].y) : (path[step - 1].x, i);
                if (!path.Take(step).Contains(cell) && matrix[cell.x, cell.y] != targets[step])
                {
                    Pick(cell);
                    return;
                }
            }
            // If no cell on this line differs from the target, the matching pick is made and the
            // search moves to the next step.
            Pick(path[step]);
        }
    }

    /// <summary>
    /// A sequence of picks that matches the round's targets (the screen hides all but the next
    /// one, so they are read from the script), or null.
    /// </summary>
    private static List<(int x, int y)> Solve(HackingGame game)
    {
        List<(int x, int y)> path = new List<(int x, int y)>();
        return Extend(Field<string[,]>(game, "matrix"), Field<List<string>>(game, "currentTargetSequence"), path, true, 0) ? path : null;
    }

    private static bool Extend(string[,] matrix, List<string> targets, List<(int x, int y)> path, bool isRow, int index)
    {
        // Once every target has a cell, the path is complete.
        if (path.Count == targets.Count)
        {
            return true;
        }
        // GetLength(0) is the x extent, used when scanning a row, and GetLength(1) the y extent,
        // used when scanning a column.
        for (int i = 0; i < matrix.GetLength(isRow ? 0 : 1); i++)
        {
            (int x, int y) cell = isRow ? (i, index) : (index, i);
            if (path.Contains(cell) || matrix[cell.x, cell.y] != targets[path.Count])
            {
                continue;
            }
            path.Add(cell);
            // The next line crosses this pick: a row pick at x 3 leads to a scan of column 3, and
            // a column pick at y 1 leads to a scan of row 1.
            if (Extend(matrix, targets, path, !isRow, isRow ? cell.x : cell.y))
            {
                return true;
            }
            // Backtracks so that a dead end leaves the path as it was before this cell was tried.
            path.RemoveAt(path.Count - 1);
        }
        return false;
    }

    private static T Field<T>(object target, string name)
        => (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
}
