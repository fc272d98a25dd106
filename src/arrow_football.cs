/*
 * Drives the arrow buttons of a picker for player and opponent. Each instance is one arrow, chosen
 * by btn, and all instances share the two static selection indices, which are loaded from
 * PlayerPrefs and saved back to it. A touch that ends on the button, or a mouse release off
 * Android, calls ActionUp. ActionUp either steps an index and swaps the renderer texture at once,
 * or starts an out animation. Update then runs a small state machine for each side, going out,
 * then in, then idle, and swaps the texture when the out clip ends. The four step methods keep the
 * two indices apart by skipping over the other side's index where they can.
 */
using System;

[System.Serializable]
public class arrow_football : UnityEngine.MonoBehaviour
{
    /// <summary>
    /// Button image at rest; selectr_texture replaces it while the button is pressed by touch or
    /// hovered by the mouse.
    /// </summary>
    public UnityEngine.Texture2D normal_texture;
    public UnityEngine.Texture2D selectr_texture;
    public UnityEngine.AudioSource btn_sound;
    public UnityEngine.AudioSource as_Music;
    /// <summary>
    /// Which arrow this instance is. Start and ActionUp branch on it, and only the next_player
    /// arrow starts the music and handles Escape.
    /// </summary>
    public Arrow_ btn;

    /// <summary>
    /// Selected index into tex_Flag and players_tex for each side. They are static, so every arrow
    /// in the scene reads and steps the same pair, and each is stored under the PlayerPrefs key of
    /// the same name.
    /// </summary>
    [System.NonSerialized]
    public static int flag_player_no;
    [System.NonSerialized]
    public static int flag_oplayer_no;
    
    /// <summary>
    /// One image showing the flag of the side this arrow changes; every step method rewrites it
    /// with the new index.
    /// </summary>
    public UnityEngine.GUITexture gui_Flag;
    public UnityEngine.Texture2D[] tex_Flag;

    /// <summary>
    /// Animation phase for each side. While a side is not at its default value, ActionUp ignores
    /// presses for that side, so a new swap can't start in the middle of an animation.
    /// </summary>
    private atn_playermation atn_player;
    private atn_oplayermation atn_oplayer;

    /// <summary>
    /// Renderers whose main texture shows the selected entry of players_tex for each side.
    /// </summary>
    public UnityEngine.Renderer player_rendr;
    public UnityEngine.Renderer oplayer_rendr;
    public UnityEngine.Texture[] players_tex;
    /// <summary>
    /// When false, ActionUp steps the index and swaps the texture at once, with no animation; the
    /// constructor sets it to true.
    /// </summary>
    public bool is_tounament;
    public bool is_move_players;

    private int abc;

    public UnityEngine.GUITexture arrow_back;
    public UnityEngine.GUITexture arrow_next;

    /// <summary>
    /// Found by name in Start. The cylnder objects carry the out and in clips and are turned around
    /// y, while the model objects play the clips named corriendo and reposo.
    /// </summary>
    private UnityEngine.GameObject cylnder_player;
    private UnityEngine.GameObject cylnder_oplayer;

    private UnityEngine.GameObject model_player;
    private UnityEngine.GameObject model_oplayer;
    
    public arrow_football () 
    {
        btn = Arrow_.next_player;
        atn_player = atn_playermation.ddefault;
        atn_oplayer = atn_oplayermation.oddefault;
        is_move_players = true;
    }
    
    static arrow_football ()
    {
    }
    
    /// <summary>
    /// Reads both indices, and a missing key gives 0. Update and ActionUp use the objects found
    /// here, so they rely on Start having run first.
    /// </summary>
    public virtual void Start()
    {
        cylnder_player = UnityEngine.GameObject.Find("model_player");
        cylnder_oplayer = UnityEngine.GameObject.Find("model_opponent");
        
        model_player = UnityEngine.GameObject.Find("ch_player");
        model_oplayer = UnityEngine.GameObject.Find("ch_oplayer");
        
        flag_player_no = UnityEngine.PlayerPrefs.GetInt("flag_player_no");
        flag_oplayer_no = UnityEngine.PlayerPrefs.GetInt("flag_oplayer_no");
        
        // Outside tournament mode, both renderers show their stored selection.
        if (!is_tounament)
        {
            oplayer_rendr.material.mainTexture = this.players_tex[flag_oplayer_no];
            player_rendr.material.mainTexture = this.players_tex[flag_player_no];
            
            if (btn == Arrow_.next_oplayer)
            {
                gui_Flag.texture = this.tex_Flag[flag_oplayer_no];
            }
        }
        else
        {
            player_rendr.material.mainTexture = this.players_tex[flag_player_no];
            // In tournament mode the opponent index is forced to 20 without being saved. Because
            // next_player and back_player step over the opponent's index, the player never steps
            // onto index 20.
            flag_oplayer_no = 20;
        }
        
        // Only the next_player arrow shows the player flag and starts the music, so the other
        // arrows don't each start it too. Only the next_oplayer arrow sets the flag above, and
        // back arrows don't set it in Start.
        if (btn == Arrow_.next_player)
        {
            gui_Flag.texture = this.tex_Flag[flag_player_no];
            if (UnityEngine.PlayerPrefs.GetInt("sound") == 1)
            {
                as_Music.Play();
            }
        }
    }
    
    /// <summary>
    /// Plays the click only when the stored sound flag is exactly 1; any other value, including a
    /// missing key read as 0, stays silent.
    /// </summary>
    public virtual void play_btn_sound()
    {
        if (UnityEngine.PlayerPrefs.GetInt("sound") != 1)
        {
            return;
        }
        
        btn_sound.Play();
    }
    
    public virtual void Update()
    {
        int p;
        UnityEngine.Touch q;
        int t;
        UnityEngine.Quaternion u;
        UnityEngine.Vector3 v;
        int w;
        UnityEngine.Quaternion x;
        UnityEngine.Vector3 y;
        int z;
        UnityEngine.Quaternion aa;
        UnityEngine.Vector3 ab;
        int ac;
        UnityEngine.Quaternion ad;
        UnityEngine.Vector3 ae;
        // A touch that begins on this button highlights it and clicks. A touch that ends calls
        // ActionUp only if it ends on the button, but any ended touch resets the image, so
        // dragging off cancels the press.
        if (UnityEngine.Input.touchCount > 0)
        {
            p = 0;
            for (; p < UnityEngine.Input.touchCount; p++)
            {
                q = UnityEngine.Input.GetTouch(p);
                if (q.phase == UnityEngine.TouchPhase.Began && this.GetComponent<UnityEngine.GUITexture>().HitTest(q.position))
                {
                    this.GetComponent<UnityEngine.GUITexture>().texture = this.selectr_texture;
                    this.play_btn_sound();
                }
                if (q.phase != UnityEngine.TouchPhase.Ended)
                {
                    continue;
                }
                if (this.GetComponent<UnityEngine.GUITexture>().HitTest(q.position))
                {
                    ActionUp();
                }
                this.GetComponent<UnityEngine.GUITexture>().texture = normal_texture;
            }            
        }
        // player_out waits for out_player to stop, then swaps the texture, turns the cylinder to y
        // -90 and plays in_player. player_in waits for in_player to stop, then faces y 0, returns
        // to ddefault and plays reposo. Each check polls IsPlaying, so a change happens on the
        // first frame after a clip ends.
        atn_playermation r = this.atn_player;
        if (r == atn_playermation.ddefault)
        {
        }
        else if (r == atn_playermation.player_in)
        {
            if (!cylnder_player.GetComponent<UnityEngine.Animation>().IsPlaying("in_player"))
            {
                atn_player = atn_playermation.ddefault;
                t = 0;
                // Transform.rotation gives a Quaternion value, so the copy is changed through its
                // euler angles and then assigned back; without that assignment the cylinder would
                // not turn.
                u = cylnder_player.transform.rotation;
                v = u.eulerAngles;
                v.y = t;
                u.eulerAngles = v;
                cylnder_player.transform.rotation = u;
                model_player.GetComponent<UnityEngine.Animation>().Play("reposo");
            }
        }
        else if (r == atn_playermation.player_out && !cylnder_player.GetComponent<UnityEngine.Animation>().IsPlaying("out_player"))
        {
            // The texture changes only here, while the cylinder is out. ActionUp has already moved
            // the index but left the renderer on the old entry.
            player_rendr.material.mainTexture = this.players_tex[flag_player_no];
            atn_player = atn_playermation.player_in;
            w = -90;
            x = cylnder_player.transform.rotation;
            y = x.eulerAngles;
            y.y = w;
            x.eulerAngles = y;
            cylnder_player.transform.rotation = x;
            cylnder_player.GetComponent<UnityEngine.Animation>().Play("in_player");
            model_player.GetComponent<UnityEngine.Animation>().Play("corriendo");
        }
        
        // Same machine for the opponent, with clips out_opponent and in_opponent, y 90 on the way
        // in and y 0 at rest.
        atn_oplayermation s = atn_oplayer;
        if (s == atn_oplayermation.oddefault)
        {
        }
        else if (s == atn_oplayermation.oplayer_in)
        {
            if (!cylnder_oplayer.GetComponent<UnityEngine.Animation>().IsPlaying("in_opponent"))
            {
                atn_oplayer = atn_oplayermation.oddefault;
                z = 0;
                aa = cylnder_oplayer.transform.rotation;
                ab = aa.eulerAngles;
                ab.y = z;
                aa.eulerAngles = ab;
                cylnder_oplayer.transform.rotation = aa;
                model_oplayer.GetComponent<UnityEngine.Animation>().Play("reposo");
            }
        }
        else if (s == atn_oplayermation.oplayer_out && !cylnder_oplayer.GetComponent<UnityEngine.Animation>().IsPlaying("out_opponent"))
        {
            oplayer_rendr.material.mainTexture = this.players_tex[flag_oplayer_no];
            atn_oplayer = atn_oplayermation.oplayer_in;
            ac = 90;
            ad = cylnder_oplayer.transform.rotation;
            ae = ad.eulerAngles;
            ae.y = ac;
            ad.eulerAngles = ae;
            cylnder_oplayer.transform.rotation = ad;
            cylnder_oplayer.GetComponent<UnityEngine.Animation>().Play("in_opponent");
            model_oplayer.GetComponent<UnityEngine.Animation>().Play("corriendo");
        }
        
        // Unity reports the Android back key as Escape. Here it returns to the main menu, but only
        // on Android and only from the next_player arrow.
        if (btn != Arrow_.next_player || !IsMobile() || !UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape))
        {
            return;
        }
        
        UnityEngine.Application.LoadLevel("mainmenu");
    }
    
    /// <summary>
    /// Hover highlighting and the click sound on the mouse path are skipped on Android, where the
    /// touch loop in Update handles presses.
    /// </summary>
    public virtual void OnMouseEnter()
    {
        if (IsMobile())
        {
            return;
        }
        
        play_btn_sound();
        this.GetComponent<UnityEngine.GUITexture>().texture = this.selectr_texture;
    }
    
    public virtual void OnMouseExit()
    {
        if (IsMobile())
        {
            return;
        }
        
        this.GetComponent<UnityEngine.GUITexture>().texture = normal_texture;
    }
    
    public virtual void OnMouseUp()
    {
        if (IsMobile())
        {
            return;
        }
        
        ActionUp();
    }
    
    /// <summary>
    /// Moves the player index up by one, skipping the opponent's index: with the opponent at 5,
    /// player 4 goes to 6. If the opponent sits on the last index, the skip does nothing: with 21
    /// flags and the opponent at 20, player 19 stays at 19. The index is saved and shown even when
    /// it is unchanged.
    /// </summary>
    public virtual void next_player()
    {
        if (flag_player_no < this.tex_Flag.Length - 1)
        {
            if (flag_player_no + 1 != flag_oplayer_no)
            {
                flag_player_no++;
            }
            else
            {
                if (flag_player_no + 1 != this.tex_Flag.Length - 1)
                {
                    flag_player_no += 2;
                }
            }
        }

        UnityEngine.PlayerPrefs.SetInt("flag_player_no", flag_player_no);
        gui_Flag.texture = this.tex_Flag[flag_player_no];
    }
    
    /// <summary>
    /// Mirror of next_player going down. With opponent at 1, player 2 goes to 0. If the skip would
    /// pass index 0, nothing changes: with opponent at 0, player 1 stays at 1.
    /// </summary>
    public virtual void back_player()
    {
        if (flag_player_no > 0)
        {
            if (flag_player_no - 1 != flag_oplayer_no)
            {
                flag_player_no--;
            }
            else
            {
                if (flag_player_no - 1 != 0)
                {
                    flag_player_no -= 2;
                }
            }
        }
        
        UnityEngine.PlayerPrefs.SetInt("flag_player_no", flag_player_no);
        gui_Flag.texture = this.tex_Flag[flag_player_no];
    }
    
    /// <summary>
    /// Same stepping for the opponent, skipping the player's index and saving under
    /// flag_oplayer_no.
    /// </summary>
    public virtual void next_opponent()
    {
        if (flag_oplayer_no < this.tex_Flag.Length - 1)
        {
            if (flag_oplayer_no + 1 != flag_player_no)
            {
                flag_oplayer_no++;
            }
            else
            {
                if (flag_oplayer_no + 1 != this.tex_Flag.Length - 1)
                {
                    flag_oplayer_no += 2;
                }
            }
        }
        
        UnityEngine.PlayerPrefs.SetInt("flag_oplayer_no", flag_oplayer_no);
        gui_Flag.texture = this.tex_Flag[flag_oplayer_no];
    }
    
    /// <summary>
    /// Mirror of next_opponent going down; a skip never passes index 0, so with the player at 0,
    /// opponent 1 stays at 1.
    /// </summary>
    public virtual void back_opponent()
    {
        if (flag_oplayer_no > 0)
        {
            if (flag_oplayer_no - 1 != flag_player_no)
            {
                flag_oplayer_no--;
            }
            else
            {
                if (flag_oplayer_no - 1 != 0)
                {
                    flag_oplayer_no -= 2;
                }
            }
        }
        
        UnityEngine.PlayerPrefs.SetInt("flag_oplayer_no", flag_oplayer_no);
        gui_Flag.texture = this.tex_Flag[flag_oplayer_no];
    }
    
    
    /// <summary>
    /// Runs one step for this arrow's side. It does nothing while that side is animating, or when
    /// the index already sits at the end it moves toward. Without movement it steps and swaps the
    /// texture at once. With movement it turns the cylinder, starts the out clip and the corriendo
    /// clip, then steps the index, and Update swaps the texture once the out clip ends.
    /// </summary>
    public virtual void ActionUp()
    {
        Arrow_ p = btn;
        Arrow_ q = p;
        int r;
        UnityEngine.Quaternion s;
        UnityEngine.Vector3 t;
        int u;
        UnityEngine.Quaternion v;
        UnityEngine.Vector3 w;
        int x;
        UnityEngine.Quaternion y;
        UnityEngine.Vector3 z;
        int aa;
        UnityEngine.Quaternion ab;
        UnityEngine.Vector3 ac;
        if (q == Arrow_.next_player)
        {
            if (atn_player != atn_playermation.ddefault || flag_player_no >= this.tex_Flag.Length - 1)
            {
                return;
            }
                
            if (!is_move_players)
            {
                this.next_player();
                player_rendr.material.mainTexture = this.players_tex[flag_player_no];
                return;
            }
            
            atn_player = atn_playermation.player_out;
            // The player cylinder faces y 90 going out in both directions; the opponent branches
            // below use 270.
            r = 90;
            s = cylnder_player.transform.rotation;
            t = s.eulerAngles;
            t.y = r;
            s.eulerAngles = t;
            cylnder_player.transform.rotation = s;
            cylnder_player.GetComponent<UnityEngine.Animation>().Play("out_player");
            model_player.GetComponent<UnityEngine.Animation>().Play("corriendo");
            next_player();
        }
        else if (q == Arrow_.back_player)
        {
            // Back stops at index 0, so a press at 0 changes nothing and plays no animation.
            if (atn_player != atn_playermation.ddefault || flag_player_no <= 0)
            {
                return;
            }
            
            if (!is_move_players)
            {
                back_player();
                player_rendr.material.mainTexture = this.players_tex[flag_player_no];
                return;
            }
            
            atn_player = atn_playermation.player_out;
            u = 90;
            v = cylnder_player.transform.rotation;
            w = v.eulerAngles;
            w.y = u;
            v.eulerAngles = w;
            cylnder_player.transform.rotation = v;
            cylnder_player.GetComponent<UnityEngine.Animation>().Play("out_player");
            model_player.GetComponent<UnityEngine.Animation>().Play("corriendo");
            back_player();
        }
        else if (q == Arrow_.next_oplayer)
        {
            if (atn_oplayer != atn_oplayermation.oddefault || flag_oplayer_no >= this.tex_Flag.Length - 1)
            {
                return;
            }
            
            if (!is_move_players)
            {
                next_opponent();
                oplayer_rendr.material.mainTexture = this.players_tex[flag_oplayer_no];
                return;
            }
            
            atn_oplayer = atn_oplayermation.oplayer_out;
            x = 270;
            y = cylnder_oplayer.transform.rotation;
            z = y.eulerAngles;
            z.y = x;
            y.eulerAngles = z;
            cylnder_oplayer.transform.rotation = y;
            cylnder_oplayer.GetComponent<UnityEngine.Animation>().Play("out_opponent");
            model_oplayer.GetComponent<UnityEngine.Animation>().Play("corriendo");
            next_opponent();
        }
        else
        {
            // The last branch checks for back_oplayer itself, so any other Arrow_ value does
            // nothing.
            if (q != Arrow_.back_oplayer || atn_oplayer != atn_oplayermation.oddefault || flag_oplayer_no <= 0)
            {
                return;
            }
            
            if (!is_move_players)
            {
                back_opponent();
                oplayer_rendr.material.mainTexture = this.players_tex[flag_oplayer_no];
                return;
            }
            
            atn_oplayer = atn_oplayermation.oplayer_out;
            aa = 270;
            ab = cylnder_oplayer.transform.rotation;
            ac = ab.eulerAngles;
            ac.y = aa;
            ab.eulerAngles = ac;
            cylnder_oplayer.transform.rotation = ab;
            cylnder_oplayer.GetComponent<UnityEngine.Animation>().Play("out_opponent");
            model_oplayer.GetComponent<UnityEngine.Animation>().Play("corriendo");
            back_opponent();
        }
    }
    
    /// <summary>
    /// Only Android counts as mobile; every other platform takes the mouse path, while the touch
    /// loop in Update runs wherever touches are reported.
    /// </summary>
    public virtual bool IsMobile()
    {
        return UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android;
    }
}


/// <summary>
/// Side and direction an arrow steps, set per instance in btn.
/// </summary>
[System.Serializable]
public enum Arrow_
{
    next_player,
    back_player,
    next_oplayer,
    back_oplayer
}

/// <summary>
/// Player phase: idle, out clip playing, or in clip playing; ActionUp moves it from idle to out,
/// and Update moves it from out to in and back to idle.
/// </summary>
[System.Serializable]
public enum atn_playermation
{
    ddefault,
    player_out,
    player_in
}

/// <summary>
/// Same three phases for the opponent side.
/// </summary>
[System.Serializable]
public enum atn_oplayermation
{
    oddefault,
    oplayer_out,
    oplayer_in
}
