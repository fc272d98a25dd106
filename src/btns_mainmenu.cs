/*
 * Drives one main menu button whose action is chosen by the string btnType: play and shop hide the
 * main window and show another, and quit exits. A touch ending on the button, or a mouse release
 * off Android, runs btns_action. btns_texture[0] is the rest image and btns_texture[1] the
 * highlight. Start writes first-run defaults, and Update also quits on Escape.
 */
using System;

[System.Serializable]
public class btns_mainmenu : UnityEngine.MonoBehaviour
{
    public string btnType;

    [System.NonSerialized]
    public static string ClickOnButtns;
    
    public UnityEngine.Texture2D[] btns_texture;
    public UnityEngine.GUITexture btns_gui;
    public UnityEngine.AudioClip ButtonClickSound;
    public UnityEngine.GameObject mainmenu_window;
    public UnityEngine.GameObject playmenu_window;
    public UnityEngine.GameObject shop_window;
    
    /// <summary>
    /// The hover click plays on every platform when sound is 1, but the highlight is skipped on
    /// Android.
    /// </summary>
    public virtual void OnMouseEnter()
    {
        if (UnityEngine.PlayerPrefs.GetInt("sound") == 1)
        {
            this.GetComponent<UnityEngine.AudioSource>().PlayOneShot(ButtonClickSound);
        }
        if (!IsMobile())
        {
            btns_gui.GetComponent<UnityEngine.GUITexture>().texture = btns_texture[1];
        }
    }
    
    public virtual void OnMouseExit()
    {
        if (!IsMobile())
        {
            btns_gui.GetComponent<UnityEngine.GUITexture>().texture = btns_texture[0];
        }
    }
    
    public virtual void OnMouseUp()
    {
        if (IsMobile())
        {
            return;
        }
        
        btns_action();
    }
    
    /// <summary>
    /// On first run the marker key reads 0, so it is set to 1 and sound is switched on; later runs
    /// leave sound as stored.
    /// </summary>
    public virtual void Start()
    {
        if (UnityEngine.PlayerPrefs.GetInt("is_first_time_game_star") != 0)
        {
            return;
        }
        
        UnityEngine.PlayerPrefs.SetInt("is_first_time_game_star", 1);
        UnityEngine.PlayerPrefs.SetInt("sound", 1);
    }
    
    /// <summary>
    /// Any btnType other than play, shop or quit does nothing.
    /// </summary>
    public virtual void btns_action()
    {
        string p = btnType;
        if (p == "play")
        {
            mainmenu_window.SetActiveRecursively(false);
            playmenu_window.SetActiveRecursively(true);
        }
        else if (p == "shop")
        {
            mainmenu_window.SetActiveRecursively(false);
            shop_window.SetActiveRecursively(true);
        }
        else
        {
            if (p != "quit")
            {
                return;
            }
            
            // Application.Quit has no effect in the Unity editor, so there the log line is the
            // only sign this branch ran.
            UnityEngine.Application.Quit();
            UnityEngine.Debug.Log("quit");
        }
    }
    
    /// <summary>
    /// A touch that begins on the button clicks and highlights; any ended touch resets the image,
    /// and only one that ends on the button acts.
    /// </summary>
    public virtual void Update()
    {
        UnityEngine.Touch p;
        if (UnityEngine.Input.touchCount > 0)
        {
            for (int s = 0; s < UnityEngine.Input.touchCount; s++)
            {
                p = UnityEngine.Input.GetTouch(s);
                if (p.phase == UnityEngine.TouchPhase.Began && this.GetComponent<UnityEngine.GUITexture>().HitTest(p.position))
                {
                    if (UnityEngine.PlayerPrefs.GetInt("sound") == 1)
                    {
                        this.GetComponent<UnityEngine.AudioSource>().PlayOneShot(ButtonClickSound);
                    }
                    btns_gui.GetComponent<UnityEngine.GUITexture>().texture = btns_texture[1];
                }
                
                if (p.phase != UnityEngine.TouchPhase.Ended)
                {
                    continue;
                }
                
                if (this.GetComponent<UnityEngine.GUITexture>().HitTest(p.position))
                {
                    btns_action();
                }
                
                btns_gui.GetComponent<UnityEngine.GUITexture>().texture = btns_texture[0];
            }
        }
        
        // Every instance quits on Escape, on any platform, not only the quit button.
        if (!UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape))
        {
            return;
        }
        
        UnityEngine.Application.Quit();
    }
    
    public virtual bool IsMobile()
    {
        return UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android;
    }
}
