/*
 * Drives the arrows of a settings screen. btn picks the setting (Times, Mode or Speaker) and keys
 * picks the direction, and each arrow steps a static index that it shares with the other arrows of
 * the same setting. Start loads the stored value and shows the matching entry of textures. A touch
 * ending on the button, or a mouse release off Android, calls ActionUp, which routes to settime,
 * setmode or setspeaker. Each of these keeps the index within the range of textures, stores a
 * value and shows the new image.
 */
using System;

[System.Serializable]
public class arrow_setting : UnityEngine.MonoBehaviour
{
    public UnityEngine.Texture2D normal_texture;
    public UnityEngine.Texture2D selectr_texture;
    public UnityEngine.AudioSource btn_sound;
    public _setting btn;
    public Key keys;
    
    /// <summary>
    /// Static, so the next and back arrows of one setting read and change the same value; a missing
    /// PlayerPrefs key reads as 0.
    /// </summary>
    [System.NonSerialized]
    public static int no_times;
    [System.NonSerialized]
    public static int no_mode;
    [System.NonSerialized]
    public static int no_speaker;

    public UnityEngine.Texture2D[] textures;
    public UnityEngine.GUITexture gui_texture;
    
    private int abc;
    
    public arrow_setting () 
    {
        btn = _setting.Times;
        keys = Key.next;
    }
    
    static arrow_setting ()
    {
    }
    
    public virtual void Start()
    {
        defaults();
    }
    
    public virtual void play_btn_sound()
    {
        if (UnityEngine.PlayerPrefs.GetInt("sound") != 1)
        {
            return;
        }
        
        btn_sound.Play();
    }
    
    /// <summary>
    /// A touch that begins on the button highlights it and clicks; any ended touch resets the
    /// image, and only one that ends on the button acts.
    /// </summary>
    public virtual void Update()
    {
        UnityEngine.Touch p;
        if (UnityEngine.Input.touchCount > 0)
        {
            for (int q = 0; q < UnityEngine.Input.touchCount; q++)
            {
                p = UnityEngine.Input.GetTouch(q);
                if (p.phase == UnityEngine.TouchPhase.Began && this.GetComponent<UnityEngine.GUITexture>().HitTest(p.position))
                {
                    this.GetComponent<UnityEngine.GUITexture>().texture = this.selectr_texture;
                    this.play_btn_sound();
                }
                if (p.phase != UnityEngine.TouchPhase.Ended)
                {
                    continue;
                }
                if (this.GetComponent<UnityEngine.GUITexture>().HitTest(p.position))
                {
                    this.ActionUp();
                }
                this.GetComponent<UnityEngine.GUITexture>().texture = this.normal_texture;
            }
        }
        
        // On Android, Escape returns to the main menu, and only the Times arrow handles it.
        if (btn != _setting.Times || !IsMobile() || !UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape))
        {
            return;
        }
        
        UnityEngine.Application.LoadLevel("mainmenu");
    }
    
    public virtual void OnMouseEnter()
    {
        if (IsMobile())
        {
            return;
        }
        
        this.GetComponent<UnityEngine.GUITexture>().texture = this.selectr_texture;
        play_btn_sound();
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
    
    public virtual void ActionUp()
    {
        _setting p = btn;
        if (p == _setting.Times)
        {
            settime();
        }
        else if (p == _setting.Mode)
        {
            setmode();
        }
        else if (p == _setting.Speaker)
        {
            this.setspeaker();
        }
    }

    /// <summary>
    /// Times and mode index textures directly, so the stored value must be below textures.Length.
    /// The speaker image uses 1 - sound, so sound 1 shows textures[0] and sound 0 shows
    /// textures[1].
    /// </summary>
    public virtual void defaults()
    {
        _setting p = btn;
        if (p == _setting.Times)
        {
            no_times = UnityEngine.PlayerPrefs.GetInt("times");
            gui_texture.texture = this.textures[no_times];
        }
        else if (p == _setting.Mode)
        {
            no_mode = UnityEngine.PlayerPrefs.GetInt("mode");
            gui_texture.texture = this.textures[no_mode];
        }
        else
        {
            if (p != _setting.Speaker)
            {
                return;
            }
            
            no_speaker = UnityEngine.PlayerPrefs.GetInt("sound");
            gui_texture.texture = this.textures[1 - no_speaker];
        }
    }
    
    /// <summary>
    /// Steps within 0 to textures.Length - 1 and stays put at either end: with 3 textures, next
    /// from 2 stays at 2. The value is saved even when it is unchanged.
    /// </summary>
    public virtual void settime()
    {
        Key p = keys;
        if (p == Key.next)
        {
            if (no_times < this.textures.Length - 1)
            {
                no_times++;
            }
        }
        else if (p == Key.back && no_times > 0)
        {
            no_times--;
        }

        UnityEngine.PlayerPrefs.SetInt("times", no_times);
        gui_texture.texture = this.textures[no_times];
    }

    /// <summary>
    /// Same bounded step as settime, stored under mode.
    /// </summary>
    public virtual void setmode()
    {
        Key p = keys;
        if (p == Key.next)
        {
            if (no_mode < this.textures.Length - 1)
            {
                no_mode++;
            }
        }
        else if (p == Key.back && no_mode > 0)
        {
            no_mode--;
        }
        
        UnityEngine.PlayerPrefs.SetInt("mode", no_mode);
        gui_texture.texture = this.textures[no_mode];
    }
    
    /// <summary>
    /// The stored sound flag follows the direction, not the index: next always writes 0 and back
    /// always writes 1, even at a bound. With 2 textures, next leaves the index at 1 and shows
    /// textures[1], and back leaves it at 0 and shows textures[0], which matches the 1 - sound rule
    /// in defaults.
    /// </summary>
    public virtual void setspeaker()
    {
        Key p = keys;
        if (p == Key.next)
        {
            if (no_speaker < this.textures.Length - 1)
            {
                no_speaker++;
            }
            UnityEngine.PlayerPrefs.SetInt("sound", 0);
        }
        else if (p == Key.back)
        {
            if (no_speaker > 0)
            {
                no_speaker--;
            }
            
            UnityEngine.PlayerPrefs.SetInt("sound", 1);
        }

        gui_texture.texture = this.textures[no_speaker];
    }
    
    public virtual bool IsMobile()
    {
        return UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android;
    }
}


/// <summary>
/// Which setting an arrow changes; ActionUp and defaults branch on it.
/// </summary>
[System.Serializable]
public enum _setting
{
    Times,
    Mode,
    Speaker
}

/// <summary>
/// Direction of a settings step.
/// </summary>
[System.Serializable]
public enum Key
{
    next,
    back
}
