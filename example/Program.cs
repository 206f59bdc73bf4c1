// The start: it does the engine's part and no more. It lists the build's scenes and builds each scene's
// objects in code, as the editor would have placed them, loads scene 0, then reads what a player does
// from standard input, one command a line, and runs one frame after each.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Start();
        string line;
        // Stops at the end of input or once Application.Quit has set Engine.quit; each line read
        // becomes one command, and that command runs one frame.
        while (!Engine.quit && (line = Console.ReadLine()) != null)
            Command(line);
    }

    public static void Start()
    {
        // The order of this list is the build order, so the index given to SceneManager.LoadScene
        // picks an entry here: 4 builds City, and 3 builds an empty scene. Clearing first keeps a
        // second call from appending a second copy of each scene.
        Engine.scenes.Clear();
        Engine.scenes.Add(("LoadingScene", () => Add<LoadingScene>("LoadingScene")));
        Engine.scenes.Add(("MainMenu", MainMenu));
        Engine.scenes.Add(("MilitaryBase", MilitaryBase));
        Engine.scenes.Add(("Survival", () => { }));
        Engine.scenes.Add(("City", City));
        Application.identifier = "com.example.shooter";
        Engine.quit = false;
        // This only marks scene 0. Run(0.1f) makes round(0.1 / 0.02) = 5 frames: the scene is
        // built at the end of frame 1, and its scripts get Awake, Start and Update from frame 2
        // on, all before the first command is read.
        SceneManager.LoadScene(0);
        Engine.Run(0.1f);
    }

    public static void Command(string line)
    {
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A blank or all-space line returns before the echo, so it runs no frame.
        if (words.Length == 0)
            return;
        Console.WriteLine("> " + line);
        // The invariant culture reads "0.5" the same under every locale. A missing word throws
        // IndexOutOfRangeException and a word that is not a number throws FormatException; the
        // catch below turns both into the usage line.
        float Number(int i) => float.Parse(words[i], CultureInfo.InvariantCulture);
        try
        {
            // The five built-in words are tested first, so a script method named escape, wait,
            // show, slider or move can't be reached through Call.
            if (words[0] == "escape")
                Engine.ReleaseKey(KeyCode.Escape);
            else if (words[0] == "wait")
                Engine.Run(Number(1));
            else if (words[0] == "show")
                Show();
            else if (words[0] == "slider" || words[0] == "move")
            {
                // Only live, active objects are searched, and the first one with that name in
                // creation order is taken.
                var target = Engine.Live.FirstOrDefault(o => o.name == words[1] && o.activeInHierarchy);
                if (!target)
                    Console.WriteLine("No active object named " + words[1]);
                else if (words[0] == "move")
                    target.transform.position = new Vector3(Number(2), Number(3), Number(4));
                else if (target.GetComponent<Slider>() is Slider slider)
                    slider.value = Number(2);
                else
                    Console.WriteLine(words[1] + " is no slider");
            }
            else
                Call(words[0], words.Length > 1 ? int.Parse(words[1]) : 0);
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            Console.WriteLine("Commands: NAME [number], escape, slider OBJECT VALUE, move OBJECT X Y Z, wait SECONDS, show");
        }
        // Every non-blank line runs exactly one frame, even after an error. An escape released by
        // this line is therefore seen by GetKeyUp during this frame and cleared at its end.
        Engine.Frame();
    }

    // As a button wired to the method would, on the active component that has it.
    static void Call(string method, int argument)
    {
        // Active objects are searched in creation order and their scripts in the order they were
        // added. DeclaredOnly means only methods of the script's own class match, so a name such
        // as Invoke or print never reaches the MonoBehaviour base.
        foreach (var script in Engine.Live.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList())
        {
            var found = script.GetType().GetMethod(method, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly);
            if (found == null)
                continue;
            try
            {
                // A method with no parameters is invoked with none; any other gets the one int.
                // For example, "MissionSpecificButtonCode 3" passes 3.
                found.Invoke(script, found.GetParameters().Length == 0 ? null : new object[] { argument });
            }
            catch (TargetInvocationException e)
            {
                // An exception thrown inside the game's method is logged, as the engine would, and
                // the command still counts as handled.
                Debug.LogError(e.InnerException);
            }
            // Only the first match is called, even if other active scripts declare the same
            // method.
            return;
        }
        Console.WriteLine("No active object has a method " + method);
    }

    static void Show()
    {
        Console.WriteLine($"Scene {SceneManager.GetActiveScene().buildIndex}, time scale {Time.timeScale}, volume {AudioListener.volume}");
        foreach (var o in Engine.Live.Where(o => o.activeInHierarchy))
        {
            var text = o.GetComponent<Text>();
            var slider = o.GetComponent<Slider>();
            var button = o.GetComponent<Button>();
            // For each object, the line shows its text in quotes, its slider value, whether its
            // button is clickable, and its position, but the position only when it is not at the
            // origin.
            Console.WriteLine("  " + o.name
                + (text ? $" \"{text.text}\"" : "")
                + (slider ? " slider " + slider.value : "")
                + (button ? button.interactable ? " clickable" : " locked" : "")
                + (o.transform.position.magnitude > 0 ? " at " + o.transform.position : ""));
        }
        // The keys come out sorted, since the store is a SortedDictionary.
        Console.WriteLine("  PlayerPrefs: " + string.Join(", ", PlayerPrefs.saved.Select(p => p.Key + "=" + p.Value)));
    }

    static void MainMenu()
    {
        // The named fields start hidden, and every other GameObject field of the manager starts
        // shown.
        var m = Script<MainMenuManager>("NextBtn", "BuyBtn", "SelectButton", "LoadingScreen", "QuitPanel");
        // Seven panels are made, with only Panel0 shown at the start.
        m.Panels = Many(7, i => Obj("Panel" + i, i == 0));
        m.Bars.AddComponent<Image>();
        // These are children of panel 1, so they count as active only while that panel is shown.
        m.GunsStatus = Many(5, i => Obj("GunStatus" + i, true, m.Panels[1].transform));
        m.BuyBtn.transform.parent = m.SelectButton.transform.parent = m.Panels[1].transform;
        // The float from the slider is dropped; each listener calls the manager's method, which
        // reads the slider itself.
        m.SettingAudioSlider.onValueChanged.AddListener(value => m.AudioListenerValue());
        m.SettingSensSlider.onValueChanged.AddListener(value => m.SensListenerValue());
        // There are twenty mission entries under panel 3 and twenty city ones under panel 6, and
        // each entry gets a Button the manager can lock or unlock.
        m.missionTexts = Many(20, i => Obj("Mission" + i, true, m.Panels[3].transform));
        m.buttons_m = m.missionTexts.Select(t => t.AddComponent<Button>()).ToArray();
        m.missionTexts_city = Many(20, i => Obj("CityMission" + i, true, m.Panels[6].transform));
        m.buttons_city_m = m.missionTexts_city.Select(t => t.AddComponent<Button>()).ToArray();
        // The field is non-public, so it is set through reflection. Its script sits on QuitPanel
        // itself, which starts hidden, so its Awake and Start wait until the panel is shown.
        typeof(QuitApplication).GetField("quitPanel", BindingFlags.NonPublic | BindingFlags.Instance)
            .SetValue(m.QuitPanel.AddComponent<QuitApplication>(), m.QuitPanel);
        var popup = Add<CLOSETHIS>("Popup");
        Obj("PopupText", true, popup.transform).AddComponent<Text>().text = "Welcome";
        Add<AdsManager>("AdsManager");
    }

    static void MilitaryBase()
    {
        var m = Level<LevelManager>();
        // With i running from 0 to 6, this shows panels 3, 5 and 6 and hides 0, 1, 2 and 4.
        m.LevelPanels = Many(7, i => Obj("Panel" + i, i == 3 || i > 4));
        m.m_levels = Levels();
        var marker = Add<HeadShot>("HeadShot");
        marker.speed = 2;
        marker.transform.position = new Vector3(0, 2, 20);
    }

    static void City()
    {
        var m = Level<Level1Manager1>();
        m.Level1Panels = Many(7, i => Obj("Panel" + i, i == 3 || i > 4));
        m.m_Level1s = Levels();
        // Each person is placed at its first waypoint and is given the whole list to walk.
        Person("Person1", At("Waypoint1a", 0, 0, 0), At("Waypoint1b", 20, 0, 0), At("Waypoint1c", 80, 0, 0), At("Waypoint1d", 100, 0, 0));
        Person("Person2", At("Waypoint2a", -40, 0, 0), At("Waypoint2b", -40, 0, 20), At("Waypoint2c", -30, 0, 20));
        var enemy = At("Enemy", 200, 0, 0);
        enemy.gameObject.AddComponent<CharacterDamage>();
        // The child's position is set after its parent, so it lands at (200, 1, 0) world, one unit
        // above the enemy.
        At("EnemyBody", 200, 1, 0, enemy).gameObject.AddComponent<Collider>();
        var zone = At("KillZone", 300, 0, 0).gameObject;
        zone.AddComponent<CollisionDetection>();
        var trigger = zone.AddComponent<Collider>();
        trigger.isTrigger = true;
        // The zone fires for anything whose center comes within 5 plus that collider's radius: for
        // the player, whose radius is 1, that is within 6 units of (300, 0, 0).
        trigger.radius = 5;
    }

    // What the two level scenes share: the manager with its texts, sliders and objects, the player, the
    // weapon and the ad wrappers.
    static T Level<T>() where T : MonoBehaviour
    {
        // dynamic lets the same field names serve both managers this is called with; each name is
        // looked up at run time.
        dynamic m = Script<T>("Logic", "RateUsPanel", "RevivePanel", "settingPanel");
        GameObject player = m.Player;
        // The tag lets GameObject.FindGameObjectWithTag("Player") find this object, and the
        // radius-1 collider lets it set off triggers.
        player.tag = "Player";
        player.AddComponent<Collider>().radius = 1;
        m.play = player.AddComponent<FPSPlayer>();
        m.mouselook = player.AddComponent<SmoothMouseLook>();
        m.Missions = Many(20, i => "Mission " + i + ": clear the area");
        var weapon = Obj("Weapon");
        // The chained assignment stores the new WeaponScript in WeaponSystemControll.WeaponScript
        // and also keeps it as holder.
        var holder = weapon.AddComponent<WeaponSystemControll>().WeaponScript = weapon.AddComponent<WeaponScript>();
        holder.CurrentWeaponBehaviorComponent = weapon.AddComponent<WeaponBehavior>();
        holder.CurrentWeaponBehaviorComponent.bulletsLeft = 30;
        holder.CurrentWeaponBehaviorComponent.ammo = 90;
        Add<AdsManager>("AdsManager");
        Add<InterstitialAdScene>("InterstitialAdScene");
        Add<AplovinAd>("AplovinAd").fpsMainPlayer = player;
        return m;
    }

    /// <summary>
    /// Each level object starts hidden, with its spawn point as a child at (i, 0, -100). Enemies
    /// cycle as 1 + i % 3: level 0 has 1, level 2 has 3, and level 3 has 1 again.
    /// </summary>
    static Level[] Levels() => Many(20, i =>
    {
        var level = Obj("Level" + i, false);
        return new Level
        {
            Level_Name = level.name,
            Level_Object = level,
            Player_Postion = At("Spawn" + i, i, 0, -100, level.transform),
            No_of_Enemies = 1 + i % 3,
            Level_Number = i
        };
    });

    static void Person(string name, params Transform[] wayPoints)
    {
        // The person starts on the ground under its first waypoint, using only that waypoint's x
        // and z.
        var person = At(name, wayPoints[0].position.x, 0, wayPoints[0].position.z).gameObject;
        person.AddComponent<Animator>();
        person.AddComponent<NavMeshAgent>();
        person.AddComponent<CrowndMovement>().wayPoints = wayPoints;
    }

    // The script's own object, and one object for each of its public GameObject and UI fields, named
    // after the field and hidden where the scene starts it hidden.
    static T Script<T>(params string[] hidden) where T : MonoBehaviour
    {
        // The script's object is named after its type, for example "MainMenuManager".
        var script = Add<T>(typeof(T).Name);
        // Public GameObject fields each get a new object named after the field. Non-array fields
        // of a UnityEngine.UI type get an object carrying that component. Fields of any other type
        // are left for the caller to fill.
        foreach (var field in typeof(T).GetFields(BindingFlags.Public | BindingFlags.Instance))
            if (field.FieldType == typeof(GameObject))
                field.SetValue(script, Obj(field.Name, !hidden.Contains(field.Name)));
            else if (field.FieldType.Namespace == "UnityEngine.UI" && !field.FieldType.IsArray)
                field.SetValue(script, Obj(field.Name).AddComponent(field.FieldType));
        return script;
    }

    /// <summary>
    /// make is called with 0 to count - 1 in that order, and the results are kept in the same
    /// order.
    /// </summary>
    static T[] Many<T>(int count, Func<int, T> make) => Enumerable.Range(0, count).Select(make).ToArray();

    static T Add<T>(string name) where T : Component => Obj(name).AddComponent<T>();

    static GameObject Obj(string name, bool active = true, Transform parent = null)
    {
        var o = new GameObject(name);
        // A hidden object's scripts don't wake until it, and every parent above it, is shown.
        o.SetActive(active);
        o.transform.parent = parent;
        return o;
    }

    static Transform At(string name, float x, float y, float z, Transform parent = null)
    {
        // The parent is set before the position, so x, y and z are world coordinates.
        var t = Obj(name, true, parent).transform;
        t.position = new Vector3(x, y, z);
        return t;
    }
}
