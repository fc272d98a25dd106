// The start: does Unity's part for the scripts in src/ and no more. It builds each screen's objects
// in code as the editor would wire them, runs frames (Start, then Update), presses buttons with the
// mouse handlers or, with --android, with touches, delivers Escape, loads the level a script asks
// for, and prints one line a step.
//
// Usage: dotnet run --project example -- [--android] step...
// A step is a scene (mainmenu, settings, teams, tournament), KEY=N (a saved pref), escape, or the
// name of a button in the current scene.
using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// All of the state here is static and shared with the engine classes. Main resets the prefs, the
/// scene objects and the platform, Step resets a step's sounds, level and quit flag, and Load
/// resets the started scripts and the displays.
/// </summary>
public static class Host
{
    /// <summary>
    /// Maps a step name to the method that builds that scene. Step tries Load before it looks for a
    /// button, so a name found here is always taken as a scene. teams and tournament share one
    /// builder and differ only in the flag that every arrow gets.
    /// </summary>
    private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>
    {
        { "mainmenu", MainMenu },
        { "settings", Settings },
        { "teams", () => Teams(false) },
        { "tournament", () => Teams(true) },
    };

    /// <summary>
    /// MonoBehaviour does not override equality, so membership is by reference. A script therefore
    /// gets Start once for as long as the scene lasts.
    /// </summary>
    private static HashSet<UnityEngine.MonoBehaviour> started = new HashSet<UnityEngine.MonoBehaviour>();
    // The objects whose texture or text the report prints.
    private static List<UnityEngine.GameObject> displays = new List<UnityEngine.GameObject>();

    public static int Main(string[] args)
    {
        // Main may run many times in one process, as the tests do, so the saved state of the last
        // run is dropped first. A KEY=N step placed before a scene sets a pref that the scene's
        // scripts can read when they start.
        UnityEngine.PlayerPrefs.saved.Clear();
        UnityEngine.GameObject.scene.Clear();
        UnityEngine.Application.platform = default(UnityEngine.RuntimePlatform);
        // Only the first argument is checked for --android. It is removed so that every remaining
        // argument is a step.
        if (args.Length > 0 && args[0] == "--android")
        {
            UnityEngine.Application.platform = UnityEngine.RuntimePlatform.Android;
            args = args.Skip(1).ToArray();
        }
        foreach (string step in args)
        {
            // The first unknown step stops the run with exit code 1, but the steps before it have
            // already changed the state.
            if (!Step(step))
            {
                Console.WriteLine(step + ": unknown step");
                return 1;
            }
            Console.WriteLine(Report(step));
            // Step clears quitAsked when it begins, so this sees only a quit asked during this
            // step. The remaining steps are then skipped and the exit code is still 0.
            if (UnityEngine.Application.quitAsked)
            {
                return 0;
            }
        }
        return 0;
    }

    /// <summary>
    /// Returns false only for a step that is not a pref, not escape, not a scene and not the name
    /// of an object carrying a script. A pref step returns early, so it runs no frame.
    /// </summary>
    public static bool Step(string step)
    {
        // These describe only the current step, so Report and a test's checks never see sounds or
        // requests left from an earlier step.
        UnityEngine.AudioSource.played.Clear();
        UnityEngine.Application.levelAsked = null;
        UnityEngine.Application.quitAsked = false;
        string[] pref = step.Split('=');
        int value;
        // The step must split into exactly two parts at '=' and the second part must parse as an
        // integer. For example times=2 saves 2 under times, while a=b falls through and is looked
        // up as a scene or button.
        if (pref.Length == 2 && int.TryParse(pref[1], out value))
        {
            UnityEngine.PlayerPrefs.SetInt(pref[0], value);
            return true;
        }
        if (step == "escape")
        {
            // Escape is down for exactly one frame, so only that frame's Update calls see
            // GetKeyDown. The frames that Settle runs afterwards see it released.
            UnityEngine.Input.keysDown.Add(UnityEngine.KeyCode.Escape);
            Frame();
            UnityEngine.Input.keysDown.Clear();
        }
        else if (!Load(step))
        {
            // The first match in creation order, whether or not it is active. A display such as
            // times has only a GUITexture, so a step with its name is unknown. A button in a
            // hidden window is found but does nothing, because Press and Frame skip inactive
            // objects.
            UnityEngine.GameObject button = UnityEngine.GameObject.scene.Find(o => o.name == step && o.GetComponent<UnityEngine.MonoBehaviour>() != null);
            if (button == null)
            {
                return false;
            }
            Press(button);
        }
        // Frames keep running until no clip is playing, so a sequence that a press starts finishes
        // before the line is printed.
        Settle();
        if (UnityEngine.Application.levelAsked != null)
        {
            // levelAsked is left set so that Report can name it. If the name is not a scene, Load
            // returns false and the current scene stays.
            Load(UnityEngine.Application.levelAsked);
        }
        return true;
    }

    /// <summary>
    /// Replaces the current scene with the named one and runs it until its clips are done. False
    /// for a name that is no scene.
    /// </summary>
    public static bool Load(string level)
    {
        if (!scenes.ContainsKey(level))
        {
            return false;
        }
        // The old scene's objects, its started set and its display list are all dropped together.
        // The new scene's scripts get Start on its first frame, and Report prints only the new
        // displays.
        UnityEngine.GameObject.scene.Clear();
        started.Clear();
        displays.Clear();
        scenes[level]();
        // At least one frame runs here, so every script on an active object has had Start and one
        // Update before the next step.
        Settle();
        return true;
    }

    /// <summary>
    /// On the desktop the mouse enters, is released and leaves; on Android a touch begins and ends
    /// on the button, one frame each.
    /// </summary>
    public static void Press(UnityEngine.GameObject button)
    {
        // On Android a touch is only placed in Input for one frame, and the button's active flag
        // is not checked here. Any effect comes from scripts that read Input during Frame, and
        // Frame updates only the scripts on active objects.
        if (UnityEngine.Application.platform == UnityEngine.RuntimePlatform.Android)
        {
            Touch(UnityEngine.TouchPhase.Began, Centre(button));
            Touch(UnityEngine.TouchPhase.Ended, Centre(button));
        }
        else if (button.active)
        {
            // The messages go straight to the first script on the button, in the order enter, up,
            // exit, with no frame between them. Hover effects therefore come and go within the
            // same step.
            foreach (string message in new[] { "OnMouseEnter", "OnMouseUp", "OnMouseExit" })
            {
                Send(button.GetComponent<UnityEngine.MonoBehaviour>(), message);
            }
        }
    }

    /// <summary>
    /// Returns the midpoint of the button's pixel inset. For the inset that Add gives the first
    /// object, (0, 60, 100, 50), the result is (50, 85). An object without a GUITexture makes this
    /// throw.
    /// </summary>
    public static UnityEngine.Vector2 Centre(UnityEngine.GameObject button)
    {
        UnityEngine.Rect inset = button.GetComponent<UnityEngine.GUITexture>().pixelInset;
        return new UnityEngine.Vector2 { x = inset.x + inset.width / 2, y = inset.y + inset.height / 2 };
    }

    public static void Touch(UnityEngine.TouchPhase phase, UnityEngine.Vector2 position)
    {
        UnityEngine.Input.touches.Add(new UnityEngine.Touch { phase = phase, position = position });
        Frame();
        // The touch is cleared after its frame, so later frames, including the ones Settle runs,
        // see no touch.
        UnityEngine.Input.touches.Clear();
    }

    /// <summary>
    /// Runs frames, at least one, until a frame ends with no clip playing.
    /// </summary>
    public static void Settle()
    {
        do
        {
            Frame();
        }
        while (UnityEngine.GameObject.scene.Any(o => o.GetComponents<UnityEngine.Animation>().Any(a => a.isPlaying)));
    }

    /// <summary>
    /// One frame. In this host a clip lasts one frame, so the clips playing end first; then Start
    /// runs on the scripts not started yet and Update on the scripts whose objects were active when
    /// the frame began.
    /// </summary>
    public static void Frame()
    {
        // The scripts are collected before anything runs. A script whose object gets activated
        // this frame waits until the next frame, and one whose object gets deactivated during this
        // frame still gets its Update.
        List<UnityEngine.MonoBehaviour> scripts = UnityEngine.GameObject.scene.Where(o => o.active).SelectMany(o => o.GetComponents<UnityEngine.MonoBehaviour>()).ToList();
        // Stopping every clip first models clips that last one frame. A script checking IsPlaying
        // sees last frame's clip as ended, and a clip it starts now is still playing when Settle
        // checks.
        foreach (UnityEngine.GameObject o in UnityEngine.GameObject.scene)
        {
            foreach (UnityEngine.Animation animation in o.GetComponents<UnityEngine.Animation>())
            {
                animation.Stop();
            }
        }
        // Every new script gets Start before any script gets Update. started.Add returns false for
        // a script that was already started.
        foreach (UnityEngine.MonoBehaviour script in scripts)
        {
            if (started.Add(script))
            {
                Send(script, "Start");
            }
        }
        foreach (UnityEngine.MonoBehaviour script in scripts)
        {
            Send(script, "Update");
        }
    }

    /// <summary>
    /// Calls the script's method of that name, if it has one, as the engine's messages do.
    /// </summary>
    public static void Send(UnityEngine.MonoBehaviour script, string message)
    {
        // GetMethod with only a name finds public methods only, so a non-public Start or Update is
        // never called. The method is invoked with no arguments.
        System.Reflection.MethodInfo method = script.GetType().GetMethod(message);
        if (method != null)
        {
            method.Invoke(script, null);
        }
    }

    public static string Report(string step)
    {
        // Report prints the active windows (objects named *_window), every saved pref sorted by
        // key, each active display with its text or texture, and this step's clips in play order.
        // The quit and level parts appear only when they are set.
        return step
            + " | windows: " + Join(UnityEngine.GameObject.scene.Where(o => o.active && o.name.EndsWith("_window")).Select(o => o.name))
            + " | prefs: " + Join(UnityEngine.PlayerPrefs.saved.Select(p => p.Key + "=" + p.Value))
            + " | shown: " + Join(displays.Where(o => o.active).Select(o => o.name + "=" + Shown(o)))
            + " | sounds: " + Join(UnityEngine.AudioSource.played)
            + (UnityEngine.Application.quitAsked ? " | quit" : "")
            + (UnityEngine.Application.levelAsked != null ? " | level: " + UnityEngine.Application.levelAsked : "");
    }

    private static string Join(IEnumerable<string> items)
    {
        // An empty list prints as -, so that every field always has a value.
        return items.Any() ? string.Join(" ", items) : "-";
    }

    private static string Shown(UnityEngine.GameObject display)
    {
        // Text takes precedence over a texture. An object with neither a GUIText nor a GUITexture
        // is read through its Renderer's material, which is how the ch_ models show their team,
        // and a missing texture prints as -.
        if (display.GetComponent<UnityEngine.GUIText>() != null)
        {
            return display.GetComponent<UnityEngine.GUIText>().text;
        }
        UnityEngine.Texture texture = display.GetComponent<UnityEngine.GUITexture>() != null
            ? display.GetComponent<UnityEngine.GUITexture>().texture
            : display.GetComponent<UnityEngine.Renderer>().material.mainTexture;
        return texture != null ? texture.name : "-";
    }

    /// <summary>
    /// An object with a GUITexture of its own, placed below the objects made before it so that no
    /// two rectangles overlap.
    /// </summary>
    private static UnityEngine.GameObject Add(string name, UnityEngine.GameObject parent)
    {
        // The constructor adds the object to the scene, so the count used below already includes
        // it.
        UnityEngine.GameObject o = new UnityEngine.GameObject(name);
        if (parent != null)
        {
            o.transform.parent = parent.transform;
        }
        // y is 60 times the scene's object count, and each rectangle is 100 by 50. Rectangles are
        // therefore 10 pixels apart and share x = 0. For example, the third object gets y = 180,
        // so a touch at its centre (50, 205) falls in no other rectangle.
        o.AddComponent<UnityEngine.GUITexture>().pixelInset = new UnityEngine.Rect { y = 60 * UnityEngine.GameObject.scene.Count, width = 100, height = 50 };
        return o;
    }

    private static UnityEngine.Texture2D[] Textures(params string[] names)
    {
        // Each call makes new Texture2D objects in the order given. Order matters to the scripts:
        // the tests expect index 0 to be the normal face and index 1 the hover or off face.
        return names.Select(name => new UnityEngine.Texture2D { name = name }).ToArray();
    }

    private static UnityEngine.AudioSource Sound(string name)
    {
        // The source has an object of its own with no GUITexture, so it is neither a button nor a
        // display.
        UnityEngine.AudioSource source = new UnityEngine.GameObject(name).AddComponent<UnityEngine.AudioSource>();
        source.clip = new UnityEngine.AudioClip { name = name };
        return source;
    }

    private static void MainMenu()
    {
        // Four windows are built, but only the main menu window is left active.
        UnityEngine.GameObject mainmenu = new UnityEngine.GameObject("mainmenu_window");
        UnityEngine.GameObject playmenu = new UnityEngine.GameObject("playmenu_window");
        UnityEngine.GameObject shop = new UnityEngine.GameObject("shop_window");
        UnityEngine.GameObject environment = new UnityEngine.GameObject("environment_window");
        // One click clip is shared by every button in this scene.
        UnityEngine.AudioClip click = new UnityEngine.AudioClip { name = "click" };
        // The three menu buttons differ only in btnType and their textures, and each one gets all
        // three windows it may switch between.
        foreach (string type in new[] { "play", "shop", "quit" })
        {
            UnityEngine.GameObject o = Add(type, mainmenu);
            o.AddComponent<UnityEngine.AudioSource>();
            btns_mainmenu button = o.AddComponent<btns_mainmenu>();
            button.btnType = type;
            button.btns_texture = Textures(type, type + "_hover");
            button.btns_gui = o.GetComponent<UnityEngine.GUITexture>();
            button.ButtonClickSound = click;
            button.mainmenu_window = mainmenu;
            button.playmenu_window = playmenu;
            button.shop_window = shop;
        }

        // sound sits under the main menu window and sound1 under the play menu window. Both get
        // textures with on at index 0 and off at index 1.
        UnityEngine.GameObject sound = Add("sound", mainmenu);
        sound.AddComponent<UnityEngine.AudioSource>();
        btns_sound toggle = sound.AddComponent<btns_sound>();
        toggle.btns_texture = Textures("sound_on", "sound_off");
        toggle.btns_gui = sound.GetComponent<UnityEngine.GUITexture>();
        toggle.ButtonClickSound = click;
        UnityEngine.GameObject sound1 = Add("sound1", playmenu);
        sound1.AddComponent<UnityEngine.AudioSource>();
        btns_sound1 toggle1 = sound1.AddComponent<btns_sound1>();
        toggle1.btns_texture = Textures("sound_on", "sound_off");
        toggle1.btns_gui = sound1.GetComponent<UnityEngine.GUITexture>();
        toggle1.ButtonClickSound = click;

        // points has a GUIText but no GUITexture, so it has no rectangle and is reported by its
        // text.
        UnityEngine.GameObject points = new UnityEngine.GameObject("points");
        points.transform.parent = shop.transform;
        points.AddComponent<UnityEngine.GUIText>();
        // None of these four names is a scene, so a step such as environment fails in Load and
        // then reaches this shop button.
        foreach (string level in new[] { "environment", "football", "shoes", "shirt" })
        {
            UnityEngine.GameObject o = Add(level, shop);
            o.AddComponent<UnityEngine.AudioSource>();
            btns_mshp button = o.AddComponent<btns_mshp>();
            button.levelToLoad = level;
            button.btns_texture = Textures(level, level + "_hover");
            button.btns_gui = o.GetComponent<UnityEngine.GUITexture>();
            button.ButtonClickSound = click;
            button.totalPoints = points.GetComponent<UnityEngine.GUIText>();
            button.mainmenu_window = mainmenu;
            button.other_window = environment;
            button.itsself_window = shop;
        }

        displays.AddRange(new[] { sound, sound1, points });
        // The windows are deactivated only after all their children exist. SetActiveRecursively
        // finds children by scanning the scene for objects parented to the window, so a child made
        // later would stay active.
        playmenu.SetActiveRecursively(false);
        shop.SetActiveRecursively(false);
        environment.SetActiveRecursively(false);
    }

    /// <summary>
    /// Each call builds one row: a display plus its two arrows. This scene has no windows, so its
    /// report lists none.
    /// </summary>
    private static void Settings()
    {
        UnityEngine.AudioSource click = Sound("click");
        Arrows("times", _setting.Times, Textures("times_0", "times_1", "times_2"), click);
        Arrows("mode", _setting.Mode, Textures("mode_0", "mode_1"), click);
        Arrows("speaker", _setting.Speaker, Textures("speaker_on", "speaker_off"), click);
    }

    /// <summary>
    /// A setting's display and its back and next arrows, which share the display and textures.
    /// </summary>
    private static void Arrows(string name, _setting setting, UnityEngine.Texture2D[] textures, UnityEngine.AudioSource click)
    {
        // The display has no script, so no step can press it. Only its two arrows, named name_back
        // and name_next, are buttons.
        UnityEngine.GameObject display = Add(name, null);
        displays.Add(display);
        foreach (Key key in new[] { Key.back, Key.next })
        {
            arrow_setting arrow = Add(name + "_" + key, null).AddComponent<arrow_setting>();
            arrow.btn = setting;
            arrow.keys = key;
            arrow.normal_texture = Textures("arrow")[0];
            arrow.selectr_texture = Textures("arrow_selected")[0];
            arrow.btn_sound = click;
            arrow.textures = textures;
            // Both arrows write to the display's GUITexture. This is why a test can read the
            // setting back with Texture(name).
            arrow.gui_texture = display.GetComponent<UnityEngine.GUITexture>();
        }
    }

    private static void Teams(bool tournament)
    {
        // 21 flags and 21 team textures, so the indices run from 0 to 20.
        UnityEngine.Texture2D[] flags = Textures(Enumerable.Range(0, 21).Select(i => "flag_" + i).ToArray());
        UnityEngine.Texture2D[] teams = Textures(Enumerable.Range(0, 21).Select(i => "team_" + i).ToArray());
        foreach (string model in new[] { "model_player", "model_opponent", "ch_player", "ch_oplayer" })
        {
            new UnityEngine.GameObject(model).AddComponent<UnityEngine.Animation>();
        }
        // GameObject.Find skips inactive objects, and these objects were just created active.
        UnityEngine.Renderer player = UnityEngine.GameObject.Find("ch_player").AddComponent<UnityEngine.Renderer>();
        UnityEngine.Renderer opponent = UnityEngine.GameObject.Find("ch_oplayer").AddComponent<UnityEngine.Renderer>();
        UnityEngine.AudioSource click = Sound("click");
        UnityEngine.AudioSource music = Sound("music");
        UnityEngine.GameObject playerFlag = Add("player_flag", null);
        UnityEngine.GameObject opponentFlag = Add("opponent_flag", null);
        // The flags are reported by their GUITexture, and the ch_ models by their Renderer's main
        // texture.
        displays.AddRange(new[] { playerFlag, player.gameObject, opponentFlag, opponent.gameObject });

        // The local function captures the click and music sources, both renderers, both texture
        // arrays and the tournament flag, so all four arrows share them.
        void Arrow(string name, Arrow_ kind, UnityEngine.GameObject flag)
        {
            arrow_football arrow = Add(name, null).AddComponent<arrow_football>();
            arrow.btn = kind;
            arrow.normal_texture = Textures("arrow")[0];
            arrow.selectr_texture = Textures("arrow_selected")[0];
            arrow.btn_sound = click;
            arrow.as_Music = music;
            arrow.gui_Flag = flag.GetComponent<UnityEngine.GUITexture>();
            arrow.tex_Flag = flags;
            arrow.player_rendr = player;
            arrow.oplayer_rendr = opponent;
            arrow.players_tex = teams;
            arrow.is_tounament = tournament;
        }
        // The two arrows of a side share one flag display, and each arrow has its own rectangle.
        Arrow("player_back", Arrow_.back_player, playerFlag);
        Arrow("player_next", Arrow_.next_player, playerFlag);
        Arrow("opponent_back", Arrow_.back_oplayer, opponentFlag);
        Arrow("opponent_next", Arrow_.next_oplayer, opponentFlag);
    }
}
