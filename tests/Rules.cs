/*
 * Checks the edge rules through the same Host entry points: how the team arrows skip over the
 * other side's index, the switch that turns off the walk-out, the tournament's fixed opponent,
 * music depending on the sound pref, the touch path on Android, and how Escape differs by
 * platform. Pref values are passed as KEY=N steps before the scene, so the scripts can read them
 * on their first frame.
 */
using Xunit;

/// <summary>
/// The rules the jobs rest on: the team picker's skip rules and modes, and the Android path.
/// </summary>
public class Rules
{
    /// <summary>
    /// Reading the rows: next from 2 with the opponent on 3 lands on 4, and next from 19 with the
    /// opponent on 20 stays on 19, because 20 is the last index. Back from 2 with the opponent on 1
    /// lands on 0, and back from 1 with the opponent on 0 stays on 1. The opponent rows mirror
    /// these.
    /// </summary>
    [Theory]
    [InlineData(2, 3, "player_next", "flag_player_no", 4)]
    [InlineData(19, 20, "player_next", "flag_player_no", 19)]
    [InlineData(2, 1, "player_back", "flag_player_no", 0)]
    [InlineData(1, 0, "player_back", "flag_player_no", 1)]
    [InlineData(3, 2, "opponent_next", "flag_oplayer_no", 4)]
    [InlineData(20, 19, "opponent_next", "flag_oplayer_no", 19)]
    [InlineData(1, 2, "opponent_back", "flag_oplayer_no", 0)]
    [InlineData(0, 1, "opponent_back", "flag_oplayer_no", 1)]
    public void ArrowsSkipTheIndexTheOtherSideHolds(int player, int opponent, string arrow, string key, int expected)
    {
        Host.Main(new[] { "flag_player_no=" + player, "flag_oplayer_no=" + opponent, "teams", arrow });
        Assert.Equal(expected, UnityEngine.PlayerPrefs.GetInt(key));
    }

    [Fact]
    public void WithoutMovingPlayersTheTextureSwapsAtOnce()
    {
        Host.Main(new[] { "teams" });
        foreach (string name in new[] { "player_next", "opponent_next" })
        {
            arrow_football arrow = UnityEngine.GameObject.Find(name).GetComponent<arrow_football>();
            // The switch is set after the scene's frames have run and before the press, and the
            // swap is expected without any frame.
            arrow.is_move_players = false;
            Host.Press(arrow.gameObject);
        }
        Assert.Equal("team_1", UnityEngine.GameObject.Find("ch_player").GetComponent<UnityEngine.Renderer>().material.mainTexture.name);
        Assert.Equal("team_2", UnityEngine.GameObject.Find("ch_oplayer").GetComponent<UnityEngine.Renderer>().material.mainTexture.name);
        Assert.False(UnityEngine.GameObject.Find("model_player").GetComponent<UnityEngine.Animation>().IsPlaying("out_player"));
        Assert.False(UnityEngine.GameObject.Find("model_opponent").GetComponent<UnityEngine.Animation>().IsPlaying("out_opponent"));
    }

    [Fact]
    public void TournamentFixesTheOpponentAt20()
    {
        // The opponent's index is read from a static field on the script. With it fixed at 20,
        // next from 19 has nowhere to go and stays on 19.
        Host.Main(new[] { "flag_player_no=19", "tournament", "player_next" });
        Assert.Equal(20, arrow_football.flag_oplayer_no);
        Assert.Equal(19, UnityEngine.PlayerPrefs.GetInt("flag_player_no"));
    }

    [Fact]
    public void MusicStartsOnlyWhenSoundIsOn()
    {
        // Sounds are cleared when each step begins, so this list holds what played while the teams
        // scene loaded.
        Host.Main(new[] { "sound=1", "teams" });
        Assert.Contains("music", UnityEngine.AudioSource.played);
        Host.Main(new[] { "sound=0", "teams" });
        Assert.DoesNotContain("music", UnityEngine.AudioSource.played);
    }

    [Fact]
    public void OnAndroidOnlyATouchEndingOnTheButtonFiresIt()
    {
        Host.Main(new[] { "--android", "mainmenu" });
        UnityEngine.GameObject play = UnityEngine.GameObject.Find("play");
        // On Android the mouse message alone is expected to do nothing. So is a touch that begins
        // on the button but ends at (-1, -1), outside every rectangle.
        Host.Send(play.GetComponent<btns_mainmenu>(), "OnMouseUp");
        Assert.True(Jobs.Active("mainmenu_window"));
        Host.Touch(UnityEngine.TouchPhase.Began, Host.Centre(play));
        Host.Touch(UnityEngine.TouchPhase.Ended, new UnityEngine.Vector2 { x = -1, y = -1 });
        Assert.True(Jobs.Active("mainmenu_window"));

        // Through steps, Press touches the centre of each button, and the shop's environment
        // button is expected to work.
        Host.Main(new[] { "--android", "mainmenu", "shop", "environment" });
        Assert.True(Jobs.Active("environment_window"));
    }

    [Theory]
    [InlineData("mainmenu sound", "sound", 0)]
    [InlineData("mainmenu play sound1", "sound", 0)]
    [InlineData("settings times_next", "times", 1)]
    [InlineData("teams player_next", "flag_player_no", 1)]
    public void OnAndroidATouchFiresEachScript(string steps, string key, int expected)
    {
        // Each row touches a different script type once, so the expected value is one flip or one
        // step from its starting value.
        Host.Main(("--android " + steps).Split(' '));
        Assert.Equal(expected, UnityEngine.PlayerPrefs.GetInt(key));
    }

    [Theory]
    [InlineData("settings")]
    [InlineData("teams")]
    public void EscapeLoadsTheMainMenuOnAndroidOnly(string scene)
    {
        // On the desktop, Escape asks for no level. On Android it asks for mainmenu, and Step
        // loads that scene before Main goes on.
        Host.Main(new[] { scene, "escape" });
        Assert.Null(UnityEngine.Application.levelAsked);
        Host.Main(new[] { "--android", scene, "escape" });
        Assert.Equal("mainmenu", UnityEngine.Application.levelAsked);
        Assert.True(Jobs.Active("mainmenu_window"));
    }
}
