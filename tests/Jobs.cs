using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine stand-in is static state.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of the game, run through the scenes example/ builds and the commands it takes,
/// then the rules those jobs rest on.
/// </summary>
public class Jobs
{
    public Jobs()
    {
        Scenes.Register();
        Progress.Reset();
    }

    static void Run(params string[] lines)
    {
        foreach(string line in lines)
            Host.Command(line);
    }

    /// <summary>
    /// Loads the scene and runs the frame that starts it.
    /// </summary>
    static void Load(int scene)
    {
        SceneManager.LoadScene(scene);
        // One 0.04 s wait lets the loaded scene run its first frame. Tests that switch scenes with
        // a send add the same wait before checking.
        Run("wait 0.04");
    }

    static GameObject Find(string name) => Host.Find(name);
    static T Get<T>(string name) => Find(name).GetComponent<T>();
    static string Text(string name) => Get<TMP_Text>(name).text;
    /// <summary>
    /// Reads the counter on Robot1, so tallies are room 1's. It can't be read once Robot1 has left
    /// through its exit.
    /// </summary>
    static RoomsScoreCounter Tally => Get<RoomsScoreCounter>("Robot1");
    /// <summary>
    /// Takes the last match in Engine.Objects, which these tests treat as the newest point
    /// particle.
    /// </summary>
    static TMP_Text Particle => Engine.Objects.Last(g => g.name == "PointParticle(Clone)").GetComponentInChildren<TMP_Text>();

    /// <summary>
    /// Runs the example as its own program, in this working folder, on the given input.
    /// </summary>
    static string Example(string input)
    {
        // Starts the example from the test output folder with both standard streams redirected, so
        // the commands go in and the printed state comes back as text.
        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Example.dll")) { RedirectStandardInput = true, RedirectStandardOutput = true };
        using Process example = Process.Start(start);
        example.StandardInput.Write(input);
        // Closing input marks the end of the commands, so the example can finish reading and exit.
        example.StandardInput.Close();
        // All output is read before WaitForExit, so a full output pipe can't stall the child while
        // this side waits.
        string output = example.StandardOutput.ReadToEnd();
        example.WaitForExit();
        return output;
    }

    [Fact]
    public void Menu_loads_the_saved_level_resets_the_save_and_quits()
    {
        Progress.SetLevel(4);
        Load(0);
        Run("send Menu LoadScene", "wait 0.04");
        // The saved level 4 reaches the menu's LoadScene, and the level text shows it.
        Assert.Equal("LVL 4/10", Text("LevelText"));
        Load(0);
        Run("send Menu Reset", "send Menu LoadScene", "wait 0.04");
        Assert.Equal(1, Scenes.Current);
        // Once QuitGame runs, the separate program's show output contains no scene at all.
        Assert.DoesNotContain("scene", Example("send Menu QuitGame\nshow\n"));
    }

    [Fact]
    public void A_level_starts_with_its_number_the_timer_and_its_charge()
    {
        Progress.AddScore(10);
        Load(3);
        Assert.Equal("LVL 3/10", Text("LevelText"));
        // The timer text is wrapped in a monospace tag, which is why other tests use Contains for
        // it.
        Assert.Equal("<mspace=0.75em>01:29</mspace>", Text("Timer"));
        // The starting score in these tests fits saved score minus twice the level. Here that is
        // 10 − 2·3 = 4. A fresh level 1 gives 0 − 2·1 = −2, level 2 gives −4, and saved 7 at level
        // 4 gives −1.
        Assert.Equal("4", Text("TotalScore"));
        Assert.Equal(4, UiManager.instance.startScore);
        Assert.Equal(8, UiManager.instance.scoreToNextLvl);
    }

    [Fact]
    public void The_timer_counts_down_and_shows_the_end_at_zero()
    {
        Load(1);
        Run("wait 1.5");
        // The times fit a 90-second round shown in whole seconds rounded down. After 0.04 s, 89.96
        // left shows 01:29. After 1.54 s, 88.46 left shows 01:28.
        Assert.Contains("01:28", Text("Timer"));
        Assert.False(Find("End").activeSelf);
        Run("wait 89");
        // At zero the text is exactly "00:00", without the monospace wrapper.
        Assert.Equal("00:00", Text("Timer"));
        Assert.True(Find("End").activeSelf);
    }

    [Fact]
    public void A_robot_accelerates_to_its_top_speed_slows_to_a_stop_and_turns()
    {
        Load(1);
        Transform robot = Find("Robot1").transform;
        Run("hold w", "wait 2");
        float z = robot.position.z;
        Run("wait 1");
        // Precision 1 compares after rounding to one decimal. A full second at top speed covers
        // about 2 units.
        Assert.Equal(2, robot.position.z - z, 1);
        // Engine pitch tracks speed: about 2 at top speed, back to exactly 1 when stopped.
        Assert.Equal(2, Get<AudioSource>("Robot1").pitch, 1);
        Run("release w", "wait 2.5");
        z = robot.position.z;
        Run("wait 1");
        Assert.Equal(z, robot.position.z);
        Assert.Equal(1, Get<AudioSource>("Robot1").pitch);

        Run("hold d", "wait 1", "release d", "hold e", "wait 0.5", "release e");
        // Precision 0 rounds to whole degrees. One second of d turns the body to yaw 90.
        Assert.Equal(90, robot.eulerAngles.y, 0);
        Transform aim = Find("Aim1").transform;
        Assert.Equal(225, aim.localEulerAngles.y, 0);
        Run("tap r", "wait 1");
        // After r, the turret's local yaw goes from 225 to within a degree of 180.
        Assert.InRange(aim.localEulerAngles.y, 179, 181);
    }

    [Fact]
    public void A_bump_into_a_wall_stops_the_robot_and_crashes_only_above_a_quarter_of_top_speed()
    {
        Load(1);
        // At 0.7 s with no input, the robot is slow, so the bump plays no crash sound.
        Run("wait 0.7", "bump Robot1 Wall1");
        Assert.False(Get<RobotController>("Robot1").crashSource.isPlaying);

        // One second of w is fast enough to crash. By the test's name the line is a quarter of top
        // speed, 0.5 units per second given the 2 measured above.
        Run("hold w", "wait 1", "release w", "bump Robot1 Wall1");
        Assert.True(Get<RobotController>("Robot1").crashSource.isPlaying);
        Assert.True(Get<RobotController>("Robot1").thumpSource.isPlaying);
        float z = Find("Robot1").transform.position.z;
        Run("wait 0.5");
        // The bump also stops the robot, so its z holds over the next half second.
        Assert.Equal(z, Find("Robot1").transform.position.z);
    }

    [Fact]
    public void A_robot_switched_off_ignores_driving_turret_and_use_and_hides_its_lights()
    {
        Load(1);
        Run("wait 1", "tap 1");
        Vector3 position = Find("Robot1").transform.position, aim = Find("Aim1").transform.eulerAngles, other = Find("Robot2").transform.position;
        // The same keys reach Robot2. Its changed position proves the input arrived while Robot1,
        // switched off, ignored it.
        Run("hold w", "hold e", "wait 1", "release w", "release e", "tap space");
        Assert.Equal(position, Find("Robot1").transform.position);
        Assert.Equal(aim, Find("Aim1").transform.eulerAngles);
        Assert.DoesNotContain("shoot", Get<Animator>("Robot1").triggers);
        Assert.NotEqual(other, Find("Robot2").transform.position);
        Assert.False(Find("Search1").activeSelf);
        Assert.False(Get<ParticleSystem>("Smoke1").isPlaying);
        Assert.False(Get<Light>("Light1").enabled);

        // Pressing 1 again turns the search light, smoke and light back on.
        Run("tap 1");
        Assert.True(Find("Search1").activeSelf);
        Assert.True(Get<ParticleSystem>("Smoke1").isPlaying);
        Assert.True(Get<Light>("Light1").enabled);
    }

    [Fact]
    public void Arms_make_a_bed_once_and_score_it()
    {
        Load(1);
        Animator animator = Get<Animator>("Robot1");
        Run("tap space");
        Assert.Contains("shoot", animator.triggers);
        // Toggle 1 is sent to switch the arms on before the touch. Touching the bed sets the
        // animator's hit flag.
        Run("send Robot1 Toggle 1", "touch Arm1 Bed1");
        Assert.True(animator.bools["hit"]);
        // Holding the bed, the arm passes the drawer: one target at a time.
        Run("touch Arm1 Drawer1", "wait 3");
        Assert.Contains("stop", animator.triggers);
        Assert.False(Tally.plusPoints.ContainsKey(plusPointType.drawer));
        // The tally pair is (times done, points): one bed made for 5. The score goes from the
        // level's −2 to 3.
        Assert.Equal((1, 5), Tally.plusPoints[plusPointType.bed]);
        Assert.Equal(3, DungeonMaster.instance.score);
        Assert.Equal("+5", Particle.text);

        // A second touch of the same bed, even after a fresh shot, neither sets hit nor scores
        // again.
        Run("tap space", "leave Arm1 Bed1", "touch Arm1 Bed1", "wait 3");
        Assert.False(animator.bools["hit"]);
        Assert.Equal(3, DungeonMaster.instance.score);
    }

    [Fact]
    public void Driving_off_breaks_the_hold_without_points()
    {
        Load(1);
        Run("send Robot1 Toggle 1", "touch Arm1 Bed1", "hold s", "wait 1", "release s");
        // Backing away triggers stop, and no bed entry is tallied.
        Assert.Contains("stop", Get<Animator>("Robot1").triggers);
        Run("wait 3");
        Assert.False(Tally.plusPoints.ContainsKey(plusPointType.bed));
        // With nothing earned, the score stays at level 1's start, −2.
        Assert.Equal(-2, DungeonMaster.instance.score);
    }

    [Fact]
    public void A_drawer_scores_when_closed_takes_it_back_when_reopened_and_switches_its_colliders()
    {
        Load(1);
        Chest drawer = Get<Chest>("Drawer1");
        Run("send Robot1 Toggle 1", "touch Arm1 Drawer1", "wait 3");
        Assert.Equal((1, 3), Tally.plusPoints[plusPointType.drawer]);
        // A closed drawer brings −2 + 3 = 1. Both of its colliders are switched off.
        Assert.Equal(1, DungeonMaster.instance.score);
        Assert.False(drawer.triggerCollider.enabled || drawer.otherCollider.enabled);

        Run("leave Arm1 Drawer1", "touch Arm1 Drawer1", "wait 3");
        Assert.False(Tally.plusPoints.ContainsKey(plusPointType.drawer));
        // Reopening removes the drawer entry and takes the 3 back to −2. The particle shows −3,
        // and both colliders come back on.
        Assert.Equal(-2, DungeonMaster.instance.score);
        Assert.Equal("-3", Particle.text);
        Assert.True(drawer.triggerCollider.enabled && drawer.otherCollider.enabled);
    }

    [Fact]
    public void The_grab_collider_picks_up_one_item_at_a_time()
    {
        Load(1);
        Run("touch Grab1 Sock1");
        Assert.True(Find("InvSock1").activeSelf);
        // The first item goes into the hand and shows its inventory icon. The inventory text stays
        // hidden.
        Assert.False(Find("InvText1").activeSelf);
        Assert.Same(Find("Hand1").transform, Find("Sock1").transform.parent);

        Run("touch Grab1 Can1");
        // A second grab while holding is ignored: the can stays where it was and its icon stays
        // hidden.
        Assert.NotSame(Find("Hand1").transform, Find("Can1").transform.parent);
        Assert.False(Find("InvCan1").activeSelf);
    }

    [Fact]
    public void A_right_drop_scores_its_value_and_a_wrong_one_costs_twice_in_score_tally_and_particle()
    {
        Load(1);
        Run("touch Robot1 Laundry1", "leave Robot1 Laundry1");
        // Touching the laundry with empty hands changes nothing from the −2 start.
        Assert.Equal(-2, DungeonMaster.instance.score);

        Run("touch Grab1 Sock1", "touch Robot1 Laundry1", "leave Robot1 Laundry1");
        Assert.Null(Find("Sock1"));
        Assert.True(Find("InvText1").activeSelf);
        // The sock is used up. −2 + 2 = 0, tallied as clothes (1, 2), with a green particle.
        Assert.Equal(0, DungeonMaster.instance.score);
        Assert.Equal((1, 2), Tally.plusPoints[plusPointType.clothes]);
        Assert.Equal(Color.green, Particle.color);

        Run("touch Grab1 Can1", "touch Robot1 Laundry1");
        Assert.Null(Find("Can1"));
        Assert.Equal(-2, DungeonMaster.instance.score);
        // Trash in the laundry costs 2: the score goes from 0 to −2, logged as one trashInDrawers
        // at −2, with a red "-2" particle.
        Assert.Equal((1, -2), Tally.minusPoints[minusPointType.trashInDrawers]);
        Assert.Equal("-2", Particle.text);
        Assert.Equal(Color.red, Particle.color);
    }

    [Fact]
    public void A_puddle_shrinks_while_mopped_then_scores_and_goes()
    {
        Load(1);
        Puddle puddle = Get<Puddle>("Puddle1");
        Run("touch Grab1 Puddle1");
        // The grab collider on the puddle only plays the slurp sound while touching. Mopping is
        // done by the robot's own touch below.
        Assert.True(puddle.slurpSource.isPlaying);
        Run("leave Grab1 Puddle1");
        Assert.False(puddle.slurpSource.isPlaying);

        Run("touch Robot1 Puddle1", "wait 1");
        // Half mopped after 1 s, so about 2 s clears it. The model shrinks meanwhile.
        Assert.Equal(0.5f, puddle.status, 1);
        Assert.True(puddle.puddleModel.transform.localScale.x < 1);
        Run("wait 1.5");
        Assert.Null(Find("Puddle1"));
        Assert.Equal((1, 4), Tally.plusPoints[plusPointType.pod]);
        // After 2.5 s the puddle is gone and scores pod (1, 4): −2 + 4 = 2.
        Assert.Equal(2, DungeonMaster.instance.score);
    }

    [Fact]
    public void A_statue_breaks_once_and_charges_the_robots_room()
    {
        Load(1);
        Run("touch Robot1 Statue1");
        Assert.True(Get<AudioSource>("Statue1").isPlaying);
        Assert.False(Find("StatueModel1").activeSelf);
        Assert.True(Find("Gibs1").activeSelf);
        Run("leave Robot1 Statue1", "touch Robot1 Statue1");
        // The second touch adds nothing: −2 − 5 = −7 counts one break.
        Assert.Equal(-7, DungeonMaster.instance.score);
        Assert.Equal((1, -5), Tally.minusPoints[minusPointType.statue]);
    }

    [Fact]
    public void Robots_leave_through_their_exits_and_the_last_one_ends_the_level()
    {
        Load(1);
        Run("touch Robot1 Statue1", "touch Robot1 Exit1");
        Assert.Null(Find("Robot1"));
        Assert.False(Find("Inventory1").activeSelf);
        Assert.True(Find("Door1").activeSelf);
        // When the robot leaves, its inventory hides, its door shows and its room's tally is
        // written out. The level carries on while Robot2 remains.
        Assert.Equal("\nstatue: done 1X, points -5 \n", Text("Tally1"));
        Assert.Contains("00:19", Text("Timer"));
        Assert.False(Find("End").activeSelf);

        Run("touch Robot2 Exit2");
        Assert.True(Find("End").activeSelf);
        Assert.False(LevelManager.instance.GameRunning);
        // The summary lists the start (−2), the room's points (−5), a rule line and the total
        // (−7).
        Assert.Equal("-2 \n -5 \n----\n-7 ", Text("ScoreInfo"));
        Assert.Equal("-4 to continue", Text("ToNextLvl"));
    }

    [Fact]
    public void After_a_level_the_next_one_loads_and_progress_is_saved_or_it_can_be_replayed_or_left()
    {
        Progress.AddScore(10);
        Load(1);
        Run("send UI NextLvl");
        Assert.False(Find("EndMenu").activeSelf);
        Assert.True(Find("LoadScreen").activeSelf);
        // Between 1.9 s and 2.1 s after NextLvl, scene 2 replaces scene 1 behind the load screen.
        Run("wait 1.9");
        Assert.Equal(1, Scenes.Current);
        Run("wait 0.2");
        Assert.Equal(2, Scenes.Current);
        Assert.Equal(2, Progress.GetLevel());
        // The saved score becomes the level's score: 10 − 2 = 8. The level becomes 2, and the win
        // flag is set.
        Assert.Equal(8, Progress.GetScore());
        Assert.Equal(1, PlayerPrefs.GetInt("win"));

        Run("wait 1", "send UI Replay", "wait 0.04");
        Assert.Equal(2, Scenes.Current);
        // Replay reloads the same scene with a fresh timer.
        Assert.Contains("01:29", Text("Timer"));
        Run("send UI ReturnToMain", "wait 0.04");
        Assert.Equal(0, Scenes.Current);
    }

    [Fact]
    public void A_level_below_zero_fails_to_the_end_scene_without_saving()
    {
        Load(1);
        Run("send UI NextLvl", "wait 2.1");
        // With a fresh save, level 1 ends at −2. NextLvl then goes to scene 11, leaving level 1
        // and score 0 unchanged.
        Assert.Equal(11, Scenes.Current);
        Assert.Equal(0, PlayerPrefs.GetInt("win"));
        Assert.Equal(1, Progress.GetLevel());
        Assert.Equal(0, Progress.GetScore());
    }

    [Fact]
    public void The_end_scene_shows_win_or_lose_and_returns_to_the_menu()
    {
        PlayerPrefs.SetInt("win", 1);
        Load(11);
        // The end scene picks its Win or Lose panel from the win flag when it loads.
        Assert.True(Find("Win").activeSelf);
        Assert.False(Find("Lose").activeSelf);
        PlayerPrefs.SetInt("win", 0);
        Load(11);
        Assert.False(Find("Win").activeSelf);
        Assert.True(Find("Lose").activeSelf);
        Run("send EndScreen LoadMenu", "wait 0.04");
        Assert.Equal(0, Scenes.Current);
    }

    [Fact]
    public void Escape_pauses_and_resumes_and_the_clock_only_pauses_a_running_round()
    {
        Load(1);
        Run("tap escape");
        Assert.Equal(0, Time.timeScale);
        Assert.True(Find("Pause").activeSelf);
        string timer = Text("Timer");
        Run("wait 2");
        // The timer holds over the 2 s wait while the time scale is 0.
        Assert.Equal(timer, Text("Timer"));
        Run("tap escape");
        Assert.Equal(1, Time.timeScale);
        Assert.False(Find("Pause").activeSelf);

        // Two clicks on the clock both leave the game paused. The clock can pause but not resume.
        Run("send Clock OnMouseDown", "send Clock OnMouseDown");
        Assert.True(Find("Pause").activeSelf);
        Assert.Equal(0, Time.timeScale);
    }

    [Fact]
    public void Cameras_switch_views_and_zoom_to_a_room_until_the_level_ends()
    {
        Load(1);
        Run("tap c");
        Assert.Equal("CAM2", Text("CamLabel1"));
        // Each c press moves the room's camera to the next mount and plays the rig sound. Two
        // presses return to CAM1 at Top1.
        Assert.Equal(Find("Cctv2").transform.position, Find("Cam2").transform.position);
        Assert.True(Get<AudioSource>("Rig1").isPlaying);
        Run("tap c");
        Assert.Equal("CAM1", Text("CamLabel1"));
        Assert.Equal(Find("Top1").transform.position, Find("Cam1").transform.position);

        Transform camera = Find("MainCamera").transform;
        Run("send Room2 OnMouseDown");
        Assert.Equal(Find("View2").transform.position, camera.position);
        // A second click on the same room goes back to the overview at (0, 20, 0).
        Run("send Room2 OnMouseDown");
        Assert.Equal(new Vector3(0, 20, 0), camera.position);
        // With the level over, a room click no longer zooms.
        Run("touch Robot1 Exit1", "touch Robot2 Exit2", "send Room1 OnMouseDown");
        Assert.Equal(new Vector3(0, 20, 0), camera.position);
    }

    [Fact]
    public void Point_particles_show_their_sign_face_up_drift_fade_and_go()
    {
        Load(1);
        UiManager.instance.SpawnPointParticle(0, Vector3.zero);
        // A zero value leaves the text empty, and a negative one is red.
        Assert.Equal("", Particle.text);
        UiManager.instance.SpawnPointParticle(-4, Vector3.zero);
        Assert.Equal(Color.red, Particle.color);
        UiManager.instance.SpawnPointParticle(3, new Vector3(1, 0, 2));
        TMP_Text text = Particle;
        Assert.Equal("+3", text.text);
        Assert.Equal(Color.green, text.color);
        Transform particle = text.transform.parent;
        // The particle spawns 1.5 above the given point.
        Assert.Equal(new Vector3(1, 1.5f, 2), particle.position);
        // Compared as F2 text rather than as floats. An x of 270 faces the text up.
        Assert.Equal("(270.00, 0.00, 0.00)", particle.eulerAngles.ToString());

        Run("wait 1");
        // It drifts about 1 unit along z in the first second, at full alpha.
        Assert.Equal(3, particle.position.z, 1);
        Assert.Equal(1, text.color.a);
        Run("wait 0.7");
        Assert.True(text.color.a < 1);
        // It fades after 1.7 s and is gone by 2.1 s.
        Run("wait 0.4");
        Assert.Null(Find("PointParticle(Clone)"));
    }

    [Fact]
    public void Props_move_and_the_music_survives_scene_loads_once()
    {
        Load(0);
        Vector3 logo = Find("Logo").transform.eulerAngles, camera = Find("MenuCamera").transform.eulerAngles;
        GameObject music = Find("Music");
        Run("wait 0.5");
        Assert.NotEqual(logo, Find("Logo").transform.eulerAngles);
        Assert.NotEqual(camera, Find("MenuCamera").transform.eulerAngles);

        Load(1);
        Assert.Same(music, Find("Music"));
        // The rug's material comes from the randomizer's own list.
        Assert.Contains(Get<MeshRenderer>("Rug1").material, Get<MaterialRandomizer>("Rug1").materials);
        Run("touch Grab1 Sock1");
        Vector3 spin = Find("InvSock1").transform.eulerAngles;
        var offsets = new HashSet<float>();
        float belt = Get<MeshRenderer>("Belt1").material.mainTextureOffset.y;
        for(int i = 0; i < 25; i++)
        {
            Run("wait 0.5");
            offsets.Add(Get<MeshRenderer>("TV1").material.mainTextureOffset.y);
        }
        Assert.NotEqual(spin, Find("InvSock1").transform.eulerAngles);
        Assert.NotEqual(belt, Get<MeshRenderer>("Belt1").material.mainTextureOffset.y);
        // Over 25 half-second samples the TV offset takes more than two values. The belt offset
        // and the spinning inventory sock change too.
        Assert.True(offsets.Count > 2);

        Load(0);
        // Back in the menu there is still just the first Music object, with no copy from the
        // second load.
        Assert.Single(Engine.Objects, g => g.name == "Music");
        Assert.Same(music, Find("Music"));
    }

    [Fact]
    public void Saved_progress_outlives_the_program_and_ignores_levels_out_of_range()
    {
        Progress.SetLevel(4);
        Progress.SetLevel(0);
        // Levels 0 and 14 are ignored, so the saved level stays 4.
        Progress.SetLevel(14);
        Progress.AddScore(7);
        string shown = Example("send Menu LoadScene\nwait 0.1\nshow\n");
        Assert.Contains("scene 4", shown);
        // The separate program reads the same save: level 4, and 7 − 2·4 = −1.
        Assert.Contains("TotalScore: -1", shown);
        Progress.Reset();
        Assert.Equal(0, Progress.GetScore());
        Assert.Equal(1, Progress.GetLevel());
    }

    [Fact]
    public void Singletons_left_from_a_scene_are_replaced_by_the_next_ones()
    {
        Load(1);
        LevelManager first = LevelManager.instance;
        Load(2);
        // Uses == rather than Assert.Null, the comparison Unity uses to treat a destroyed object
        // as null.
        Assert.True(first == null);
        Assert.Equal(3, LevelManager.instance.nextSceneIndex);
        Assert.Equal("LVL 2/10", UiManager.instance.lvlText.text);
        // The new scene's singletons hold level 2's values: next scene 3, its level text and the
        // start score −4.
        Assert.Equal(-4, DungeonMaster.instance.score);
        Assert.False(AudioManager.instance == null || MainCameraController.instance == null);
    }
}
