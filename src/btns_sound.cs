/*
 * Toggles the stored sound flag between 1 and 0, showing btns_texture[0] while sound is on and
 * btns_texture[1] while it is off. Start writes the first-run default of on and sets the matching
 * image. A touch ending on the button, or a mouse release off Android, flips the flag. The click
 * plays at touch start only while sound is on, so a press that turns sound on is silent.
 */
using System;

[System.Serializable]
public class btns_sound : UnityEngine.MonoBehaviour
{
    [System.NonSerialized]
    public static string ClickOnButtns;
    
    public UnityEngine.Texture2D[] btns_texture;
    public UnityEngine.GUITexture btns_gui;
    public UnityEngine.AudioClip ButtonClickSound;
    
    /// <summary>
    /// Reads the flag fresh on each press, so it stays in step with the settings arrows that also
    /// write sound.
    /// </summary>
    public virtual void OnMouseUp()
    {
        if (IsMobile())
        {
            return;
        }
        
        if (UnityEngine.PlayerPrefs.GetInt("sound") == 1)
        {
            UnityEngine.PlayerPrefs.SetInt("sound", 0);
            btns_gui.GetComponent<UnityEngine.GUITexture>().texture = btns_texture[1];
        }
        else
        {
            UnityEngine.PlayerPrefs.SetInt("sound", 1);
            btns_gui.GetComponent<UnityEngine.GUITexture>().texture = btns_texture[0];
        }
    }
    
    /// <summary>
    /// A marker of 0 means first run: sound is switched on before the image is chosen.
    /// </summary>
    public virtual void Start()
    {
        if (UnityEngine.PlayerPrefs.GetInt("is_first_time_game_star") == 0)
        {
            UnityEngine.PlayerPrefs.SetInt("is_first_time_game_star", 1);
            UnityEngine.PlayerPrefs.SetInt("sound", 1);
        }
        
        if (UnityEngine.PlayerPrefs.GetInt("sound") == 1)
        {
            btns_gui.GetComponent<UnityEngine.GUITexture>().texture = btns_texture[0];
        }
        else
        {
            btns_gui.GetComponent<UnityEngine.GUITexture>().texture = btns_texture[1];
        }
    }
    
    /// <summary>
    /// Returns at once when there are no touches. Unlike the menu buttons it has no highlight, and
    /// a touch ending elsewhere changes nothing.
    /// </summary>
    public virtual void Update()
    {
        UnityEngine.Touch p;
        if (UnityEngine.Input.touchCount <= 0)
        {
            return;
        }
        
        for (int r = 0; r < UnityEngine.Input.touchCount; r++)
        {
            p = UnityEngine.Input.GetTouch(r);
            if (p.phase == UnityEngine.TouchPhase.Began && this.GetComponent<UnityEngine.GUITexture>().HitTest(p.position) && UnityEngine.PlayerPrefs.GetInt("sound") == 1)
            {
                this.GetComponent<UnityEngine.AudioSource>().PlayOneShot(ButtonClickSound);
            }
            
            if (p.phase != UnityEngine.TouchPhase.Ended || !this.GetComponent<UnityEngine.GUITexture>().HitTest(p.position))
            {
                continue;
            }
            
            if (UnityEngine.PlayerPrefs.GetInt("sound") == 1)
            {
                UnityEngine.PlayerPrefs.SetInt("sound", 0);
                btns_gui.GetComponent<UnityEngine.GUITexture>().texture = btns_texture[1];
            }
            else
            {
                UnityEngine.PlayerPrefs.SetInt("sound", 1);
                btns_gui.GetComponent<UnityEngine.GUITexture>().texture = btns_texture[0];
            }
        }
    }
    
    public virtual bool IsMobile()
    {
        return UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android;
    }
}
