// The start: does the Unity host's part for the game and no more. It registers the scenes, built in
// code as the scene files would hold them (blank placeholder sprites and clips, named after what
// they show or play), loads the first, then reads commands, runs frames and prints the screen.
using System;
using System.Linq;
using System.Reflection;
using System.Text;
using Pathfinding;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public static class Program
{
    /// <summary>Arguments: none, `mobile [Fixed|Floating|Dynamic]`, or `joystick Fixed|Floating|Dynamic`.</summary>
    public static void Main(string[] args)
    {
        string mode = args.Length > 0 ? args[0] : "";
        UnityEngine.Random.InitState(1);
        Scenes.Register(mode == "mobile", args.Length > 1 ? Enum.Parse<JoystickType>(args[1], true) : JoystickType.Fixed);
        Engine.Load(mode == "joystick" ? Scenes.JoystickScene : 0);
        Scenes.FirstFrame();
        Console.WriteLine(Screen());
        string line;
        while (!Engine.Quit && (line = Console.ReadLine()) != null)
        {
            try { Do(line); }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is IndexOutOfRangeException)
            {
                Console.WriteLine("? hold KEY... N | press KEY | click NAME | touch X Y | drag X Y | release | wait N");
            }
            Console.WriteLine(Screen());
        }
    }

    public static void Do(string line)
    {
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0) return;
        Joystick stick = Object.FindObjectOfType<Joystick>();
        switch (w[0])
        {
            case "hold":
                KeyCode[] keys = w.Skip(1).SkipLast(1).Select(k => Enum.Parse<KeyCode>(k, true)).ToArray();
                int frames = int.Parse(w[^1]);
                foreach (KeyCode k in keys) Input.Hold(k);
                Engine.Run(frames);
                foreach (KeyCode k in keys) Input.Release(k);
                break;
            case "press":
                Input.Press(Enum.Parse<KeyCode>(w[1], true));
                Engine.Run(1);
                break;
            case "click":
                Button button = Object.FindObjectsOfType<Button>().FirstOrDefault(b => b.gameObject.name == w[1]);
                if (button) Engine.Run(1, () => button.onClick?.Invoke());
                else Console.WriteLine("no button " + w[1] + " on screen");
                break;
            case "touch":
            case "drag":
            case "release":
                if (!stick) { Console.WriteLine("no stick on screen"); break; }
                PointerEventData pointer = new PointerEventData();
                if (w[0] != "release") pointer.position = new Vector2(float.Parse(w[1]), float.Parse(w[2]));
                Engine.Run(1, w[0] == "touch" ? () => stick.OnPointerDown(pointer) : w[0] == "drag" ? () => stick.OnDrag(pointer) : () => stick.OnPointerUp(pointer));
                break;
            case "wait":
                Engine.Run(int.Parse(w[1]));
                break;
            default:
                throw new FormatException();
        }
        Scenes.FirstFrame();
    }

    /// <summary>What the screen shows: sprites, texts, sliders, buttons, and the clips played since the last screen.</summary>
    public static string Screen()
    {
        StringBuilder s = new StringBuilder($"-- scene {SceneManager.GetActiveScene().buildIndex}, time {Time.time:F2}\n");
        foreach (SpriteRenderer r in Object.FindObjectsOfType<SpriteRenderer>())
            s.Append($"{r.gameObject.name} {r.transform.position} {r.sprite?.name}{(r.flipX ? " flipped" : "")}\n");
        foreach (Text t in Object.FindObjectsOfType<Text>()) s.Append($"{t.gameObject.name}: \"{t.text}\"\n");
        foreach (Slider b in Object.FindObjectsOfType<Slider>()) s.Append($"{b.gameObject.name}: {b.value}/{b.maxValue}\n");
        s.Append("buttons: " + string.Join(", ", Object.FindObjectsOfType<Button>().Select(b => b.gameObject.name)) + "\n");
        s.Append("played: " + string.Join(", ", Engine.Played.Select(c => c.name)));
        Engine.Played.Clear();
        return s.ToString();
    }
}

/// <summary>The scenes: 0 main menu, 1 arena, 2 the joystick scene.</summary>
public static class Scenes
{
    public const int JoystickScene = 2;
    public static readonly Vector2 StickCentre = new Vector2(150, 150);
    static bool loaded;

    public static void Register(bool mobile, JoystickType stick)
    {
        Engine.Reset();
        Engine.Scenes[0] = () => { loaded = true; MainMenu(); };
        Engine.Scenes[1] = () => { loaded = true; Arena(mobile, stick); };
        Engine.Scenes[JoystickScene] = () => { loaded = true; Joysticks(stick); };
    }

    /// <summary>A scene that was just loaded runs its first frame before it is shown, as in Unity.</summary>
    public static void FirstFrame()
    {
        if (loaded) Engine.Run(1);
        loaded = false;
    }

    static void MainMenu()
    {
        Menu menu = new GameObject("Menu").AddComponent<Menu>();
        Button("Play").onClick = menu.LoadScene;
        Button("Exit").onClick = menu.Exit;
    }

    static void Arena(bool mobile, JoystickType stick)
    {
        GameObject player = Make("Player", Vector3.zero, null, "player idle 0");
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<CircleCollider2D>().radius = 0.4f;
        player.AddComponent<PlayerLocation>();
        Movment movment = player.AddComponent<Movment>();
        movment.oa = Animate(player, Anim("player idle", 4), Anim("player run", 6), Anim("player attack A", 4, false, 0), Anim("player attack B", 4, false, 0));
        movment.Mobile = mobile;

        GameObject view = Make("Camera", new Vector3(0, 0, -10));
        view.AddComponent<Camera>();
        DalredorCamera follow = view.AddComponent<DalredorCamera>();
        follow.pos = player.transform;
        follow.offest = new Vector3(0, 0, -10);
        follow.FollowSpeed = 5;

        Status status = new GameObject("Status").AddComponent<Status>();
        status.Player = player;
        status.Xtext = Label("XP");
        status.Ktext = Label("Keys");
        status.HealthSlider = new GameObject("Health").AddComponent<Slider>();
        status.Deadscreen = new GameObject("Deadscreen");
        Label("Death", status.Deadscreen.transform).text = "You died";
        Button("Retry", status.Deadscreen.transform).onClick = status.Rerty;
        Button("MainMenu", status.Deadscreen.transform).onClick = status.MainMenu;
        status.Deadscreen.SetActive(false);

        foreach (Vector3 at in new[] { new Vector3(-8, 6, 0), new Vector3(8, 6, 0), new Vector3(4, -8, 0) })
            Make("Spawn", at).tag = "Spawn";
        Spawner spawner = new GameObject("Spawner").AddComponent<Spawner>();
        spawner.Enemy = new[] { Enemy(player.transform) };
        spawner.ROUND = Label("Round");
        spawner.NEXT = Label("Next");
        spawner.Slider = new GameObject("Kills").AddComponent<Slider>();
        spawner.AS = spawner.gameObject.AddComponent<AudioSource>();
        spawner.RoundFinish = new AudioClip { name = "round finish" };

        Chest("XP chest", new Vector3(0, 2, 0), global::Chest.AwardType.XP, 17, "xp");
        Chest("Key chest", new Vector3(0, -2, 0), global::Chest.AwardType.Key, 1, "key");

        GameObject doorObject = Make("Door", new Vector3(4, 0, 0), null, "door");
        doorObject.AddComponent<AudioSource>();
        Make("Door leaf", Vector3.zero, doorObject.transform).AddComponent<Animator>();
        Door door = doorObject.AddComponent<Door>();
        door.Outline = Make("Door outline", Vector3.zero, doorObject.transform, "door outline").GetComponent<SpriteRenderer>();
        door.OpenC = new AudioClip { name = "door open" };

        KeyShop keyShop = Make("KeyShop", new Vector3(-4, 2, 0), null, "key shop").AddComponent<KeyShop>();
        keyShop.shadow = Make("KeyShop shadow", Vector3.zero, keyShop.transform, "shop shadow");
        keyShop.Key = Popup("key");
        hpshop hpShop = Make("HpShop", new Vector3(-4, -2, 0), null, "hp shop").AddComponent<hpshop>();
        hpShop.shadow = Make("HpShop shadow", Vector3.zero, hpShop.transform, "shop shadow");
        hpShop.Key = Popup("heart");

        PauseMenu pause = new GameObject("PauseMenu").AddComponent<PauseMenu>();
        pause.UI = new GameObject("PauseUI");
        Label("Paused", pause.UI.transform).text = "Paused";
        Button("Resume", pause.UI.transform).onClick = pause.UnPause;
        pause.UI.SetActive(false);
        Button("Pause").onClick = pause.Pause;

        Joystick joystick = stick == JoystickType.Floating ? Stick<FloatingJoystick>()
            : stick == JoystickType.Dynamic ? Stick<DynamicJoystick>() : Stick<FixedJoystick>();
        movment.joystick = joystick.handle;
        Button use = Button("Use");
        use.onClick = use.gameObject.AddComponent<Use>().UseFunc;
        Button attack = Button("Attack");
        attack.onClick = attack.gameObject.AddComponent<Attack>().Atk;
    }

    static GameObject Enemy(Transform player)
    {
        GameObject enemy = Engine.Prefab("Enemy");
        SpriteRenderer sprite = enemy.AddComponent<SpriteRenderer>();
        AI ai = enemy.AddComponent<AI>();
        ai.sr = sprite;
        ai.OA = Animate(enemy, Anim("enemy idle", 4), Anim("enemy walk", 6), Anim("enemy attack", 4, false));
        ai.path = enemy.AddComponent<AIPath>();
        ai.path.target = player;
        ai.health = 3;
        ai.XP = Popup("xp");
        ai.Blood = Popup("blood");
        ai.DamageSounds = new[] { new AudioClip { name = "hit 1" }, new AudioClip { name = "hit 2" } };
        ai.AS = enemy.AddComponent<AudioSource>();
        enemy.AddComponent<CircleCollider2D>().radius = 0.4f;

        GameObject stopper = Make("Stopper", Vector3.zero, enemy.transform);
        CircleCollider2D reach = stopper.AddComponent<CircleCollider2D>();
        reach.isTrigger = true;
        reach.radius = 0.4f;
        reach.offset = new Vector2(0.8f, 0);
        stopper.AddComponent<Stopper>();

        GameObject kicker = Make("Kicker", Vector3.zero, enemy.transform);
        CircleCollider2D around = kicker.AddComponent<CircleCollider2D>();
        around.isTrigger = true;
        around.radius = 0.5f;
        kicker.AddComponent<Kicker>();
        return enemy;
    }

    static void Chest(string name, Vector3 at, Chest.AwardType type, int amount, string award)
    {
        GameObject g = Make(name, at, null, "chest closed 0");
        Chest chest = g.AddComponent<Chest>();
        chest.AO = Animate(g, Anim("chest closed", 1), Anim("chest open", 4, false));
        chest.Outline = Make(name + " outline", Vector3.zero, g.transform, "chest outline").GetComponent<SpriteRenderer>();
        chest.awardType = type;
        chest.Amount = amount;
        chest.Award = Popup(award);
        chest.Particals = Popup("sparkles");
    }

    static void Joysticks(JoystickType type)
    {
        VariableJoystick joystick = Stick<VariableJoystick>();
        joystick.joystickType = type;
        GameObject ball = Make("Ball", Vector3.zero, null, "ball");
        JoystickPlayerExample push = ball.AddComponent<JoystickPlayerExample>();
        push.rb = ball.AddComponent<Rigidbody>();
        push.speed = 10;
        push.variableJoystick = joystick;
    }

    /// <summary>The stick's area centred at StickCentre on screen, a background of radius 100 and its handle.</summary>
    static T Stick<T>() where T : Joystick, new()
    {
        GameObject area = new GameObject("Stick");
        area.AddComponent<RectTransform>().anchoredPosition = StickCentre;
        RectTransform background = Make("Stick background", Vector3.zero, area.transform, "stick background").AddComponent<RectTransform>();
        background.sizeDelta = new Vector2(200, 200);
        T joystick = area.AddComponent<T>();
        typeof(Joystick).GetField("background", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(joystick, background);
        joystick.handle = Make("Stick handle", Vector3.zero, background.transform, "stick handle").AddComponent<RectTransform>();
        return joystick;
    }

    static GameObject Make(string name, Vector3 at, Transform parent = null, string sprite = null)
    {
        GameObject g = new GameObject(name);
        g.transform.parent = parent;
        g.transform.localPosition = at;
        if (sprite != null) g.AddComponent<SpriteRenderer>().sprite = new Sprite { name = sprite };
        return g;
    }

    static GameObject Popup(string sprite)
    {
        GameObject g = Engine.Prefab(sprite);
        g.AddComponent<SpriteRenderer>().sprite = new Sprite { name = sprite };
        return g;
    }

    static Text Label(string name, Transform parent = null)
    {
        return Make(name, Vector3.zero, parent).AddComponent<Text>();
    }

    static Button Button(string name, Transform parent = null)
    {
        return Make(name, Vector3.zero, parent).AddComponent<Button>();
    }

    static Animations Anim(string name, int frames, bool loop = true, int link = -1)
    {
        return new Animations
        {
            Frames = Enumerable.Range(0, frames).Select(i => new Sprite { name = name + " " + i }).ToArray(),
            FramePerSecond = 0.1f,
            loop = loop,
            Canlink = link >= 0,
            link = link,
        };
    }

    static DalredorAnimator Animate(GameObject g, params Animations[] animations)
    {
        DalredorAnimator animator = g.AddComponent<DalredorAnimator>();
        animator.animations = animations;
        animator.sprite = g.GetComponent<SpriteRenderer>();
        return animator;
    }
}
