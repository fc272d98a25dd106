/*
 * Flips the stored sound flag between 1 and 0 when pressed, with btns_texture[0] shown for on and
 * btns_texture[1] for off. Start fills in sound 1 on first run and then picks the image from the
 * stored flag. Presses come from touches that end on the button, or from a mouse release on
 * platforms other than Android. The click sound at touch start depends on the flag before the
 * flip.
 */
using System;

[System.Serializable]
public class btns_sound1 : UnityEngine.MonoBehaviour
{
    [System.NonSerialized]
    public static string ClickOnButtns;
    
    public UnityEngine.Texture2D[] btns_texture;
    public UnityEngine.GUITexture btns_gui;
    public UnityEngine.AudioClip ButtonClickSound;
    
    /// <summary>
    /// Any stored value other than 1 counts as off, so the press writes 1.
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
    /// The first-run marker reads 0 until set, so sound starts on for a new install.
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
    /// Only a touch that ends on the button flips the flag; there is no Escape handling and no
    /// highlight image.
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
