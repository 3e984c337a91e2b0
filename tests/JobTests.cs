/*
 * Plays the game's scenes through Host and asserts what a player would see, from the state
 * PlayTest's constructor empties. Host.Start loads a scene, or is given null in the music, switch,
 * gauge, title-platform and logo tests. Host.Run takes a span in seconds, Host.Frame plays one
 * frame and Host.Do sends a scripted input such as a key, a tap, a toggle or a scene change. The
 * tests find objects by name or tag, so these strings must match the scenes' objects and the clone
 * names the engine gives.
 */
using System.Linq;
using GoogleMobileAds.Api;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One short test a job, through the scenes as the start builds them.</summary>
public class JobTests : PlayTest
{
    [Fact]
    public void J1_Platforms_ComeInBatchesWithTheJumpSpeedAsTheCameraRises()
    {
        Host.Start("Start");
        // Right after load, ten moku0 clones must be live, and every moku-tagged object must
        // bounce with jumpForce 7.
        Assert.Equal(10, Count("moku0(Clone)"));
        Assert.All(GameObject.FindGameObjectsWithTag("moku"), m => Assert.Equal(7, m.GetComponent<Platform>().jumpForce));
        // The top is read before two seconds of play and must then be higher, with more than 11
        // moku live, so later batches are placed above the old top.
        float top = Level.saveNumber;
        Host.Run(2);
        Assert.True(Level.saveNumber > top);
        Assert.True(GameObject.FindGameObjectsWithTag("moku").Length > 11);
    }

    [Fact]
    public void J2_ItemDrops_HangUnderADroneOnTheCameraThatGoesAfter30s()
    {
        Host.Start("Start");
        // By 10.1 s exactly one doron-tagged object must exist, parented to the main camera.
        Host.Run(10.1f);
        var drone = GameObject.FindGameObjectsWithTag("doron").Single();
        Assert.Same(Camera.main.transform, drone.transform.parent);
        // With Single over all five item tags, the check fails if no item or more than one item is
        // live. The item must hang from the drone at local y -0.5.
        var item = new[] { "muteki", "balloon", "timestop", "kutu", "roket" }.SelectMany(GameObject.FindGameObjectsWithTag).Single().transform;
        Assert.Same(drone.transform, item.parent);
        Assert.Equal(-0.5f, item.localPosition.y);
        // Thirty seconds later the drone must be gone; Assert.False uses the object's bool
        // conversion, which is false once it is destroyed.
        Host.Run(30);
        Assert.False(drone);
    }

    [Fact]
    public void J3_Bounce_LeavesAtJumpForceWithSoundAndEffect()
    {
        Host.Start("Start");
        // The loop that follows plays frames until vertical velocity first turns positive, so it
        // depends on the player landing on a start platform.
        var rb = P.GetComponent<Rigidbody2D>();
        while (rb.velocity.y <= 0) Host.Frame();
        // Take-off must match jumpForce 7 to two decimals. Exactly one jump clip and one
        // LandEffect clone must be recorded for that bounce.
        Assert.Equal(7, rb.velocity.y, 2);
        Assert.Equal(new[] { "jump" }, P.GetComponent<AudioSource>().played.Select(c => c.name));
        Assert.Equal(1, Count("LandEffect(Clone)"));
    }

    [Fact]
    public void J4_MovingPlatforms_MoveAtSpeedAndAreTinted()
    {
        Host.Start("Start");
        var prefab = Level.platformPrefab[1];
        // Twenty copies are stacked at x 0, from y 50 to y 69. Whether a copy moves is decided per
        // copy, so after one second some, but not all, must have moved.
        var platforms = Enumerable.Range(0, 20).Select(i => Object.Instantiate(prefab, new Vector3(0, 50 + i), Quaternion.identity)).ToList();
        Host.Run(1);
        var moving = platforms.Where(m => m.transform.position.x != 0).ToList();
        Assert.NotEmpty(moving);
        Assert.NotEqual(20, moving.Count);
        // A mover must sit at |x| 1 after 1 s, which is a speed of 1 unit per second from x 0. A
        // copy's green must be below 1 exactly when it moved, so tint and motion come together.
        Assert.All(moving, m => Assert.Equal(1, System.Math.Abs(m.transform.position.x), 1));
        Assert.All(platforms, m => Assert.Equal(moving.Contains(m), m.GetComponent<SpriteRenderer>().color.g < 1));
    }

    [Fact]
    public void J5_Steering_TurnsAndMovesBothWaysWithSpritesAndFoot()
    {
        Host.Start("Start");
        // Moving right must give a positive movement and a y angle of -180. Holding Left for 1 s
        // must give a negative movement, angle 0 and a smaller x.
        Host.Do("right 0.3");
        Assert.True(P.movement > 0);
        Assert.Equal(-180, P.transform.localEulerAngles.y);
        float x = P.transform.position.x;
        Host.Do("press Left 1");
        Assert.True(P.movement < 0);
        Assert.Equal(0, P.transform.localEulerAngles.y);
        Assert.True(P.transform.position.x < x);
        // With every moku disabled, nothing cuts short the rise from the set upward velocity of 5.
        // While rising, sprite 2 must show and c2d must be disabled.
        foreach (var moku in GameObject.FindGameObjectsWithTag("moku")) moku.SetActive(false);
        var sprite = P.GetComponent<SpriteRenderer>();
        var rb = P.GetComponent<Rigidbody2D>();
        rb.velocity = new Vector2(0, 5);
        Host.Frame();
        Assert.Same(P.CharacterImages[2], sprite.sprite);
        Assert.False(P.c2d.enabled);
        while (rb.velocity.y > 0) Host.Frame();
        // After the loop reaches the peak, one more frame must show sprite 1 with c2d on again. A
        // tenth of a second later sprite 0 must show.
        Host.Frame();
        Assert.Same(P.CharacterImages[1], sprite.sprite);
        Assert.True(P.c2d.enabled);
        Host.Run(0.1f);
        Assert.Same(P.CharacterImages[0], sprite.sprite);
    }

    [Fact]
    public void J6_PowerUps_KutuRaisesTheBounceWithAGaugeUntilItsTime()
    {
        Host.Start("Start");
        // One frame after Give, the item must be destroyed and KutuPower set to 1.5.
        // itemObjects[2] and the cooldown must show, with the gauge already partly drained.
        var item = Give("kutu");
        Host.Frame();
        Assert.False(item);
        Assert.Equal(1.5f, P.KutuPower);
        Assert.True(P.itemObjects[2].activeSelf);
        Assert.True(P.CoolDownObject.activeSelf);
        Assert.True(P.CoolDownImage.GetComponent<Image>().fillAmount < 1);
        // At 7.1 s, just past seven seconds, KutuPower must be back to 1 and the cooldown hidden.
        Host.Run(7.1f);
        Assert.Equal(1f, P.KutuPower);
        Assert.False(P.CoolDownObject.activeSelf);
    }

    [Fact]
    public void J7_Death_SavesANewBestAndHalvesTheMusic()
    {
        Host.Start("Start");
        // One frame at y 40.75 sets the run's best height. The fall 7 below the camera must then
        // play only the down clip and hide both walls and the pause button.
        P.transform.position = new Vector3(0, 40.75f);
        Host.Frame();
        P.transform.position = new Vector3(0, Camera.main.transform.position.y - 7);
        Host.Frame();
        Assert.Equal("down", P.SE.played.Single().name);
        Assert.False(P.Walls[0].activeSelf || P.Walls[1].activeSelf || P.pauseButton.activeSelf);
        // After 1.1 s the music must be at half volume and the best saved as 40, which is 40.75
        // without its fraction. The high-score image must show, and the game-over text must read
        // 40.
        Host.Run(1.1f);
        Assert.Equal(0.5f, Find<AudioSource>("BGMManager").volume);
        Assert.Equal(40, PlayerPrefs.GetInt("highscore"));
        Assert.True(P.HighScoreImage.activeSelf);
        Assert.Equal("40", P.GameOver.text);
    }

    [Fact]
    public void J8_Height_ShowsTheBestYWithTwoDecimals()
    {
        Host.Start("Start");
        float best = float.MinValue;
        // The player's y is sampled before each of the 150 frames. PointText must show the largest
        // sample in f2 form, so 3.456 shows as 3.46.
        for (int i = 0; i < 150; i++)
        {
            best = System.Math.Max(best, P.transform.position.y);
            Host.Frame();
        }
        Assert.Equal(best.ToString("f2"), Find<Text>("PointText").text);
    }

    [Fact]
    public void J9_Ads_RequestedAtStartAndShownWhenDeathAsks()
    {
        // The run cannot beat a stored best of 1000, so only the ad path acts. Because loseCounter
        // is 4, this death must show one interstitial and reset the counter to 0.
        PlayerPrefs.SetInt("highscore", 1000);
        Host.Start("Start");
        // Field reads the non-public interstitial by reflection, and the ad must already be loaded
        // right after start.
        Assert.True(((InterstitialAd)Field(Find<admob>("ADMANAGER"), "interstitial")).IsLoaded());
        PlayerPrefs.SetInt("loseCounter", 4);
        Die();
        Assert.Equal(1, InterstitialAd.shows);
        Assert.Equal(0, PlayerPrefs.GetInt("loseCounter"));
    }

    [Fact]
    public void J10_Music_TitleTrackThenPvpFadedInAcrossTheLoad()
    {
        Host.Start(null);
        var music = Find<AudioSource>("BGMManager");
        // The single BGMManager source must start with normal at full volume.
        Assert.Equal("normal", music.played.Single().name);
        Assert.Equal(1f, music.volume);
        Host.Do("scene DoubleGame");
        Host.Run(0.1f);
        // After the DoubleGame load it must be the same object, switched to pvp. Its volume must
        // be between 0.01 and 0.1 at 0.1 s and at least 1 three seconds later.
        Assert.Same(music, Find<AudioSource>("BGMManager"));
        Assert.Equal("pvp", music.clip.name);
        Assert.InRange(music.volume, 0.01f, 0.1f);
        Host.Run(3);
        Assert.True(music.volume >= 1f);
    }

    [Fact]
    public void J11_SoundSwitches_TurnMusicAndSoundsOffAndOn()
    {
        Host.Start(null);
        // The Animator's On flag runs opposite to the sound: turning music off sets On true.
        Host.Do("toggle music");
        Assert.False(Find<AudioSource>("BGMManager").enabled);
        Assert.True(Find<Animator>("MusicSwitch").GetBool("On"));
        Host.Do("toggle sound");
        Assert.False(Find<AudioSource>("BKManager").enabled);
        Assert.True(Find<Animator>("SoundSwitch").GetBool("On"));
        Host.Do("toggle music");
        Assert.True(Find<AudioSource>("BGMManager").enabled);
        Assert.False(Find<Animator>("MusicSwitch").GetBool("On"));
        // Music is switched off again here, and a Title reload must keep it off in both the Toggle
        // and the source.
        Host.Do("toggle music");
        Host.Do("scene Title");
        Assert.False(Find<Toggle>("MusicSwitch").isOn);
        Assert.False(Find<AudioSource>("BGMManager").enabled);
    }

    [Fact]
    public void J12_GameOverPanel_FreezesUntilATapThenOffersTheReview()
    {
        Host.Start("Start");
        Die();
        var panel = P.HighScoreImage.GetComponent<Animator>();
        Assert.False(P.pauseButton.activeSelf);
        Assert.True(P.GameOver.gameObject.activeSelf);
        // Right after death the panel's Animator speed is 0. After a further second it is still
        // frozen with no review window, and only the tap sets speed 1 and opens the review window.
        Assert.Equal(0, panel.speed);
        Host.Run(1);
        Assert.False(P.ReviewWindowObj.activeSelf);
        Host.Do("tap");
        Assert.Equal(1, panel.speed);
        Assert.True(P.ReviewWindowObj.activeSelf);
    }

    [Fact]
    public void J13_Gauge_MapsHpToFillAndNeedle()
    {
        Host.Start(null);
        var gauge = Find<UIrotate>("Gauge");
        // Fill 0.25 and needle z -90 are checked together, so one hp value must drive both.
        Assert.Equal(0.25f, gauge.img.fillAmount);
        Assert.Equal(-90f, gauge.button.localEulerAngles.z);
    }

    [Fact]
    public void J14_TitlePlatforms_KeepExactlyTwenty()
    {
        Host.Start(null);
        Host.Run(1);
        var moku = GameObject.FindGameObjectsWithTag("moku");
        Assert.Equal(20, moku.Length);
        // After one moku is destroyed, the count must be back to 20 within a second.
        Object.Destroy(moku[0]);
        Host.Run(1);
        Assert.Equal(20, GameObject.FindGameObjectsWithTag("moku").Length);
    }

    [Fact]
    public void J15_TimedRemoval_RemovesTheLandingEffectAfterItsTime()
    {
        Host.Start("Start");
        // The first landing effect must exist at 0.5 s and be gone by 1 s, so its removal time
        // falls between the two.
        Host.Run(0.5f);
        var effect = GameObject.Find("LandEffect(Clone)");
        Assert.NotNull(effect);
        Host.Run(0.5f);
        Assert.False(effect);
    }

    [Fact]
    public void J16_Logo_ResetsTheLossCounterAndShowsSl()
    {
        // A loseCounter of 3 must read 0 right after start. The sl object must be absent at first
        // and present after a second.
        PlayerPrefs.SetInt("loseCounter", 3);
        Host.Start(null);
        Assert.Equal(0, PlayerPrefs.GetInt("loseCounter"));
        Assert.Null(GameObject.Find("sl"));
        Host.Run(1);
        Assert.NotNull(GameObject.Find("sl"));
    }

    [Fact]
    public void J17_BreakingPlatforms_GoAfterTheirTimeHeldWhileTimeStop()
    {
        Host.Start("Start");
        var platform = Object.Instantiate(Level.platformPrefab[6], new Vector3(0, 50), Quaternion.identity);
        // With a timestop taken at 5 s, the platform must survive 12.5 s in all and be gone 6 s
        // after that, so the stop holds back its countdown.
        Host.Run(5);
        Give("timestop");
        Host.Run(7.5f);
        Assert.True(platform);
        Host.Run(6);
        Assert.False(platform);
    }
}
