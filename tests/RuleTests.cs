/*
 * Checks the rules the JobTests behaviours rest on by setting component fields directly and then
 * playing frames. The rules covered are LevelGenerator bands and item weights, Move direction
 * weights and wrap, Platform bounce and sound spacing, and the Player's mask, time stop, rocket,
 * shield, flag and screen wrap. Death counters, ads, the review panel and SoundManager's tracks
 * and timer are covered too. Several tests call Hold to stop the player's physics, so positions
 * the test sets stay put between frames. One test sends OnCollisionEnter2D itself instead of
 * waiting for a real landing.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on, through the same scenes.</summary>
public class RuleTests : PlayTest
{
    static Rigidbody2D Hold()
    {
        // With simulated off, gravity and contacts no longer move the body; the body is returned
        // so its velocity can be checked.
        var rb = P.GetComponent<Rigidbody2D>();
        rb.simulated = false;
        return rb;
    }

    static float Y(GameObject g) => g.transform.position.y;

    [Theory]
    [InlineData("Start", "moku3(Clone)", 1.3f)]
    [InlineData("DoubleGame", "moku4(Clone)", 1.2f)]
    public void LevelGenerator_BandPicksThePrefabByHeightAndMode_BatchRunsUpFromSaveNumber(string scene, string prefab, float step)
    {
        Host.Start(scene);
        Hold();
        // The player is held at y 120 and saveNumber is forced to 500 with canDo set. One frame
        // must then place 8 moku above 500, all of the mode's prefab, the lowest at 500 plus step
        // and saveNumber at the highest. In Start that is moku3 from 501.3; in DoubleGame it is
        // moku4 from 501.2.
        P.transform.position = new Vector3(0, 120);
        Level.saveNumber = 500;
        Level.canDo = true;
        Host.Frame();
        var batch = GameObject.FindGameObjectsWithTag("moku").Where(g => Y(g) > 500).ToList();
        Assert.Equal(8, batch.Count);
        Assert.All(batch, g => Assert.Equal(prefab, g.name));
        Assert.Equal(500 + step, batch.Min(Y), 3);
        Assert.Equal(batch.Max(Y), Level.saveNumber);
    }

    [Fact]
    public void LevelGenerator_NoBandAtOrBelowZero()
    {
        Host.Start("Start");
        Hold();
        // At y -1 no band applies. Even with canDo set, 0.1 s must add no moku and leave
        // saveNumber as it was.
        P.transform.position = new Vector3(0, -1);
        int platforms = GameObject.FindGameObjectsWithTag("moku").Length;
        float top = Level.saveNumber;
        Level.canDo = true;
        Host.Run(0.1f);
        Assert.Equal(platforms, GameObject.FindGameObjectsWithTag("moku").Length);
        Assert.Equal(top, Level.saveNumber);
    }

    [Fact]
    public void MadeItem_WeightZeroNeverDrops_AllZeroGivesTheFirst()
    {
        Host.Start("Start");
        // Weights are strings in item order. Of the three nonzero weights the smallest is 20 of
        // 100, and the chance of never drawing it in 300 draws is 0.8^300, so all three tags
        // appear while the zero-weighted ones never do. With every weight zero, items[0] itself
        // comes back.
        Level.SetItemWeights("0", "20", "0", "30", "50");
        var drops = Enumerable.Range(0, 300).Select(_ => Level.MadeItem().tag).Distinct().OrderBy(t => t);
        Assert.Equal(new[] { "balloon", "kutu", "roket" }, drops);
        Level.SetItemWeights("0", "0", "0", "0", "0");
        Assert.Same(Level.items[0], Level.MadeItem());
    }

    [Fact]
    public void Move_WeightsPickTheDirection_AndItWrapsAtThree()
    {
        Host.Start("Start");
        var move = Level.platformPrefab[1].GetComponent<Move>();
        // Each copy takes the weights the prefab holds when it is instantiated. CanM 0 gives a
        // still copy, and CanM 1 with CantM 0 gives movers.
        move.CanM = "0";
        var still = Object.Instantiate(move.gameObject, new Vector3(0, 50), Quaternion.identity);
        move.CanM = "1";
        move.CantM = "0";
        var right = Object.Instantiate(move.gameObject, new Vector3(3.5f, 51), Quaternion.identity);
        var left = Object.Instantiate(move.gameObject, new Vector3(-3.5f, 52), Quaternion.identity);
        Host.Frame();
        // Copies started beyond ±3 must be on the opposite side at ∓3 after one frame: 3.5 becomes
        // -3 and -3.5 becomes 3.
        Assert.Equal(-3, right.transform.position.x);
        Assert.Equal(3, left.transform.position.x);
        Host.Run(0.5f);
        // The still copy must stay at x 0 with green 1. A mover's green must equal move.c.g.
        Assert.Equal(0, still.transform.position.x);
        Assert.Equal(1, still.GetComponent<SpriteRenderer>().color.g);
        Assert.Equal(move.c.g, right.GetComponent<SpriteRenderer>().color.g);
    }

    [Fact]
    public void Platform_KutuPowerScalesTheBounce_SoundAtMostOnceIn03s()
    {
        Host.Start("Start");
        var rb = Hold();
        var jumps = P.GetComponent<AudioSource>().played;
        int sounds = jumps.Count;
        var platform = Object.Instantiate(Level.platformPrefab[0], new Vector3(0, 50), Quaternion.identity);
        P.KutuPower = 1.5f;
        platform.SendMessage("OnCollisionEnter2D", new Collision2D { collider = P.c2d });
        // With KutuPower 1.5 the sent collision must set velocity to jumpForce × 1.5, so a force
        // of 7 gives 10.5.
        Assert.Equal(platform.GetComponent<Platform>().jumpForce * 1.5f, rb.velocity.y, 3);
        platform.SendMessage("OnCollisionEnter2D", new Collision2D { collider = P.c2d });
        // A second hit at once adds no sound, but a hit after 0.32 s does, so a jump sound plays
        // at most once per 0.3 s.
        Assert.Equal(sounds + 1, jumps.Count);
        Host.Run(0.32f);
        platform.SendMessage("OnCollisionEnter2D", new Collision2D { collider = P.c2d });
        Assert.Equal(sounds + 2, jumps.Count);
    }

    [Fact]
    public void Player_MaskEndsAndPutsBackCollidersSpritesAndPower()
    {
        Host.Start("Start");
        Give("balloon");
        Host.Frame();
        // During balloon, KamenBool must be set with c2d width 1.05, cc2d radius 0.7 and KutuPower
        // 1.2.
        Assert.True(P.KamenBool);
        Assert.Equal(1.05f, P.c2d.size.x, 3);
        Assert.Equal(0.7f, P.cc2d.radius);
        Assert.Equal(1.2f, P.KutuPower);
        Host.Run(7.1f);
        // At 7.1 s the tuple's sizes and offsets must be restored, with KutuPower 1 and the first
        // three CharacterImages. A second balloon must then set KamenBool again.
        Assert.False(P.KamenBool || P.c2d2.enabled);
        Assert.Equal((0.7f, -0.38f, 0.52f, 0f), (P.c2d.size.x, P.c2d.offset.y, P.cc2d.radius, P.cc2d.offset.y));
        Assert.Equal(1f, P.KutuPower);
        Assert.Equal(P.CharacterImages.Take(3), (Sprite[])Field(P, "currentCharacterImages"));
        Give("balloon");
        Host.Run(1);
        Assert.True(P.KamenBool);
    }

    [Fact]
    public void Player_TimeStopHoldsMovingPlatformsThenSetsSpeedOne()
    {
        Host.Start("Start");
        var move = Object.Instantiate(Level.platformPrefab[1], new Vector3(0, 50), Quaternion.identity).GetComponent<Move>();
        move.speed = 2;
        Give("timestop");
        Host.Frame();
        // The speed of 2 set on the live copy must be zeroed the next frame. At 8.1 s it must
        // become 1, not 2, and TimeStopBool must be cleared so a second timestop stops it again.
        Assert.Equal(0, move.speed);
        Host.Run(8.1f);
        Assert.Equal(1, move.speed);
        Assert.False((bool)Field(P, "TimeStopBool"));
        Give("timestop");
        Host.Run(1);
        Assert.Equal(0, move.speed);
    }

    [Fact]
    public void Player_RocketFliesWithoutPhysicsThenTurnsItBackOn()
    {
        Host.Start("Start");
        var rb = P.GetComponent<Rigidbody2D>();
        Give("roket");
        float y = P.transform.position.y;
        Host.Run(1);
        // For the first second after roket the body is not simulated and the player rises more
        // than 8. By 2.1 s simulation is back on and BalloonBool is set.
        Assert.False(rb.simulated);
        Assert.True(P.transform.position.y > y + 8);
        Host.Run(1.1f);
        Assert.True(rb.simulated);
        Assert.True(P.BalloonBool);
    }

    [Fact]
    public void Player_ShieldAndFlag()
    {
        Host.Start("Start");
        Give("muteki");
        Assert.True(P.Muteki.activeSelf);
        // Exactly one flag must exist. One frame with it on the player must parent butu to the
        // camera.
        var flag = GameObject.FindGameObjectsWithTag("flag").Single();
        flag.transform.position = P.transform.position;
        Host.Frame();
        Assert.Same(Camera.main.transform, GameObject.Find("butu").transform.parent);
    }

    [Fact]
    public void Player_WrapsAt27()
    {
        Host.Start("Start");
        Hold();
        // A held player at x 2.8 must be at exactly -2.7 after one frame, and one at -2.8 must be
        // at 2.7. The wrap writes the opposite bound rather than shifting x by a width.
        P.transform.position = new Vector3(2.8f, 1);
        Host.Frame();
        Assert.Equal(-2.7f, P.transform.position.x);
        P.transform.position = new Vector3(-2.8f, 1);
        Host.Frame();
        Assert.Equal(2.7f, P.transform.position.x);
    }

    [Fact]
    public void DieFunction_NewBestInTheOtherModeIsSavedAsHighscore2()
    {
        Host.Start("EasyMode");
        // With nothing stored, an EasyMode death must save its best under highscore2, leave
        // highscore at 0 and keep StopButton hidden.
        Host.Run(0.5f);
        Die();
        Assert.True(PlayerPrefs.GetInt("highscore2") > 0);
        Assert.Equal(0, PlayerPrefs.GetInt("highscore"));
        Assert.False(P.StopButton.activeSelf);
    }

    [Fact]
    public void DieFunction_LossesCountUpAndTheFifthShowsTheInterstitial()
    {
        // A stored best of 1000 rules out new bests, so StopButton shows after each of the six
        // deaths.
        PlayerPrefs.SetInt("highscore", 1000);
        Host.Start(null);
        var seen = Enumerable.Range(0, 6).Select(_ =>
        {
            Host.Do("scene Start");
            Die();
            Assert.True(P.StopButton.activeSelf);
            return (PlayerPrefs.GetInt("reviewloseCounter"), PlayerPrefs.GetInt("loseCounter"), InterstitialAd.shows);
        }).ToList();
        // The tuples are (reviewloseCounter, loseCounter, shows). The fifth death resets
        // loseCounter and shows the ad, and the sixth reads reviewloseCounter as 0 with
        // loseCounter back at 1.
        Assert.Equal(new[] { (1, 1, 0), (2, 2, 0), (3, 3, 0), (4, 4, 0), (5, 0, 1), (0, 1, 1) }, seen);
    }

    [Fact]
    public void DieFunction_After120sShowsTheInterstitial_WithoutAdManagerCountsNothing()
    {
        PlayerPrefs.SetInt("highscore", 1000);
        Host.Start("Start");
        Hold();
        // Two minutes of held play make the next death show the ad. loseCounter reads 0 there
        // rather than 1, so the time rule clears the counter too.
        Host.Run(120);
        P.GetComponent<Rigidbody2D>().simulated = true;
        Die();
        Assert.Equal((0, 1), (PlayerPrefs.GetInt("loseCounter"), InterstitialAd.shows));
        Host.Do("scene Start");
        // With ADMANAGER destroyed, a death changes neither the counter nor the show count, yet
        // StopButton still appears.
        Object.Destroy(GameObject.Find("ADMANAGER"));
        Die();
        Assert.Equal((0, 1), (PlayerPrefs.GetInt("loseCounter"), InterstitialAd.shows));
        Assert.True(P.StopButton.activeSelf);
    }

    [Fact]
    public void ShowEnabled_ReviewWhenNoTimerOrAtTheFourthLoss_ElseReplay()
    {
        Host.Start("Start");
        var panel = P.StopButton.GetComponent<TextAnimationController>();
        var sound = Find<SoundManager>("BGMManager");
        (bool, bool) Show(bool timer, int losses)
        {
            // Show clears both panel objects, then sets the timer flag and the loss count before
            // calling ShowEnabled.
            panel.ReviewWindowObj.SetActive(false);
            panel.RePlayButton.SetActive(false);
            sound.ReviewCountStart = timer;
            PlayerPrefs.SetInt("reviewloseCounter", losses);
            panel.ShowEnabled();
            return (panel.ReviewWindowObj.activeSelf, panel.RePlayButton.activeSelf);
        }
        // With no timer, the review window shows. With the timer and 4 losses, the review window
        // shows and the count is reset to 0; with 3 losses only the replay button shows.
        Assert.Equal((true, false), Show(false, 1));
        Assert.Equal((true, false), Show(true, 4));
        Assert.Equal(0, PlayerPrefs.GetInt("reviewloseCounter"));
        Assert.Equal((false, true), Show(true, 3));
    }

    [Fact]
    public void SoundManager_TracksFollowTheScene_ReviewTimerRunsOut()
    {
        Host.Start("Start");
        var music = Find<AudioSource>("BGMManager");
        var sound = Find<SoundManager>("BGMManager");
        Host.Run(0.1f);
        // Start plays normal, EasyMode switches to battle, and a Title load adds a second normal
        // to played.
        Assert.Equal(new[] { "normal" }, music.played.Select(c => c.name));
        Host.Do("scene EasyMode");
        Assert.Equal("battle", music.clip.name);
        Host.Do("scene Title");
        Assert.Equal(new[] { "normal", "battle", "normal" }, music.played.Select(c => c.name));
        sound.ReviewCountStart = true;
        // ReviewCountStart set true must still hold at 19.9 s and be false by 20.1 s, a 20-second
        // timer.
        Host.Run(19.9f);
        Assert.True(sound.ReviewCountStart);
        Host.Run(0.2f);
        Assert.False(sound.ReviewCountStart);
    }
}
