/*
 * Runs scene 3 frame by frame through Play's helpers and checks the player's movement, flaming,
 * putting on pants, scoring, pausing, camera and animation. Each test begins with Play.Scene(3),
 * which resets the engine, clears the saved prefs and seeds Random with 1, so a given frame count
 * always leads to the same place. Every frame advances 1/60 s, so 60 frames stand for one second
 * of game time. The static properties read the static instance fields on each access, so they
 * always see the current scene's objects.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Play;

public class PlayerTests
{
    static Inventory Inv => Inventory.playerInventory;
    static HouseKeeping HK => HouseKeeping.houseKeeping;
    static Vector3 Pos => P.transform.position;
    static Vector3 Vel => P.GetComponent<Rigidbody>().velocity;
    static float Fov => Camera.main.fieldOfView;

    // From the start onto Pants_Alley (x -4, z -6).
    static void ToPants(int left = 35)
    {
        // The player holds down for 50 frames, then holds left for `left` frames. The default of
        // 35 stops on Pants_Alley. Larger values carry on along the same row and pick up more
        // pairs: with 52 the player holds two, and the last one is Pants_Art.
        Play.Frames(50, "Vertical", -1f);
        Play.Frames(left, "Horizontal", -1f);
    }

    static void Score(int left)
    {
        // A whole run: the walk, then 500 idle frames (about 8.3 s) before the caller reads the
        // score screen.
        Play.Scene(3);
        ToPants(left);
        Play.Frames(500);
    }

    [Fact]
    public void Move_RampsUpDecaysTurnsAndDiagonalNotFaster()
    {
        Play.Scene(3);
        Play.Frames(1, "Horizontal", 1f);
        // After one frame the speed is 0.5. After 30 frames in all, the velocity is 7.5, the cap
        // that the other movement tests assume.
        Assert.Equal(0.5f, P.curSpeedx);
        Play.Frames(29, "Horizontal", 1f);
        Assert.Equal(7.5f, Vel.x, 3);
        Assert.True(Pos.x > 2);
        // A yaw of 270 on the body is what facing +x means here.
        Assert.Equal(270, P.bodyPartsObj.eulerAngles.y, 0);
        Play.Frames(1);
        // One released frame drops the speed from 7.5 to 4.5, and two more bring the velocity to
        // 0, so the decay is much faster than the ramp-up.
        Assert.Equal(4.5f, P.curSpeedx);
        Play.Frames(2);
        Assert.Equal(0, Vel.magnitude);
        Play.Frames(30, "Horizontal", 1f, "Vertical", 1f);
        // Both axes are held at 1, yet the magnitude stays 7.5 and not 7.5·√2 ≈ 10.6.
        Assert.Equal(7.5f, Vel.magnitude, 2);
    }

    [Fact]
    public void Move_ControllerQuantisesAndSneaksThenKeyboardTakesBack()
    {
        Play.Scene(3);
        Play.Frames(60, "Horizontal_Controller", 0.9f);
        // A stick value of 0.9 switches to controller mode and still gives full speed, 7.5.
        Assert.True(P.usingController);
        Assert.False(P.isSneaking);
        Assert.Equal(7.5f, Vel.x, 3);
        Play.Frames(60, "Horizontal_Controller", 0.5f);
        Assert.True(P.isSneaking);
        // A stick at 0.5 counts as sneaking. The expected speed is 0.49 × 7.5 = 3.675.
        Assert.Equal(0.49f * 7.5f, Vel.x, 3);
        Play.Frames(60, "Horizontal", -1f);
        // Any keyboard axis hands control back, and full speed returns in the other direction.
        Assert.False(P.usingController);
        Assert.Equal(-7.5f, Vel.x, 3);
    }

    [Fact]
    public void Move_SpeedBySneakBushAndEmbarrassment()
    {
        Play.Scene(3);
        Key(KeyCode.LeftShift, 30, "Horizontal", 1f);
        // Holding LeftShift caps the speed at 3.5.
        Assert.Equal(3.5f, Vel.x, 3);
        M.embarrassmentCurrent = 20;
        Play.Frames(30, "Horizontal", 1f);
        // An embarrassment of 20 lifts the top speed from 7.5 into 8.5–8.7.
        Assert.InRange(Vel.x, 8.5f, 8.7f);
        M.embarrassmentCurrent = 0;
        // (-30, 0) is just south of a bush. Embarrassment is reset first so that only the bush
        // changes the speed, to 4.
        Put(-30, 0);
        Play.Frames(20, "Vertical", 1f);
        Assert.True(P.inBush);
        Assert.Equal(4, Vel.z, 3);
    }

    [Fact]
    public void Move_WallsStopMovementTowardEachSide()
    {
        Play.Scene(3);
        Put(66, 0);
        // Moving from x 66 toward the wall, the player stops between 68.1 and 68.7. Each side
        // (right, left, forward, backward) sets its own flag and blocks only movement toward it.
        Play.Frames(40, "Horizontal", 1f);
        Assert.True(P.right);
        Assert.InRange(Pos.x, 68.1f, 68.7f);
        Assert.Equal(0, Vel.x);
        Play.Frames(10, "Horizontal", -1f);
        // The right flag blocks only rightward input, so moving left works at once.
        Assert.True(Vel.x < 0);
        Put(74, 0);
        Play.Frames(40, "Horizontal", -1f);
        Assert.True(P.left);
        Assert.InRange(Pos.x, 71.3f, 71.9f);
        Put(70, -4);
        Play.Frames(40, "Vertical", 1f);
        Assert.True(P.forward);
        Assert.InRange(Pos.z, -2.1f, -1.5f);
        Put(70, 4);
        Play.Frames(40, "Vertical", -1f);
        Assert.True(P.backward);
        Assert.InRange(Pos.z, 1.5f, 2.1f);
    }

    [Fact]
    public void Flaming_SeenThenRunningFastFlamesAndDustsUntilSlow()
    {
        Play.Scene(3);
        // Running right for 170 frames and then idling for 420 frames (7 s) sets up the later
        // flaming. The 200 frames of running that follow reach flaming speed.
        Play.Frames(170, "Horizontal", 1f);
        Play.Frames(420);
        Play.Frames(200, "Horizontal", 1f);
        Assert.True(P.flaming);
        Assert.True(P.trailObj.activeSelf);
        Assert.True(GameObject.Find("Fire").GetComponent<ParticleSystem>().isPlaying);
        Assert.Contains("StartFire", AkSoundEngine.posted);
        DustController dust = Object.FindObjectsOfType<DustController>().Last();
        float size = dust.transform.localScale.x;
        Play.Frames(5, "Horizontal", 1f);
        // While flaming, the newest dust object grows each frame.
        Assert.True(dust.transform.localScale.x > size);
        Play.Frames(3);
        // Three frames without input slow the player enough to end flaming, turn the trail off and
        // post "FireStop".
        Assert.False(P.flaming);
        Assert.False(P.trailObj.activeSelf);
        Assert.Contains("FireStop", AkSoundEngine.posted);
        Play.Frames(150);
        // Unity's == treats a destroyed object as null, so the dust has removed itself within 150
        // frames (2.5 s).
        Assert.True(dust == null);
        Assert.Empty(Object.FindObjectsOfType<DustController>());
    }

    [Fact]
    public void Flaming_NeedsEmbarrassment30AndStopsUnder20()
    {
        Play.Scene(3);
        Put(0, 14);
        M.embarrassmentCurrent = 29;
        Play.Frames(40, "Horizontal", 1f);
        // sqrMagnitude > 80 means a speed above about 8.94, fast enough to flame. At 29
        // embarrassment the player still does not flame.
        Assert.True(Vel.sqrMagnitude > 80);
        Assert.False(P.flaming);
        M.embarrassmentCurrent = 35;
        Play.Frames(2, "Horizontal", 1f);
        // Raising embarrassment to 35 (above 30) lets flaming start within two frames.
        Assert.True(P.flaming);
        M.embarrassmentCurrent = 19;
        Play.Frames(2, "Horizontal", 1f);
        // Dropping embarrassment to 19, below 20, ends flaming even at full speed.
        Assert.False(P.flaming);
    }

    [Fact]
    public void PutOnPants_StandStillDressesInTheirColour()
    {
        Play.Scene(3);
        // Set to black so that the later check proves dressing overwrote it with the pants'
        // colour.
        KeepPlayerColors.winningPantsColor = Color.black;
        ToPants();
        Transform pants = GameObject.Find("Pants_Alley").transform;
        Assert.True(Inv.hasPants);
        Assert.Same(pants, Inv.currentPants);
        Assert.Same(Inv.hands, pants.parent);
        Assert.Equal(new[] { pants }, Inv.myPants);
        // A picked-up pair is parented to the hands and its collider is switched off, so it cannot
        // be picked up twice.
        Assert.False(pants.GetComponent<BoxCollider>().enabled);
        Play.Frames(100);
        Assert.True(Inv.puttingOnPants);
        // During dressing the camera narrows from 60 to 75… the field of view changes from 60 to
        // 75, the held pants are hidden, and the counter reads 4.
        Assert.Equal(75, Fov);
        Assert.False(pants.GetComponentInChildren<MeshRenderer>().enabled);
        Assert.Equal(4, Inv.pantsCounter);
        Play.Frames(240);
        Assert.Equal("PANTS!", Inv.pText.text);
        Assert.True(Inv.pText.enabled);
        Assert.True(Inv.wearingPants[0].enabled);
        // After 240 more frames (4 s) the player wears the pair. Its colour, blue here, is also
        // stored as the winning colour.
        Assert.Equal(Color.blue, Inv.wearingPants[0].material.color);
        Assert.Equal(Color.blue, KeepPlayerColors.winningPantsColor);
    }

    [Fact]
    public void PutOnPants_MovingCancelsLockStopsPausedIsSilent()
    {
        Play.Scene(3);
        ToPants(52);
        Assert.Equal(2, Inv.myPants.Count);
        Assert.Equal("Pants_Art", Inv.currentPants.name);
        Play.Frames(100);
        // After 100 idle frames the move speed still equals the base speed, so nothing has locked
        // it yet.
        Assert.Equal(P.pSpeed, P.mSpeed);
        Play.Frames(1, "Horizontal", 1f);
        // A single frame of movement cancels dressing: the counter goes back to 5, the field of
        // view to 60, a stop sound is posted and the held pants are shown again.
        Assert.False(P.puttingOnPants);
        Assert.False(Inv.buffering);
        Assert.Equal(5, Inv.pantsCounter);
        Assert.Equal(60, Fov);
        Assert.Contains("StopPuttingOnPants", AkSoundEngine.posted);
        Assert.True(Inv.myPants.All(t => t.GetComponentInChildren<MeshRenderer>().enabled));
        Play.Frames(100);
        Assert.True(Inv.buffering);
        // While canPutOnPants is false, waiting 420 frames ends buffering without ever showing the
        // "PANTS!" text.
        Inv.canPutOnPants = false;
        Play.Frames(420);
        Assert.False(Inv.buffering);
        Assert.False(Inv.pText.enabled);
        Key(KeyCode.Escape, 1);
        // The log is cleared after pausing, so the check below sees only what is posted while
        // paused.
        AkSoundEngine.posted.Clear();
        Inv.canPutOnPants = true;
        Play.Frames(2);
        Assert.True(Inv.buffering);
        // While paused, buffering resumes, but no "PutOnPants" sound is posted.
        Assert.DoesNotContain("PutOnPants", AkSoundEngine.posted);
    }

    [Fact]
    public void Score_AfterPantsShowsCountTimeImagesUnlocksThenScene4()
    {
        Score(35);
        Assert.Equal("1", HK.scoreText_Pants.text);
        // 6 s of play shows as "0:06" and is saved as BestTime 6, along with MostPants 1 and a
        // flag for the pair.
        Assert.Equal("0:06", HK.scoreText_Minutes.text);
        Assert.Equal("Pants_Alley", HK.scorePantsImages[0].sprite.name);
        Assert.True(HK.newPantsText.enabled);
        Assert.Equal("Pants_Alley", HK.newPants_PantsImage.sprite.name);
        Assert.True(HK.newRecord.enabled);
        Assert.False(HK.earnedSilver);
        Assert.Equal(1, PlayerPrefs.GetInt("MostPants"));
        Assert.Equal(6, PlayerPrefs.GetFloat("BestTime"));
        Assert.Equal(1, PlayerPrefs.GetInt("Pants_Alley"));
        // Jump on the score screen, then 30 frames, loads scene 4.
        Play.Frames(10, "Jump", 1f);
        Play.Frames(30);
        Assert.Equal(4, UnityEngine.SceneManagement.SceneManager.loadedScene);
    }

    [Fact]
    public void Score_SilverAt7GoldAt14WithMedalImages()
    {
        // Walking left 134 frames collects enough for a count of 8, which earns silver but not
        // gold.
        Score(134);
        Assert.Equal("8", HK.scoreText_Pants.text);
        Assert.True(HK.earnedSilver);
        Assert.False(HK.earnedGold);
        // Thirteen real pants: silver's bonus pair does not make it gold.
        Score(240);
        Assert.Equal("14", HK.scoreText_Pants.text);
        Assert.False(HK.earnedGold);
        // The fourteenth, east of the start, makes it gold.
        Play.Scene(3);
        // Starting 22 frames further east puts the fourteenth pair on the long leftward path.
        Play.Frames(22, "Horizontal", 1f);
        ToPants(272);
        Play.Frames(3000);
        Assert.Equal("16", HK.scoreText_Pants.text);
        Assert.True(HK.earnedGold);
        // Of the 16 image slots, the last two (indexes 14 and 15) hold the medal pants.
        Assert.Equal("Pants_Silver", HK.scorePantsImages[14].sprite.name);
        Assert.Equal("Pants_Gold", HK.scorePantsImages[15].sprite.name);
        Assert.Equal(1, PlayerPrefs.GetInt("Pants_Gold"));
        Assert.Equal(1, PlayerPrefs.GetInt("Pants_Robo"));
    }

    [Fact]
    public void Score_TieBrokenByTimeAndClockRollsOverAtAMinute()
    {
        for (int i = 0; i < 2; i++)
        {
            Play.Scene(3);
            // Saved records are preset to one pair, so the result ties on count and is judged only
            // by time.
            SavedInfo.localMostPants = 1;
            SavedInfo.localBestTime = 30 + 31 * i;
            // The second pass starts 60 frames (1 s) later. Its clock reads "1:00" instead of
            // "0:59", which beats the preset 61 and is saved as 60. In the first pass, 59 loses to
            // the preset 30, which stays.
            Play.Frames(3150 + 60 * i);
            ToPants();
            Play.Frames(650);
            Assert.Equal(i == 0 ? "0:59" : "1:00", HK.scoreText_Minutes.text);
            Assert.Equal(i == 1, HK.newRecord.enabled);
            Assert.Equal(i == 0 ? 30 : 60, SavedInfo.localBestTime);
        }
    }

    [Fact]
    public void Score_AfterFailureSpaceTextThenScene1()
    {
        Play.Scene(3);
        Play.Frames(170, "Horizontal", 1f);
        // After 1400 idle frames the fired text and the space prompt show, and the pants score
        // image is hidden.
        Play.Frames(1400);
        Assert.True(M.firedText.enabled);
        Assert.True(HK.spaceText.enabled);
        Assert.False(HK.pantsScoreImage.activeSelf);
        Play.Frames(10, "Jump", 1f);
        Play.Frames(30);
        // After a failure, Jump loads scene 1 rather than scene 4.
        Assert.Equal(1, UnityEngine.SceneManagement.SceneManager.loadedScene);
    }

    [Fact]
    public void CallToAction_ShowsAfter1sForFive()
    {
        Play.Scene(3);
        Play.Frames(50);
        // 50 frames is about 0.83 s, still hidden. 70 frames is about 1.17 s, shown. It is still
        // up at 350 frames (5.83 s) and gone by 370 (6.17 s).
        Assert.False(HK.callToActionText.enabled);
        Play.Frames(20);
        Assert.True(HK.callToActionText.enabled);
        Play.Frames(280);
        Assert.True(HK.callToActionText.enabled);
        Play.Frames(20);
        Assert.False(HK.callToActionText.enabled);
    }

    [Fact]
    public void Pause_EscapeStopsTimeAndResumeGoesOn()
    {
        Play.Scene(3);
        Key(KeyCode.Escape, 1);
        Assert.True(PauseMenu.pauseMenu.paused);
        Assert.Equal(0, Time.timeScale);
        Assert.True(PauseMenu.pauseMenu.pausePanel.activeSelf);
        Assert.Contains("PauseSound", AkSoundEngine.posted);
        Play.Frames(30, "Horizontal", 1f);
        // The player starts at x 0. With timeScale 0, holding right for 30 frames does not move
        // it.
        Assert.Equal(0, Pos.x);
        // The item highlighted first is resume: jumping on it unpauses and sets timeScale back to
        // 1.
        Select();
        Assert.False(PauseMenu.pauseMenu.paused);
        Assert.Equal(1, Time.timeScale);
        Assert.False(PauseMenu.pauseMenu.pausePanel.activeSelf);
        Play.Frames(30, "Horizontal", 1f);
        Assert.True(Pos.x > 1);
    }

    [Fact]
    public void Pause_RestartLoadsScene1AndBackToTitleScene0()
    {
        for (int i = 0; i < 2; i++)
        {
            Play.Scene(3);
            Key(KeyCode.Escape, 1);
            Play.Frames(2);
            // One tap down picks restart, which loads scene 1. One tap up picks the title, scene
            // 0. Either way timeScale ends at 1.
            Tap("Vertical", i == 0 ? -1f : 1f);
            Select();
            Play.Frames(40);
            Assert.Equal(1 - i, UnityEngine.SceneManagement.SceneManager.loadedScene);
            Assert.Equal(1, Time.timeScale);
        }
    }

    [Fact]
    public void Camera_FollowsAtHeightAndPhotoModeZooms()
    {
        Play.Scene(3);
        Transform cam = Camera.main.transform;
        Play.Frames(40, "Horizontal", 1f, "Vertical", 1f);
        // The camera sits exactly 15 above the player, with no lag.
        Assert.Equal(new Vector3(Pos.x, 15, Pos.z), cam.position);
        Key(KeyCode.P, 1);
        Assert.Equal(0, Time.timeScale);
        Key(KeyCode.UpArrow, 1);
        // A frame passes with the key released, so the second press counts as a new one.
        Play.Frames(1);
        Key(KeyCode.UpArrow, 1);
        // Each up press narrows the field of view by 1 from 60 and each down press widens it by 1.
        // Leaving photo mode restores 60 and timeScale 1.
        Assert.Equal(58, Fov);
        Key(KeyCode.DownArrow, 1);
        Assert.Equal(59, Fov);
        Key(KeyCode.P, 1);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(60, Fov);
    }

    [Fact]
    public void Camera_LockZoneStopsVerticalFollowUntilUnlockZone()
    {
        Play.Scene(3);
        // From (-62, 40), walking left enters the lock zone. The camera then keeps z 40 while the
        // player walks up, but still tracks x.
        Put(-62, 40);
        Play.Frames(60, "Horizontal", -1f);
        Assert.True(CameraMovement.camMovement.lockVertical);
        Play.Frames(20, "Vertical", 1f);
        Assert.Equal(40, Camera.main.transform.position.z, 3);
        Assert.Equal(Pos.x, Camera.main.transform.position.x);
        Play.Frames(60, "Horizontal", -1f);
        // Walking further left reaches the unlock zone, and the camera follows z again.
        Assert.False(CameraMovement.camMovement.lockVertical);
        Assert.Equal(Pos.z, Camera.main.transform.position.z);
    }

    [Fact]
    public void RoboPants_ThirdPieceGivesThemOnce()
    {
        Play.Scene(3);
        for (int i = 1; i <= 4; i++)
        {
            Inv.AddRoboPants();
            Play.Frames(1);
            // The Robo pair appears on the third call only, and a fourth call adds no second copy.
            Assert.Equal(i < 3 ? 0 : 1, Inv.hands.Cast<Transform>().Count(t => t.name == "Pants_Robo(Clone)"));
        }
        Assert.Equal("Pants_Robo(Clone)", Inv.currentPants.name);
        Assert.Equal(new[] { Inv.currentPants }, Inv.myPants);
        Play.Frames(420);
        Assert.Equal("PANTS!", Inv.pText.text);
        // Dressing in the Robo pair stores gray as the winning colour.
        Assert.Equal(Color.gray, KeepPlayerColors.winningPantsColor);
    }

    [Fact]
    public void PlayerAnimation_WalkDressStatesSpeedAndFootstep()
    {
        Play.Scene(3);
        Animator anim = P.GetComponent<Animator>();
        System.Func<int> steps = () => AkSoundEngine.posted.Count(e => e == "Player_FootStep");
        // About two steps a second once at walking speed, none while standing or dressing.
        Play.Frames(125, "Vertical", -1f);
        Assert.True(anim.GetBool("Walking"));
        // 56.25 is 7.5², so at full walking speed the animator runs at 56.25 / 50 = 1.125.
        // Standing still puts it back to 1.
        Assert.Equal(56.25f / 50, anim.speed, 3);
        Assert.Equal(4, steps());
        Play.Frames(60);
        Assert.False(anim.GetBool("Walking"));
        Assert.Equal(1, anim.speed);
        Assert.Equal(4, steps());
        // This is two units east of Pants_Alley (x -4, z -6), so 35 frames left land on it.
        Put(0, -6);
        Play.Frames(35, "Horizontal", -1f);
        int walked = steps();
        Play.Frames(60);
        Assert.True(anim.GetBool("PuttingOnPants"));
        Assert.False(P.canRotate);
        // No footsteps are posted while dressing. Moving right ends dressing and turns rotation
        // back on.
        Assert.Equal(walked, steps());
        Play.Frames(5, "Horizontal", 1f);
        Assert.False(anim.GetBool("PuttingOnPants"));
        Assert.True(anim.GetBool("Walking"));
        Assert.True(P.canRotate);
    }
}
