/*
 * Plays the game end to end through host commands and checks the printed screen, the ball's
 * fields, the stored high score and Engine state. The constructor gives each test its own empty
 * PlayerPrefs file and boots the menu, so every test starts at the menu with no stored score, then
 * clicks play and runs frames to get past the countdown. The helpers read live scene state: run
 * keeps only the last screen, ball finds the active movement, and at lists the positions of scene
 * objects with a tag.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

// The engine stand-in's state is static.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>One test a job, played through the host's scenes and commands.</summary>
public class jobs
{
    static readonly string[] walls = { "topwall", "lwall", "rwall", "ground" };

    public jobs()
    {
        // GetTempFileName creates an empty file, which PlayerPrefs reads as holding no keys, so
        // HighScore falls back to its default.
        PlayerPrefs.path = Path.GetTempFileName();
        host.boot();
    }

    static string run(params string[] lines)
    {
        var screen = "";
        foreach (var line in lines)
            screen = host.run(line);
        return screen;
    }
    static movement ball => Object.FindObjectOfType<movement>();
    /// <summary>
    /// Templates are out of Engine.scene, so only spawned copies are counted.
    /// </summary>
    static Vector3[] at(string tag) => Engine.scene.Where(g => g.tag == tag).Select(g => g.transform.position).ToArray();

    [Fact]
    public void menu_shows_the_high_score_plays_and_quits()
    {
        // Stored after the constructor's boot, so boot runs again for the menu to show it.
        PlayerPrefs.SetInt("HighScore", 7);
        host.boot();
        Assert.Equal("high score 7", host.screen());
        run("click play");
        Assert.NotNull(ball);
        host.boot();
        run("escape");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void countdown_shows_4_to_1_then_G0_then_hides_and_holds_the_ball_till_G0()
    {
        // click play loads the game at the end of its frame; frames 1 is then the game's first
        // frame.
        Assert.StartsWith("4 |", run("click play", "frames 1"));
        Assert.StartsWith("3 |", run("frames 30"));
        // Three frames of tilt, jump key and touch during the countdown leave the ball still.
        Assert.Contains("velocity (0.00, 0.00, 0.00)", run("tilt 1", "space", "tap"));
        Assert.StartsWith("1 |", run("frames 120"));
        Assert.StartsWith("G0! |", run("frames 30"));
        // The tilt is still held, since run never clears acceleration, so once the countdown ends
        // the ball moves right.
        Assert.True(ball.rb.velocity.x > 0);
        Assert.StartsWith("score 0 |", run("frames 60"));
    }

    [Fact]
    public void tilt_pushes_space_and_tap_jump_a_button_tap_and_pause_do_not()
    {
        // 250 game frames is past the countdown.
        run("click play", "frames 250");
        Assert.Contains("velocity (0.60, 0.00, 0.00)", run("tilt 1", "frames 1"));
        Assert.Contains("velocity (0.60, 6.00, 0.00)", run("tilt 0", "space", "tap"));
        // While stop has paused the game, neither the click's own tap nor tilt, space or tap
        // changes velocity.
        Assert.Contains("velocity (0.60, 6.00, 0.00)", run("click stop", "tilt 1", "space", "tap"));
        Assert.Contains("velocity (0.60, 6.00, 0.00) | music on | STOP", run("tilt 0", "click stop"));
    }

    [Fact]
    public void the_lit_wall_scores_and_moves_an_unlit_wall_does_not()
    {
        run("click play", "frames 250");
        var lit = walls.ToHashSet();
        for (int i = 1; i <= 3; i++)
        {
            ball.point.Stop();
            lit.Remove(ball.placeTobeHit);
            // Hits the wall lit right now; the trailing space keeps "score 1" from matching "score
            // 10".
            Assert.Contains("score " + i + " ", run("hit " + ball.placeTobeHit));
            Assert.True(ball.point.isPlaying);
            foreach (var wall in walls)
                Assert.Equal(wall == ball.placeTobeHit ? "lit" : "plain",
                    GameObject.FindGameObjectWithTag(wall).GetComponent<Renderer>().sharedMaterial.name);
        }
        // Each hit removed the wall lit at that moment, so fewer than 3 left in the set means at
        // least two different walls were lit.
        Assert.True(lit.Count < 3);
        // Hitting a wall other than the lit one leaves the score at 3.
        Assert.Contains("score 3 ", run("hit " + walls.First(w => w != ball.placeTobeHit)));
    }

    [Fact]
    public void an_obstacle_ends_the_game_and_stores_only_a_better_score()
    {
        PlayerPrefs.SetInt("HighScore", 1);
        // 300 game frames is 5 s, the first moment obstacles exist; obstacles_come_every_5_seconds
        // finds none after 299.
        run("click play", "frames 300");
        run("hit " + ball.placeTobeHit);
        run("hit " + ball.placeTobeHit);
        Assert.Contains("music off | STOP | buttons retry restart respawn | GAME OVER", run("hit obs1"));
        Assert.Equal(0, ball.jumpSpeed + ball.moveSpeed);
        Assert.Equal(2, PlayerPrefs.GetInt("HighScore", 0));
        run("click retry", "frames 300");
        // A score of 1 doesn't beat the stored 2, so the stored score stays.
        run("hit " + ball.placeTobeHit, "hit obs2");
        Assert.Equal(2, PlayerPrefs.GetInt("HighScore", 0));
    }

    [Fact]
    public void stop_freezes_time_and_music_and_shows_an_ad_then_runs_on()
    {
        run("click play", "frames 250");
        var output = new StringWriter();
        System.Console.SetOut(output);
        Assert.Contains("music off | PLAY", run("click stop"));
        Assert.Contains("ad: interstitial", output.ToString());
        // Although 311 frames have passed since play, no obstacle appears while paused.
        var paused = run("frames 60");
        Assert.Contains("music off | PLAY", paused);
        Assert.DoesNotContain("obs1", paused);
        Assert.Contains("music on | STOP", run("click stop", "frames 60"));
        Assert.Contains("obs1", run("frames 60"));
    }

    [Fact]
    public void respawn_after_the_ad_revives_once_and_needs_a_ready_ad()
    {
        run("click play", "frames 300", "hit obs1");
        Assert.Contains("music on | STOP | buttons stop | obs1", run("click respawn"));
        Assert.Equal(3, ball.jumpSpeed);
        // A second obstacle hit brings game over without the respawn button, so the revive works
        // only once.
        Assert.Contains("buttons retry restart | GAME OVER", run("hit obs1"));
        run("click retry", "frames 300", "hit obs1");
        // With IsReady false, respawn does nothing and the game-over screen stays.
        Advertisement.isInitialized = false;
        Assert.Contains("music off | STOP | buttons retry restart respawn | GAME OVER", run("click respawn"));
    }

    [Fact]
    public void retry_plays_again_and_restart_shows_the_new_high_score()
    {
        run("click play", "frames 300");
        run("hit " + ball.placeTobeHit, "hit obs1");
        // Retry reloads the game: the countdown is back at 4 and the score at 0.
        Assert.StartsWith("4 | score 0 |", run("click retry", "frames 1"));
        run("frames 300", "hit obs1");
        // The stored best is 1 from the first game, since the second scored 0.
        Assert.Equal("high score 1", run("click restart", "frames 1"));
    }

    [Fact]
    public void obstacles_come_every_5_seconds_from_each_side_and_go_past_their_limit()
    {
        Assert.DoesNotContain("obs", run("click play", "frames 299"));
        run("frames 61");
        // One of each, about a second after spawning, at positions set by its mover.
        Assert.Equal(4.53f, at("obs1").Single().y, 3);
        Assert.Equal(-7.97f, at("obs2").Single().x, 3);
        Assert.Equal(7.21f, at("obs3").Single().x, 3);
        Assert.Equal(-0.9f, at("obs4").Single().y, 3);
        run("frames 240");
        // At 10 s a second wave has come, and only one obs2 and one obs3 remain, so the first of
        // each is gone by then.
        Assert.Equal(new[] { 2, 1, 1, 2 }, new[] { "obs1", "obs2", "obs3", "obs4" }.Select(t => at(t).Length));
    }

    [Fact]
    public void escape_in_the_game_goes_back_to_the_menu()
    {
        Assert.StartsWith("high score", run("click play", "frames 10", "escape"));
        // Leaving a stopped game for the menu and playing again still runs the countdown: 60
        // frames bring it to 3.
        run("click play", "frames 10", "click stop", "escape", "click play");
        Assert.StartsWith("3 |", run("frames 60"));
    }
}
