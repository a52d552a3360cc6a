/*
 * Loads scene 3, the town, at the start of each test to check its stealth systems together. These
 * cover hiding in bushes, clothing racks and a cover, people walking waypoint routes, and
 * spotting, where a question mark grows and turns into an exclamation point that raises
 * M.multiplier. Also covered are a spotting car, a child whose scream re-alerts adults, radio and
 * can distractions, the embarrassment meter that fills from M.multiplier, and people whose
 * components switch off while off screen. Between checks the tests call Put and Wait from the
 * statically imported Play or step frames with Play.Frames. Some tests load scene 3 again partway
 * through to start a second case fresh.
 */
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using static Play;

public class PeopleTests
{
    static NPCSpotPlayer Eyes(string n) => F(n).GetComponent<NPCSpotPlayer>();
    static NPCMovement Route(string n) => F(n).GetComponent<NPCMovement>();
    static Vector3 At(float x, float z) => new Vector3(x, 0.5f, z);
    /// <summary>
    /// Hidden needs all three conditions at once: inBush set, a bushCount of exactly 1, and layer
    /// 17; once out, the tests expect layer 13.
    /// </summary>
    static bool Hidden => P.inBush && P.bushCount == 1 && P.gameObject.layer == 17;

    /// <summary>
    /// Moves the can to a ground point and gives it speed along z only; for example, Throw(30, 3,
    /// -3) sets it at (30, 0.5, 3) moving at 3 units a second toward negative z.
    /// </summary>
    static void Throw(float x, float z, float vz)
    {
        GameObject can = F("Can");
        can.transform.position = At(x, z);
        can.GetComponent<Rigidbody>().velocity = new Vector3(0, 0, vz);
    }

    [Fact]
    public void Hide_BushHidesAndSwellsUntilLeft()
    {
        Play.Scene(3);
        // 245 frames walking left bring the player into the bush: he is hidden, the Wwise state
        // changes, the enter sound posts, and the bush swells to 1.3 times its width.
        Play.Frames(245, "Horizontal", -1f);
        Transform bush = F("Bush").transform;
        Assert.True(Hidden);
        Assert.Equal("Hiding", AkSoundEngine.states["TotalStates"]);
        Assert.Contains("EnterBush", AkSoundEngine.posted);
        Assert.Equal(1.3, bush.localScale.x, 3);
        Play.Frames(40, "Horizontal", 1f);
        // 40 frames walking right undo all of it, with the layer going back to 13 and the bush
        // back to width 1.
        Assert.False(P.inBush);
        Assert.Equal(13, P.gameObject.layer);
        Assert.Equal("None", AkSoundEngine.states["TotalStates"]);
        Assert.Contains("ExitBush", AkSoundEngine.posted);
        Assert.Equal(1, bush.localScale.x, 3);
        // The placeholder is gone and a Bush(Clone) with growthSize 0.5 is in its place by the
        // time the scene runs.
        Assert.Null(F("FoliagePlaceholder"));
        Assert.Equal(0.5, F("Bush(Clone)").GetComponent<BushController>().growthSize.x, 3);
        // From (-36.5, 0), 12 frames walking left reach a clothing rack, which hides the player
        // like a bush and also sets inClothing.
        Put(-36.5f, 0);
        Play.Frames(12, "Horizontal", -1f);
        Assert.True(Hidden && P.inClothing);
        Assert.Contains("EnterClothing", AkSoundEngine.posted);
        // Taken out of the rack at once, while still within its range.
        Put(-38, 10);
        Play.Frames(2);
        Assert.False(P.inBush);
    }

    [Fact]
    public void Hide_DisabledRackReleasesNpcInBushStillSpotOnlyStill()
    {
        Play.Scene(3);
        // The player walks up into HangingClothes_Sold; within a second its collider is off, and
        // that alone puts him out of hiding with the exit sound.
        Put(104, 44.3f);
        Play.Frames(20, "Vertical", 1f);
        Assert.True(Hidden);
        Wait(1);
        Assert.False(F("HangingClothes_Sold").GetComponent<BoxCollider>().enabled);
        Assert.False(P.inBush);
        Assert.Equal(13, P.gameObject.layer);
        Assert.Contains("ExitClothing", AkSoundEngine.posted);

        // NPC_BushWalker's route crosses Bush_Path: 4 s later it is in that bush, which swells for
        // it as it does for the player, and a second later it has left and the bush is back to
        // width 1.
        NPCSpotPlayer walker = Eyes("NPC_BushWalker");
        Transform bush = F("Bush_Path").transform;
        Wait(4);
        Assert.True(walker.inBush);
        Assert.Equal(1.3, bush.localScale.x, 3);
        Wait(1);
        Assert.False(walker.inBush);
        Assert.Equal(1, bush.localScale.x, 3);

        // Walking up from (-42, -3) reaches a hiding spot whose Cover renderer shows while the
        // player is inside and hides again when he walks out.
        Put(-42, -3);
        Play.Frames(28, "Vertical", 1f);
        Play.Frames(20);
        Assert.True(Hidden);
        Assert.True(F("Cover").GetComponent<MeshRenderer>().enabled);
        Play.Frames(20, "Horizontal", 1f);
        Assert.False(P.inBush);
        Assert.False(F("Cover").GetComponent<MeshRenderer>().enabled);
        // Taken out of it while under its speed limit, he is out too.
        Put(-42, 0);
        Play.Frames(20);
        Assert.True(Hidden);
        // A jump of 6 units along z counts as leaving within 10 frames, ending both the hiding and
        // the Cover.
        Put(-42, 6);
        Play.Frames(10);
        Assert.False(P.inBush || F("Cover").GetComponent<MeshRenderer>().enabled);

        // A rack emptied with the player inside and restocked is back to its size once he leaves.
        Transform kept = F("HangingClothes_Kept").transform;
        // With the player inside, both the rack's collider and its BushController are switched
        // off; 1.2 s later he still counts as hidden, and walking down for 30 frames must still
        // leave the rack at width 1.
        Put(96, 34);
        Play.Frames(5);
        kept.GetComponent<BoxCollider>().enabled = kept.GetComponent<BushController>().enabled = false;
        Wait(1.2f);
        Assert.True(Hidden);
        Play.Frames(30, "Vertical", -1f);
        Assert.Equal(1, kept.localScale.x, 3);
    }

    [Fact]
    public void PeopleWalk_RoutesFromNearestPointWaitLoopOrEnd()
    {
        Play.Scene(3);
        NPCMovement w = Route("NPC_Walker"), s = Route("NPC_Stroller");
        // NPC_Walker stands at (36, 0.5, 4) for its first 1.5 s, then by 3 s walks toward waypoint
        // 1 with x between 37 and 43.
        Wait(1.5f);
        Assert.False(w.isMoving);
        Assert.Equal(At(36, 4), w.transform.position);
        Wait(1.5f);
        Assert.True(w.isMoving);
        Assert.Equal(1, w.currentWaypointNum);
        Assert.InRange(w.transform.position.x, 37, 43);
        // 14 s later it is heading for waypoint 0 again, while NPC_Stroller has stopped at
        // waypoint 2 with x between 45 and 46.
        Wait(14);
        Assert.True(w.isMoving);
        Assert.Equal(0, w.currentWaypointNum);
        Assert.InRange(w.transform.position.z, -3, 3);
        Assert.False(s.isMoving);
        Assert.Equal(2, s.currentWaypointNum);
        Assert.InRange(s.transform.position.x, 45, 46);
        // After being moved while inactive and switched on again at (44, 0.5, -4), the walker
        // targets waypoint 2, so the route picks its point when the object is switched on.
        w.gameObject.SetActive(false);
        w.transform.position = At(44, -4);
        w.gameObject.SetActive(true);
        Assert.Equal(2, w.currentWaypointNum);
    }

    [Fact]
    public void Spotting_QuestionThenAlertAlertsNearbyFramesCameraAndForgets()
    {
        Play.Scene(3);
        Wait(13);
        // After waiting 13 s, the player walks right into NPC_Watcher's view; 30 idle frames later
        // the question mark shows.
        Play.Frames(170, "Horizontal", 1f);
        Play.Frames(30);
        NPCSpotPlayer s = Eyes("NPC_Watcher");
        Assert.True(s.questionMark.enabled);
        // The punctuation grows while the question mark stands, and the multiplier stays 0 until
        // the exclamation point replaces it a second later.
        float size = s.punctuation.localScale.x;
        Wait(0.5f);
        Assert.True(s.punctuation.localScale.x > size);
        Assert.Equal(0, M.multiplier);
        Wait(1);
        Assert.True(s.exclamationPoint.enabled);
        Assert.False(s.questionMark.enabled);
        Assert.Equal(1, M.multiplier);
        Assert.Equal(2, Posts("NPC_Questioning"));
        CameraMovement cam = CameraMovement.camMovement;
        Assert.Equal(s.transform, cam.spotter);
        // The camera frames the spotter too: its x is the midpoint of the player's x and 30, for
        // example 25 for a player at x 20.
        Assert.Equal((P.transform.position.x + 30) / 2, cam.transform.position.x, 2);
        // After the player walks off, the camera drops the spotter within a second while the
        // multiplier stays 1; the multiplier only falls to 0 five seconds later.
        Play.Frames(100, "Horizontal", -1f);
        Wait(1);
        Assert.Equal(1, M.multiplier);
        Assert.Null(cam.spotter);
        Wait(5);
        Assert.Equal(0, M.multiplier);
    }

    [Fact]
    public void Spotting_LostWhenHiddenBeforeConfirmAndViewBoxShrinks()
    {
        Play.Scene(3);
        // Placed near NPC_BushWatcher, the player is questioned within 20 frames and then walks
        // into a bush; 3 s later the watcher has lost him entirely and no NPC_Alert was posted.
        Put(-27, 0);
        Play.Frames(20);
        NPCSpotPlayer s = Eyes("NPC_BushWatcher");
        Assert.True(s.questionMark.enabled);
        Play.Frames(30, "Horizontal", -1f);
        Wait(3);
        Assert.True(Hidden);
        Assert.False(s.spottedPlayer || s.questionMark.enabled || s.exclamationPoint.enabled);
        Assert.Equal(0, Posts("NPC_Alert"));

        Play.Scene(3);
        Put(20.5f, 0);
        // In a fresh scene at (20.5, 0), the watcher does not spot the player while M.multiplier
        // is forced to 1, but does within 5 frames of it going back to 0; the test name puts this
        // down to the view box shrinking.
        M.multiplier = 1;
        Wait(1);
        Assert.False(Eyes("NPC_Watcher").spottedPlayer);
        M.multiplier = 0;
        Play.Frames(5);
        Assert.True(Eyes("NPC_Watcher").spottedPlayer);
    }

    [Fact]
    public void CarSpotting_DrivesSpotsAndStopsAndBumpSpotsAtOnce()
    {
        Play.Scene(3);
        Play.Frames(200, "Vertical", -1f);
        Transform car = F("Car").transform;
        CarNPC_Spotting s = car.GetComponent<CarNPC_Spotting>();
        // The car keeps driving for 0.5 s (over 1.5 units along x), questions the player within
        // 1.5 s more and stops its NavMeshAgent, then holds still while the question turns into an
        // exclamation and the multiplier reaches 1.
        float x = car.position.x;
        Wait(0.5f);
        Assert.True(car.position.x > x + 1.5f);
        Wait(1.5f);
        Assert.True(s.questionMark.enabled);
        Assert.True(car.GetComponent<NavMeshAgent>().isStopped);
        x = car.position.x;
        Wait(1.5f);
        Assert.Equal(x, car.position.x);
        Assert.True(s.exclamationPoint.enabled);
        Assert.Equal(1, M.multiplier);
        // Lost behind it and seen again in front before forgetTime: still 1, then forgotten.
        Put(car.position.x - 5, -30);
        Wait(1);
        Assert.False(s.spottedPlayer);
        // Being seen again in front of the car resumes the spot without a second +1, and staying 4
        // s behind the car brings the multiplier to 0.
        Put(car.position.x + 4, -29);
        Wait(1.5f);
        Assert.True(s.exclamationPoint.enabled);
        Assert.Equal(1, M.multiplier);
        Put(car.position.x - 5, -30);
        Wait(4);
        Assert.Equal(0, M.multiplier);

        Play.Scene(3);
        // In a fresh scene, moving up and right into the car from (-28.5, -32.5) gives a question
        // mark within 30 frames.
        Put(-28.5f, -32.5f);
        Play.Frames(30, "Vertical", 1f, "Horizontal", 1f);
        Assert.True(F("Car").GetComponent<CarNPC_Spotting>().questionMark.enabled);
    }

    [Fact]
    public void ChildScream_PanicRouteRealertsAdultsThenReturns()
    {
        Play.Scene(3);
        // 135 frames up bring the player into the child's view; by 3.8 s the child shows an
        // exclamation point, has swapped its waypoints for the panic route starting at
        // ChildPanicRoute0, speaks, and has posted its start event.
        Play.Frames(135, "Vertical", 1f);
        NPCMovement child = Route("NPC_Child");
        Wait(3.8f);
        Assert.True(Eyes("NPC_Child").exclamationPoint.enabled);
        Assert.Equal(F("ChildPanicRoute0").transform, child.currentWaypointList[0]);
        Assert.True(child.GetComponent<NPCSpeech>().mySpeech.enabled);
        Assert.Contains("NPC_Child_Start", AkSoundEngine.posted);
        // Questioning posts are counted from here on; at least 6 more must come while the child
        // runs to within a unit of (-8, 0.5, 34) and after.
        int asked = Posts("NPC_Questioning");
        Wait(2.5f);
        Assert.True((child.transform.position - At(-8, 34)).magnitude < 1);
        Wait(2.5f);
        Assert.True(Posts("NPC_Questioning") - asked >= 6);
        Wait(1.5f);
        // After 1.5 s more the child is back on its own waypoints and silent, with the stop event
        // posted, and 5.5 s later it walks toward waypoint 1 again.
        Assert.Equal(child.myWaypoints, child.currentWaypointList);
        Assert.False(child.GetComponent<NPCSpeech>().mySpeech.enabled);
        Assert.Contains("NPC_Child_Stop", AkSoundEngine.posted);
        Wait(5.5f);
        Assert.True(child.isMoving);
        Assert.Equal(1, child.currentWaypointNum);
    }

    [Fact]
    public void Distraction_RadioAndThrownCanPullPeopleWhoStopSpottingThenResume()
    {
        Play.Scene(3);
        Put(20.5f, 0);
        // At (20.5, 0) NPC_Watcher spots the player, while NPC_Listener1, distracted, has moved
        // past x 37.
        NPCSpotPlayer l = Eyes("NPC_Listener1"), w = Eyes("NPC_Watcher");
        Wait(2);
        Assert.True(l.distracted);
        Assert.True(l.transform.position.x > 37);
        Assert.True(w.exclamationPoint.enabled);
        // The can, thrown at 3 units a second, is marked launched and is moving at over 4 units a
        // second 0.2 s later.
        Throw(30, 3, -3);
        Wait(0.2f);
        Assert.True(F("Can").GetComponent<Distraction>().launched);
        Assert.True(F("Can").GetComponent<Rigidbody>().velocity.magnitude > 4);
        // 2.8 s later the can has drawn the watcher off the player (distracted, no spot, no
        // exclamation), while the listener is no longer distracted and walks; 2.5 s after that the
        // listener is distracted again and the watcher spots again.
        Wait(2.8f);
        Assert.False(l.distracted);
        Assert.True(l.GetComponent<NPCMovement>().isMoving);
        Assert.True(w.distracted);
        Assert.False(w.spottedPlayer || w.exclamationPoint.enabled);
        Wait(2.5f);
        Assert.True(l.distracted);
        Assert.True(w.spottedPlayer);
    }

    [Fact]
    public void Distraction_KickedCanLaunchesAtThePlanterAndPullsTheListeners()
    {
        Play.Scene(3);
        // Walking up from (34, 14) kicks the can, which is launched at over 7.5 units a second
        // along z; up to 60 single frames wait for it to start cooling down, at z 35 to 36.
        Put(34, 14);
        Play.Frames(85, "Vertical", 1f);
        Distraction can = F("Can").GetComponent<Distraction>();
        Assert.True(can.launched);
        Assert.True(can.GetComponent<Rigidbody>().velocity.z > 7.5f);
        for (int i = 0; i < 60 && !can.coolingDown; i++) Play.Frames(1);
        Vector3 hit = can.transform.position;
        Assert.InRange(hit.z, 35, 36);
        Transform[] l = { F("NPC_Listener1").transform, F("NPC_Listener2").transform };
        // Each listener's distance to that point is taken first and must be over 3 units shorter 2
        // s later, with both distracted; the player was never seen, so the multiplier stays 0.
        float[] before = { (l[0].position - hit).magnitude, (l[1].position - hit).magnitude };
        Wait(2);
        for (int i = 0; i < 2; i++)
        {
            Assert.True(l[i].GetComponent<NPCSpotPlayer>().distracted);
            Assert.True((l[i].position - hit).magnitude < before[i] - 3);
        }
        Assert.Equal(0, M.multiplier);
    }

    [Fact]
    public void Distraction_SlowCanNotLaunchedAndCooldownBlocksRepeat()
    {
        Play.Scene(3);
        // A can thrown at 1.5 units a second still distracts the watcher, but it is not launched
        // and keeps exactly that speed.
        Throw(30, 2, -1.5f);
        Wait(1.2f);
        Distraction can = F("Can").GetComponent<Distraction>();
        Assert.True(Eyes("NPC_Watcher").distracted);
        Assert.False(can.launched);
        Assert.Equal(1.5, can.GetComponent<Rigidbody>().velocity.magnitude, 3);
        // Thrown near NPC_Dad 1.2 s after the first throw, the can does not distract him; thrown
        // again 3.4 s after the first throw, it does.
        Throw(5, 33, -1.5f);
        Wait(1.2f);
        Assert.False(Eyes("NPC_Dad").distracted);
        Wait(1);
        Throw(5, 33, -1.5f);
        Wait(1.2f);
        Assert.True(Eyes("NPC_Dad").distracted);
    }

    [Fact]
    public void Embarrassment_FillsWhileSeenSlowsNearMaxThenFired()
    {
        Play.Scene(3);
        Put(20.5f, 0);
        // at[v] keeps the first frame on which the meter read v; frames count from 1, so 0 means
        // the value was never reached. The loop stops at 100 or after 1499 frames.
        int[] at = new int[101];
        for (int f = 1; M.embarrassmentCurrent < 100 && f < 1500; f++)
        {
            Play.Frames(1);
            if (at[M.embarrassmentCurrent] == 0) at[M.embarrassmentCurrent] = f;
        }
        // In the middle of the meter one point takes 10 frames; near the top it slows, with over
        // 15 frames from 92 to 93 and over 30 from 97 to 98.
        Assert.Equal(10, at[60] - at[59]);
        Assert.True(at[93] - at[92] > 15);
        Assert.True(at[98] - at[97] > 30);
        // At the full meter the alert music and state are on, and the meter object shows, scaled
        // past 1.9 in y. 0.7 s later the player is fired, the Failing RTPC is 35 and a restart is
        // under way without success, and the space prompt shows 2.5 s after that.
        Assert.Contains("AlertMusic_Play", AkSoundEngine.posted);
        Assert.Equal("Alerted", AkSoundEngine.states["AlertStates"]);
        Assert.True(M.embarrassObj.activeSelf);
        Assert.True(M.myMeters.localScale.y > 1.9f);
        Wait(0.7f);
        Assert.True(M.firedText.enabled);
        Assert.Equal(35, AkSoundEngine.rtpcValues["Failing"]);
        Assert.True(HouseKeeping.houseKeeping.restarting);
        Assert.False(HouseKeeping.houseKeeping.succeeded);
        Wait(2.5f);
        Assert.True(HouseKeeping.houseKeeping.spaceText.enabled);
    }

    [Fact]
    public void Embarrassment_FillsByMultiplierDrainsUnseenAndResetsNegative()
    {
        Play.Scene(3);
        // With the multiplier forced to 2, 100 frames add 20 points, one every 5 frames; at 0 the
        // meter drains 6 points in 100 frames.
        M.multiplier = 2;
        Play.Frames(100);
        Assert.Equal(20, M.embarrassmentCurrent);
        M.multiplier = 0;
        Play.Frames(100);
        Assert.Equal(14, M.embarrassmentCurrent);
        // A negative multiplier is put back to 0 within 300 frames, the meter reaches 0 and its
        // object hides; 5.2 s later the alert state is Normal and the last event posted is
        // IntroMusic_Play.
        M.multiplier = -1;
        Play.Frames(300);
        Assert.Equal(0, M.multiplier);
        Assert.Equal(0, M.embarrassmentCurrent);
        Assert.False(M.embarrassObj.activeSelf);
        Wait(5.2f);
        Assert.Equal("Normal", AkSoundEngine.states["AlertStates"]);
        Assert.Equal("IntroMusic_Play", AkSoundEngine.posted[AkSoundEngine.posted.Count - 1]);
    }

    [Fact]
    public void OffScreen_PeopleSwitchSpottingSpeechAnimationOffAndOn()
    {
        Play.Scene(3);
        NPCComponentController c = F("NPC_Watcher").GetComponent<NPCComponentController>();
        // The 2.2 s wait after each walk comes before each check: on screen the components are
        // active, walked off all three are disabled, and back on all are enabled again and the
        // player is spotted.
        Play.Frames(140, "Horizontal", 1f);
        Wait(2.2f);
        Assert.True(c.componentsActivated);
        Play.Frames(100, "Horizontal", -1f);
        Wait(2.2f);
        Assert.False(c.mySpotPlayer.enabled || c.mySpeech.enabled || c.myAnimation.enabled);
        Play.Frames(140, "Horizontal", 1f);
        Wait(2.2f);
        Assert.True(c.mySpotPlayer.enabled && c.mySpeech.enabled && c.myAnimation.enabled);
        Assert.True(c.mySpotPlayer.spottedPlayer);
    }

    // Switched off with a forget pending, or while distracted, a person spots again once back
    // on screen and keeps its +1; unseen, the pending forget takes it off.
    [Fact]
    public void OffScreen_BackOnScreenSpotsAgainAndKeepsItsPlusOne()
    {
        foreach (bool distracted in new[] { false, true })
        {
            Play.Scene(3);
            NPCComponentController c = F("NPC_Watcher").GetComponent<NPCComponentController>();
            NPCSpotPlayer s = c.mySpotPlayer;
            // updateTime is set to 1 before the player enters the watcher's view; the loop below
            // then waits up to 120 frames for the spotting component to switch off.
            c.updateTime = 1;
            Put(20.5f, 0);
            Wait(2);
            Assert.Equal(1, M.multiplier);
            // In the second pass a slow can distracts the watcher before the player leaves.
            if (distracted)
            {
                Throw(30, 2, -1.5f);
                Wait(1.2f);
                Assert.True(s.distracted);
            }
            Put(-5, 0);
            // Steps single frames, at most 120, until the spotting component has been switched
            // off.
            for (int i = 0; i < 120 && s.enabled; i++) Play.Frames(1);
            Assert.False(s.enabled);
            // Back in its view (the can turned it to face up), closer than before: the view box has shrunk.
            Put(distracted ? 30 : 23, distracted ? 4 : 0);
            Wait(4);
            Assert.True(s.exclamationPoint.enabled);
            Assert.Equal(1, M.multiplier);
        }
        // After both passes, 8 s away from the screen take the +1 off.
        Put(-5, 0);
        Wait(8);
        Assert.Equal(0, M.multiplier);
    }
}
