/*
 * Drives the menu scene Demo02 and the game's end flow by clicking named buttons. It covers
 * starting the game, the help and leaderboard panels, the sound switch, closing, resetting, and
 * how finished games update the three best scores kept under the PlayerPrefs keys "one", "two" and
 * "three". Play.Start deletes the tests' prefs file, so any key a test does not set reads as 0.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
    [Fact]
    public void StartGame_loads_the_game_with_its_board()
    {
        Play.Start("Demo02");
        Play.Click("StartGame");
        Assert.Equal("Demo01", Engine.sceneName);
        // A coloured stone at row 9, column 4 shows that the board was built when the scene
        // loaded.
        Assert.NotEqual(CreatStone.COLORTYPE.transparent, Play.ColorAt(9, 4));
    }

    [Fact]
    public void HowToPlay_shows_its_panel_and_Return_brings_the_menu_back()
    {
        Play.Start("Demo02");
        Play.Click("HowToPlay");
        // Shown uses GameObject.Find, so a hidden panel counts as not found.
        Assert.True(Play.Shown("HowToPlayUI"));
        Assert.False(Play.Shown("MainUI"));
        Play.Click("Return");
        Assert.True(Play.Shown("MainUI"));
        Assert.False(Play.Shown("HowToPlayUI"));
    }

    [Fact]
    public void Leaderboard_shows_the_saved_top_three_and_OK_brings_the_menu_back()
    {
        Play.Start("Demo02");
        PlayerPrefs.SetInt("one", 30);
        PlayerPrefs.SetInt("two", 20);
        Play.Click("ScouseButton");
        // "three" was never set, so it reads 0.
        Assert.Equal(new[] { "30", "20", "0" }, new[] { Play.Text("one"), Play.Text("two"), Play.Text("three") });
        Assert.False(Play.Shown("MainUI"));
        Play.Click("OK");
        Assert.True(Play.Shown("MainUI"));
        Assert.False(Play.Shown("ScouseUI"));
    }

    [Fact]
    public void Sound_switch_turns_sound_off_and_on_and_holds_in_the_game()
    {
        Play.Start("Demo02");
        var button = GameObject.Find("SoundC&K");
        Play.Click("SoundC&K");
        // The button's tag and sprite hold the switch state. The first click gives Off and the
        // "mute_on" sprite, and the second click restores ON and full volume.
        Assert.Equal("Off", button.tag);
        Assert.Equal("btn_mute_on", button.GetComponent<UISprite>().spriteName);
        Play.Click("SoundC&K");
        Assert.Equal("ON", button.tag);
        Assert.Equal("btn_mute_off", button.GetComponent<UISprite>().spriteName);
        Assert.Equal(1, AudioListener.volume);

        // A third click turns sound off again before the game starts. Clearing a group in Demo01
        // then plays nothing, so the setting carries across the scene change.
        Play.Click("SoundC&K");
        Play.Click("StartGame");
        Play.SetBoard((5, 0), (6, 0), (7, 0), (8, 0));
        Play.Key(KeyCode.Space);
        Assert.Equal("4", Play.Text("FenShu"));
        Assert.Equal(0, GameObject.Find("AudioManager").GetComponent<AudioSource>().timesHeard);
    }

    [Fact]
    public void Close_ends_the_game_saves_the_score_and_stops_the_robot()
    {
        Play.Start("Demo01");
        PlayerPrefs.SetInt("one", 10);
        GameUI._instance.setScores(12);
        Play.Click("Close");
        Assert.True(Play.Shown("EndUI"));
        // The first Close opens EndUI and the second saves the score. The 12 takes first place,
        // the old 10 moves down to second, and third stays 0.
        Play.Click("Close");
        Assert.Equal(12, PlayerPrefs.GetInt("one"));
        Assert.Equal(10, PlayerPrefs.GetInt("two"));
        Assert.Equal(0, PlayerPrefs.GetInt("three"));
        // After the game has ended, pressing RightArrow must leave the robot's place at 1.
        Play.Key(KeyCode.RightArrow);
        Assert.Equal(1, Play.Robot.nowMovePos);
    }

    [Fact]
    public void A_put_made_with_no_energy_left_ends_the_game()
    {
        Play.Start("Demo01");
        Play.SetBoard();
        GameObject.Find("HealthSlider").GetComponent<UISlider>().value = 0;
        // The first Catch takes a stone even with no energy, and Run(1) lets it finish. The
        // following put is what ends the game.
        Play.Click("Catch");
        Scenes.Run(1);
        Assert.False(Play.Shown("EndUI"));
        Play.Click("Catch");
        Assert.True(Play.Shown("EndUI"));
        Assert.Equal(Player.GameTime.gameOver, Play.Robot.gameTime);
    }

    [Fact]
    public void Reset_goes_back_to_the_menu_whose_leaderboard_keeps_the_score()
    {
        Play.Start("Demo01");
        GameUI._instance.setScores(9);
        Play.Click("Close");
        Play.Click("ResetBTN");
        Assert.Equal("Demo02", Engine.sceneName);
        Play.Click("ScouseButton");
        Assert.Equal("9", Play.Text("one"));

        // Loading Demo02 again with Engine.Load does not delete the prefs file. The 9 still
        // showing proves the score was written to storage and not only held in memory.
        Engine.Load("Demo02");
        Scenes.Step();
        Play.Click("ScouseButton");
        Assert.Equal("9", Play.Text("one"));
    }

    [Fact]
    public void Game_over_keeps_the_top_three_by_its_rule()
    {
        Play.Start("Demo01");
        PlayerPrefs.SetInt("one", 10);
        PlayerPrefs.SetInt("two", 5);
        PlayerPrefs.SetInt("three", 3);
        var score = GameObject.Find("FenShu").GetComponent<UILabel>();
        int[] Top() { return new[] { PlayerPrefs.GetInt("one"), PlayerPrefs.GetInt("two"), PlayerPrefs.GetInt("three") }; }
        // End writes the score label directly and sets gameTime to go, so that gameOver handles a
        // running game. It then returns the saved top three.
        int[] End(string text) { score.text = text; Play.Robot.gameTime = Player.GameTime.go; GameUI._instance.gameOver(); return Top(); }

        Assert.Equal(new[] { 20, 10, 5 }, End("20"));
        // Starting from 20, 10, 5: the 15 falls between 20 and 10, so it enters second and pushes
        // 10 down to third.
        Assert.Equal(new[] { 20, 15, 10 }, End("15"));
        // A 10 that only equals the third score, and a 6 below it, leave the list unchanged.
        Assert.Equal(new[] { 20, 15, 10 }, End("10"));
        Assert.Equal(new[] { 20, 15, 10 }, End("6"));
    }
}
