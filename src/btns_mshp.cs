/*
 * Drives a button on a secondary menu window whose action is chosen by the string levelToLoad.
 * Only environment does anything: it hides itsself_window and shows other_window. Start shows the
 * stored total_points in totalPoints, and Escape hides this window and shows the main menu.
 * Presses come from touches ending on the button or, off Android, from a mouse release, with
 * btns_texture[0] at rest and btns_texture[1] as the highlight.
 */
using System;

[System.Serializable]
public class btns_mshp : UnityEngine.MonoBehaviour
{
    public string levelToLoad;

    [System.NonSerialized]
    public static string ClickOnButtns;
    
    public UnityEngine.Texture2D[] btns_texture;
    public UnityEngine.GUITexture btns_gui;
    public UnityEngine.AudioClip ButtonClickSound;
    private int total_points;
    public UnityEngine.GUIText totalPoints;
    public UnityEngine.GameObject mainmenu_window;
    public UnityEngine.GameObject other_window;
    public UnityEngine.GameObject itsself_window;
    
    /// <summary>
    /// Clicks on hover whenever sound is 1, on every platform; only the highlight is skipped on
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
    /// football, shoes and shirt, like any other value, return without effect.
    /// </summary>
    public virtual void btns_action()
    {
        if (levelToLoad == "environment")
        {
            itsself_window.SetActiveRecursively(false);
            other_window.SetActiveRecursively(true);
        }
        else
        {
            if (levelToLoad == "football")
            {
                return;
            }
            
            if (levelToLoad == "shoes")
            {
                return;
            }
            
            if (levelToLoad == "shirt")
            {
            }
        }
    }
    
    public virtual void Start()
    {
        // A missing key reads as 0, so a new player sees ": 0"; the Boo runtime call joins the two
        // strings.
        total_points = UnityEngine.PlayerPrefs.GetInt("total_points");
        totalPoints.text = Boo.Lang.Runtime.RuntimeServices.op_Addition(": ", total_points.ToString());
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
        
        // Every instance on the window reacts to Escape, and each does the same two window
        // toggles.
        if (!UnityEngine.Input.GetKeyDown(UnityEngine.KeyCode.Escape))
        {
            return;
        }
        
        itsself_window.SetActiveRecursively(false);
        mainmenu_window.SetActiveRecursively(true);
    }
    
    public virtual bool IsMobile()
    {
        return UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android;
    }
}
