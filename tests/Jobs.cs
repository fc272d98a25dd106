/*
 * Each scenario is run through Host.Main or Host.Step, and then the engine's static state is read
 * directly: objects by name, their textures and text, saved prefs, played clips and the quit flag.
 * Main resets the prefs and the scene, so one test can start several independent runs in a row,
 * while Step continues on the scene the last run left. The lookups use GameObject.Find, which
 * skips inactive objects, so a hidden window reads as not active.
 */
using Xunit;

// The engine's stand-in keeps shared static state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of shared/jobs.md, through the example's scenes and steps.
/// </summary>
public class Jobs
{
    /// <summary>
    /// Throws if the object is inactive or absent, has no GUITexture, or shows no texture.
    /// </summary>
    public static string Texture(string name)
    {
        return UnityEngine.GameObject.Find(name).GetComponent<UnityEngine.GUITexture>().texture.name;
    }

    public static bool Active(string name)
    {
        // False both for an inactive object and for one that does not exist.
        return UnityEngine.GameObject.Find(name) != null;
    }

    [Fact]
    public void MainMenuOpensWindowsAndQuits()
    {
        Host.Main(new[] { "mainmenu" });
        btns_mainmenu play = UnityEngine.GameObject.Find("play").GetComponent<btns_mainmenu>();
        // Send bypasses Press and runs no frame. Sounds were last cleared when the mainmenu step
        // began, so this test expects the click to be the only sound since the scene loaded.
        Host.Send(play, "OnMouseEnter");
        Assert.Equal("play_hover", Texture("play"));
        Assert.Equal(new[] { "click" }, UnityEngine.AudioSource.played);
        Host.Send(play, "OnMouseExit");
        Assert.Equal("play", Texture("play"));

        // Each Main call rebuilds the main menu, so each button is tried on a fresh scene.
        Host.Main(new[] { "mainmenu", "play" });
        Assert.False(Active("mainmenu_window"));
        Assert.True(Active("playmenu_window"));
        Host.Main(new[] { "mainmenu", "shop" });
        Assert.False(Active("mainmenu_window"));
        Assert.True(Active("shop_window"));
        Host.Main(new[] { "mainmenu", "quit" });
        Assert.True(UnityEngine.Application.quitAsked);
        // On the desktop, Escape in the main menu is expected to quit. The flag stays set after
        // Main returns early.
        Host.Main(new[] { "mainmenu", "escape" });
        Assert.True(UnityEngine.Application.quitAsked);
    }

    [Fact]
    public void SoundButtonsFlipTheSoundPref()
    {
        Host.Main(new[] { "mainmenu" });
        // Main cleared the prefs, so this 1 must have been written while the scene loaded.
        Assert.Equal(1, UnityEngine.PlayerPrefs.GetInt("sound"));
        Assert.Equal("sound_on", Texture("sound"));
        // Step presses the button on the scene Main left, without rebuilding it.
        Host.Step("sound");
        Assert.Equal(0, UnityEngine.PlayerPrefs.GetInt("sound"));
        Assert.Equal("sound_off", Texture("sound"));
        Host.Step("sound");
        Assert.Equal(1, UnityEngine.PlayerPrefs.GetInt("sound"));
        Assert.Equal("sound_on", Texture("sound"));

        // With this pref saved before the scene loads, the play menu's toggle is expected to start
        // off. It then flips the same sound key that the main menu's toggle uses.
        Host.Main(new[] { "is_first_time_game_star=1", "mainmenu", "play" });
        Assert.Equal("sound_off", Texture("sound1"));
        Host.Step("sound1");
        Assert.Equal(1, UnityEngine.PlayerPrefs.GetInt("sound"));
        Assert.Equal("sound_on", Texture("sound1"));
        Host.Step("sound1");
        Assert.Equal(0, UnityEngine.PlayerPrefs.GetInt("sound"));
        Assert.Equal("sound_off", Texture("sound1"));
    }

    [Fact]
    public void ShopShowsPointsAndGoesToEnvironmentOrBack()
    {
        // The points text is expected to read ": 120". Pressing football, shoes and shirt leaves
        // the shop open, while environment switches windows.
        Host.Main(new[] { "total_points=120", "mainmenu", "shop", "football", "shoes", "shirt" });
        Assert.Equal(": 120", UnityEngine.GameObject.Find("points").GetComponent<UnityEngine.GUIText>().text);
        Assert.True(Active("shop_window"));
        Host.Step("environment");
        Assert.False(Active("shop_window"));
        Assert.True(Active("environment_window"));

        // Escape in the shop is expected to go back to the main menu rather than quit, unlike
        // Escape in the main menu.
        Host.Main(new[] { "mainmenu", "shop", "escape" });
        Assert.False(Active("shop_window"));
        Assert.True(Active("mainmenu_window"));
        Assert.False(UnityEngine.Application.quitAsked);
    }

    [Fact]
    public void SettingsArrowsStepSaveAndShowTheirValue()
    {
        // Three nexts on times stop at 2, the last of its three textures, and the three backs at
        // 774 stop at 0.
        Host.Main(new[] { "settings", "times_next", "times_next", "times_next", "mode_next" });
        Assert.Equal(2, UnityEngine.PlayerPrefs.GetInt("times"));
        Assert.Equal("times_2", Texture("times"));
        Assert.Equal(1, UnityEngine.PlayerPrefs.GetInt("mode"));
        Assert.Equal("mode_1", Texture("mode"));
        Host.Step("times_back");
        Host.Step("times_back");
        Host.Step("times_back");
        Assert.Equal(0, UnityEngine.PlayerPrefs.GetInt("times"));
        Assert.Equal("times_0", Texture("times"));

        // The speaker row writes the sound key inverted: next turns sound from 1 to 0 and shows
        // speaker_off at index 1.
        Host.Main(new[] { "sound=1", "settings", "speaker_next" });
        Assert.Equal(0, UnityEngine.PlayerPrefs.GetInt("sound"));
        Assert.Equal("speaker_off", Texture("speaker"));
        Host.Step("speaker_back");
        Assert.Equal(1, UnityEngine.PlayerPrefs.GetInt("sound"));
        Assert.Equal("speaker_on", Texture("speaker"));

        // Saved values are shown when the scene starts. sound is unset and reads 0, so the speaker
        // shows off.
        Host.Main(new[] { "times=1", "mode=1", "settings" });
        Assert.Equal("times_1", Texture("times"));
        Assert.Equal("mode_1", Texture("mode"));
        Assert.Equal("speaker_off", Texture("speaker"));
    }

    [Fact]
    public void TeamPickerSwapsTheModelAfterTheWalkOut()
    {
        Host.Main(new[] { "teams" });
        UnityEngine.GameObject model = UnityEngine.GameObject.Find("model_player");
        UnityEngine.Material team = UnityEngine.GameObject.Find("ch_player").GetComponent<UnityEngine.Renderer>().material;
        arrow_football next = UnityEngine.GameObject.Find("player_next").GetComponent<arrow_football>();
        // On the desktop, Press runs no frame, so the flag and its index change at once while the
        // model waits for an Update.
        Host.Press(next.gameObject);
        Assert.Equal(1, UnityEngine.PlayerPrefs.GetInt("flag_player_no"));
        Assert.Equal("flag_1", Texture("player_flag"));
        Host.Send(next, "Update");
        Assert.Equal("team_0", team.mainTexture.name);
        Assert.True(model.GetComponent<UnityEngine.Animation>().IsPlaying("out_player"));
        // A second press during the walk-out is expected to be ignored, so the index stays at 1.
        Host.Press(next.gameObject);
        Assert.Equal(1, UnityEngine.PlayerPrefs.GetInt("flag_player_no"));

        // Each frame first ends the current clip. Here the first frame swaps the team and starts
        // the walk-in at -90 degrees, and the next one turns the model to 0 and starts reposo on
        // ch_player.
        Host.Frame();
        Assert.Equal("team_1", team.mainTexture.name);
        Assert.True(model.GetComponent<UnityEngine.Animation>().IsPlaying("in_player"));
        Assert.Equal(-90f, model.transform.rotation.eulerAngles.y);
        Host.Frame();
        Assert.Equal(0f, model.transform.rotation.eulerAngles.y);
        Assert.True(UnityEngine.GameObject.Find("ch_player").GetComponent<UnityEngine.Animation>().IsPlaying("reposo"));
    }
}
