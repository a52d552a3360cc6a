/*
 * Runs scene 3 and checks how the world responds to the player: doors, breakable and noisy props,
 * the checkpoint, clothes racks, the NPC spawners and the gas station attendant. Tests place the
 * player with Put and then hold axes for a number of 1/60 s frames. Follow steers the player frame
 * by frame toward a point behind a moving NPC. NPCs are found by the "(Clone)" suffix of
 * instantiated copies and counted over time to see spawning and removal.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using static Play;

public class WorldTests
{
    static bool Shown(string n) { return F(n).GetComponent<MeshRenderer>().enabled; }
    static string Say(Transform t) { return t.GetComponent<NPCSpeech>().mySpeech.text; }
    static List<NPCMovement> Npcs(string n)
    {
        // Only spawned copies carry the "(Clone)" suffix, so objects placed in the scene by hand
        // are left out.
        return new List<NPCMovement>(Object.FindObjectsOfType<NPCMovement>()).FindAll(m => m.name == n + "(Clone)");
    }

    // Holds the axes toward a point `behind` units behind the target, as a player following it would.
    static void Follow(Transform a, int frames, float behind)
    {
        for (int f = 0; f < frames; f++)
        {
            // Offset from the player to a point `behind` units back along the target's facing.
            Vector3 d = a.position - a.forward * behind - P.transform.position;
            // Each axis is 0 within 0.5 units and ±1 beyond that, so the player holds still on an
            // axis once it is close enough there.
            Input.SetAxis("Horizontal", Mathf.Abs(d.x) > .5f ? System.Math.Sign(d.x) : 0);
            Input.SetAxis("Vertical", Mathf.Abs(d.z) > .5f ? System.Math.Sign(d.z) : 0);
            Engine.Frame(1f / 60);
        }
        // Frames sets both axes and then resets them to 0, so the player is left with no input
        // held.
        Play.Frames(1, "Horizontal", 0f, "Vertical", 0f);
    }

    [Fact]
    public void Doors_SlidingOpensWhenEnteredAndClosesAfterOTime()
    {
        Play.Scene(3);
        Put(-30, 26);
        // 72 frames up from z 26 pass through the door to beyond z 32. The panels are hidden and
        // their colliders off while the door is open.
        Play.Frames(72, "Vertical", 1f);
        Assert.True(P.transform.position.z > 32);
        Assert.False(Shown("LeftPanel"));
        Assert.False(F("RightPanel").GetComponent<BoxCollider>().enabled);
        Assert.Equal(1, Posts("OpenDoor_Sliding"));
        // 70 frames (about 1.2 s) after entry, the door shows again and one close sound has been
        // posted.
        Play.Frames(70);
        Assert.True(Shown("LeftPanel"));
        Assert.Equal(1, Posts("CloseDoor_Sliding"));
    }

    [Fact]
    public void Doors_HingedClosesAfterOTimeAndLockShowsMaxTimeAfterLastBump()
    {
        Play.Scene(3);
        Put(-40, 26);
        Play.Frames(72, "Vertical", 1f);
        Transform door = F("HingedDoor").transform.Find("Door");
        Assert.True(P.transform.position.z > 32);
        Assert.False(door.GetComponent<MeshRenderer>().enabled);
        Play.Frames(70);
        // The hinged door opens and closes once each, checked by counting the posts of each sound.
        Assert.True(door.GetComponent<BoxCollider>().enabled);
        Assert.Equal(new[] { 1, 1 }, new[] { Posts("OpenDoor"), Posts("CloseDoor") });

        GameObject lockUI = F("LockedDoor").GetComponent<LockedDoorController>().lockUI;
        // From z 28.6 a short push up hits the locked door, and backing away leaves the lock UI
        // showing.
        Put(-50, 28.6f);
        Play.Frames(10, "Vertical", 1f);
        Play.Frames(30, "Vertical", -1f);
        Assert.True(lockUI.activeSelf);
        Play.Frames(10);
        Play.Frames(30, "Vertical", 1f);
        // Second bump about 1 s after the first: the lock stays past 2 s from the first.
        Play.Frames(60);
        Assert.Equal(2, Posts("LockedDoor"));
        Assert.True(lockUI.activeSelf);
        Play.Frames(60);
        // A further second hides it, so the UI is timed from the last bump.
        Assert.False(lockUI.activeSelf);
    }

    /// <summary>
    /// Counts renderers by exact object name, which includes the "(Clone)" suffix for spawned
    /// pieces.
    /// </summary>
    static int Count(string n) { return new List<MeshRenderer>(Object.FindObjectsOfType<MeshRenderer>()).FindAll(t => t.name == n).Count; }

    [Fact]
    public void Fence_BreaksOnlyWhenFlamingAndDumpsterRattlesAtFullSpeed()
    {
        Play.Scene(3);
        Put(57, 0);
        // A full-speed run from x 57 without enough embarrassment leaves the fence standing.
        Play.Frames(60, "Horizontal", 1f);
        Assert.NotNull(F("Fence"));
        Put(46, 0);
        // Embarrassed enough to flame at full speed.
        EmbarrassmentMeter.pEmbarrassment.embarrassmentCurrent = 60;
        Play.Frames(90, "Horizontal", 1f);
        Assert.Null(F("Fence"));
        // Breaking the fence removes it and leaves five spawned panels.
        Assert.Equal(5, Count("FencePanel(Clone)"));
        Play.Frames(60, "Horizontal", 1f);
        // 60 more frames right reach the dumpster, where two BangMetal posts are expected.
        Assert.Equal(2, Posts("BangMetal"));
    }

    [Fact]
    public void Props_MannequinsFallColouredAndMetalBinNoiseCoolsDown()
    {
        // Set before the scene starts; the mannequin checks below expect these colours.
        KeepPlayerColors.skinColor = Color.green;
        KeepPlayerColors.hairColor = Color.blue;
        Play.Scene(3);
        Put(-30, 40);
        Play.Frames(30, "Horizontal", -1f);
        // Approaching, the mannequin is still kinematic. It only drops once the player runs into
        // it after 30 more frames.
        Assert.True(F("CaveMannequin2").GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(Color.green, F("CaveMannequin2").GetComponent<MeshRenderer>().material.color);
        Assert.Equal(Color.blue, F("CaveMannequin2").transform.Find("Hair").GetComponent<MeshRenderer>().material.color);
        Play.Frames(30, "Horizontal", -1f);
        Assert.False(F("CaveMannequin2").GetComponent<Rigidbody>().isKinematic);
        // The shirt colour varies, but it is always one of these three.
        Assert.Contains(F("HangingClothes_Rack").transform.Find("default_Shirts").GetComponent<MeshRenderer>().material.color, new[] { Color.red, Color.blue, Color.yellow });

        Put(-34, 48);
        Play.Frames(40, "Horizontal", -1f);
        // The value sent is 56.25 = 7.5², the square of full speed.
        Assert.Equal(56.25f, AkSoundEngine.rtpcValues["MetalObjectHit"]);
        Play.Frames(20, "Horizontal", 1f);
        Play.Frames(20, "Horizontal", -1f);
        // A second hit within 40 frames adds no post. After a 120-frame pause, another hit posts
        // again.
        Assert.Equal(1, Posts("MetalHit"));
        Play.Frames(120);
        Play.Frames(20, "Horizontal", 1f);
        Play.Frames(20, "Horizontal", -1f);
        Assert.Equal(2, Posts("MetalHit"));
    }

    [Fact]
    public void Checkpoint_EnteringSetsRespawnPoint()
    {
        Play.Scene(3);
        Put(-20, 40);
        Assert.Equal("StartPoint", HouseKeeping.houseKeeping.respawnPoint.name);
        Play.Frames(60, "Horizontal", -1f);
        // Walking left from (-20, 40) passes the checkpoint, which replaces the start as the
        // respawn point.
        Assert.Equal("CheckpointPoint", HouseKeeping.houseKeeping.respawnPoint.name);
    }

    [Fact]
    public void RemoveClothes_HidesSoldRackAndRestoresKeptRack()
    {
        Play.Scene(3);
        Transform sold = F("HangingClothes_Sold").transform, kept = F("HangingClothes_Kept").transform;
        RemoveClothes remover = F("ClothesRemover").GetComponent<RemoveClothes>();
        // Switched off, it checks nothing; switched on again, it does.
        Play.Frames(1);
        remover.enabled = false;
        Play.Frames(70);
        Assert.True(sold.GetComponent<BoxCollider>().enabled);
        remover.enabled = true;
        Play.Frames(70);
        // The sold rack loses its collider, its bush behaviour and its shirts.
        Assert.False(sold.GetComponent<BoxCollider>().enabled);
        Assert.False(sold.GetComponent<BushController>().enabled);
        Assert.False(sold.Find("default_Shirts").GetComponent<MeshRenderer>().enabled);
        // The kept rack emptied, as a shopper leaves it.
        kept.GetComponent<BoxCollider>().enabled = kept.GetComponent<BushController>().enabled = false;
        kept.Find("default_Trousers").GetComponent<MeshRenderer>().enabled = false;
        // Within 60 frames the kept rack gets its collider, bush behaviour and trousers back.
        Play.Frames(60);
        Assert.True(kept.GetComponent<BoxCollider>().enabled);
        Assert.True(kept.GetComponent<BushController>().enabled);
        Assert.True(kept.Find("default_Trousers").GetComponent<MeshRenderer>().enabled);
    }

    [Fact]
    public void Spawners_WalkersSpawnOffScreenNearPlayerEitherWayAndGoOffScreen()
    {
        Play.Scene(3);
        Play.Frames(300);
        // No passerby appears in the first 300 frames near the start.
        Assert.Empty(Npcs("NPC_Passerby"));
        var seen = new HashSet<NPCMovement>();
        var starts = new HashSet<float>();
        var ends = new HashSet<float>();
        // From x 87 the spawn point at x 75 is on screen: only x 125 spawns. The camera is put there too.
        Put(87, 3);
        Camera.main.transform.position = new Vector3(87, 15, 3);
        for (int i = 0; i < 4800; i++)
        {
            if (i == 1800)
            {
                // After 1800 frames (30 s), only the spawn point at x 125 has been used.
                Assert.Equal(new HashSet<float> { 125 }, starts);
                // From x 100 neither spawn point is on screen, so spawns at x 75 start to appear
                // too.
                Put(100, 3);
            }
            Play.Frames(1);
            foreach (NPCMovement m in Npcs("NPC_Passerby"))
            {
                if (seen.Add(m))
                {
                    starts.Add(m.transform.position.x);
                    // Waypoint 2 is the far end of a walk. Ends at both 75 and 125 show that
                    // walkers go both ways.
                    ends.Add(m.myWaypoints[2].position.x);
                }
            }
        }
        Assert.Equal(new HashSet<float> { 75, 125 }, starts);
        Assert.Equal(new HashSet<float> { 75, 125 }, ends);
        // Fewer are alive than were ever seen, so some have been removed after leaving.
        Assert.True(Npcs("NPC_Passerby").Count < seen.Count);
    }

    [Fact]
    public void Spawners_ShoppersTakeOneOfThreeRoutesButNotWhileSpotOnScreen()
    {
        Play.Scene(3);
        ClothingStoreNPCSpawner store = F("ClothingStoreNPCSpawner").GetComponent<ClothingStoreNPCSpawner>();
        // 5400 frames is 90 s, enough for shoppers to spread over the routes.
        Play.Frames(5400);
        var ends = new HashSet<string>();
        foreach (NPCMovement m in Npcs("NPC_Shopper"))
        {
            Transform[] r = m.myWaypoints;
            if (r[0].name != "ChangingRoute0")
            {
                // Contains compares the arrays by reference, so the route must be one of the
                // spawner's own three arrays.
                Assert.Contains(r, new[] { store.wayPoints1, store.wayPoints2, store.wayPoints3 });
                // Waypoint number 3 means the route is done. The shopper then stays within 2 units
                // of its last point.
                if (m.currentWaypointNum == 3) Assert.True((m.transform.position - r[2].position).magnitude < 2);
                ends.Add(r[2].name);
            }
        }
        Assert.Equal(3, ends.Count);
        // This puts the spawn spot on screen. Over the next 30 s the shopper count must not
        // change.
        Put(86, 46);
        int n = Npcs("NPC_Shopper").Count;
        Play.Frames(1800);
        Assert.Equal(n, Npcs("NPC_Shopper").Count);
    }

    [Fact]
    public void Spawners_LaundromatCustomerWalksTwelveStopsWithPantsAtCounter()
    {
        Play.Scene(3);
        Play.Frames(1);
        LaundromatNPC c = Assert.Single(Object.FindObjectsOfType<LaundromatNPC>());
        NPCMovement m = c.GetComponent<NPCMovement>();
        Assert.Equal(12, m.myWaypoints.Length);
        Assert.Equal("LaundromatExit", m.myWaypoints[11].name);
        // Indexes 6, 8 and 10 all return to the same counter.
        Assert.Equal(new[] { "Counters0", "Counters0", "Counters0" }, new[] { m.myWaypoints[6].name, m.myWaypoints[8].name, m.myWaypoints[10].name });
        // The loop stops once waypoint 6, the first counter, has been passed, or after 9000
        // frames.
        for (int i = 0; i < 9000 && m.currentWaypointNum < 7; i++) Play.Frames(1);
        Play.Frames(1);
        GameObject pants = c.myPants;
        Assert.Equal("FoldedPants(Clone)", pants.name);
        // One frame later the folded pants lie at a fixed spot on the counter.
        Assert.Equal(new Vector3(100, 0.5f, -38), pants.transform.position);
        for (int i = 0; i < 9000 && c != null; i++) Play.Frames(1);
        Assert.True(c == null);
        // Unity's == reports destroyed objects as null, so the customer and its pants are removed
        // together.
        Assert.True(pants == null);
    }

    [Fact]
    public void Spawners_ChangingRoomDoorShowsOnlyWithOneInside()
    {
        Play.Scene(3);
        ChangingRoomController room = F("ChangingRoom").GetComponent<ChangingRoomController>();
        Put(92, 61);
        Play.Frames(1);
        Assert.False(Shown("ChangingRoomDoor"));
        // Waits up to 3000 frames for the first shopper to enter.
        for (int i = 0; i < 3000 && room.occupantCount == 0; i++) Play.Frames(1);
        Assert.Equal(1, room.occupantCount);
        Assert.True(Shown("ChangingRoomDoor"));
        Play.Frames(75, "Vertical", -1f);
        // The player walking in makes two occupants, and the door hides. Walking out brings back
        // one occupant and the door.
        Assert.Equal(2, room.occupantCount);
        Assert.False(Shown("ChangingRoomDoor"));
        Play.Frames(75, "Vertical", 1f);
        Assert.Equal(1, room.occupantCount);
        Assert.True(Shown("ChangingRoomDoor"));
    }

    [Fact]
    public void GasAttendant_LeadsToBathroomAndItsTriggerWakesCustomer()
    {
        Play.Scene(3);
        Transform a = F("NPC_Attendant").transform;
        Assert.Null(F("NPC_GasCustomer"));
        Put(37, -26);
        // Following 3 units behind for 1200 frames (20 s) makes the gas customer appear, and the
        // bathroom door is present.
        Follow(a, 1200, 3);
        Assert.NotNull(F("NPC_GasCustomer"));
        Assert.NotNull(F("bathroomDoor"));
        Follow(a, 900, 3);
        // Another 900 frames of following remove the bathroom door, and the attendant says "Good
        // luck!".
        Assert.Null(F("bathroomDoor"));
        Assert.Equal("Good luck!", Say(a));
    }

    [Fact]
    public void GasAttendant_StopsWhenPlayerFallsBehindAndResumes()
    {
        Play.Scene(3);
        Transform a = F("NPC_Attendant").transform;
        Play.Frames(180);
        Assert.Equal("Huh?", Say(a));
        float x = a.position.x;
        Play.Frames(120);
        Assert.Equal("Hey where'd you go?", Say(a));
        // When the player is left behind, the attendant stays at the same x.
        Assert.Equal(x, a.position.x);
        Put(37, -26);
        Follow(a, 450, 3);
        Assert.Equal("Follow me!", Say(a));
        Assert.True(a.position.x > 48);
        // Following again makes it move on past x 48, with spottedPlayer set.
        Assert.True(a.GetComponent<GasStationAttendant>().spottedPlayer);
        Play.Frames(300, "Vertical", 1f);
        // Walking up for 300 frames gives the attendant's line about the missing pants.
        Assert.Equal("WHOA WHERE'S YOUR PANTS", Say(a));
    }
}
