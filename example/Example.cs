// The start: builds the scenes in code, runs frames and turns typed commands into clicks.
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;

public static class Example
{
    public static TMP_Text counter;
    public static GameObject ship, sun, button, items;
    public static SpriteRenderer shipGfx;
    public static AudioMixer mixer;
    public static Animator gameOver, upgradeRegion;

    public static void Main()
    {
        Console.WriteLine(Setup());
        for (string line; (line = Console.ReadLine()) != null;)
            Console.WriteLine(Run(line));
    }

    public static string Setup()
    {
        SceneManager.scenes = new List<Action> { () => new GameObject("StartMenu").AddComponent<StartMenuManager>(), Game };
        SceneManager.LoadSceneAsync(0);
        return Run("wait 0");
    }

    public static string Run(string line)
    {
        // The appended empty word makes w[1] exist for one-word commands; it fails to parse, so n
        // falls back to 1: "tap" taps once, while "wait 0.5" gives n 0.5.
        var w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries).Append("").ToArray();
        bool game = SceneManager.GetActiveScene().buildIndex == 1;
        float n = float.TryParse(w[1], out var k) ? k : 1;
        // Item rows as they stand before this command, so "buy n" picks the nth row of the last
        // report, counted from 1; a fractional n is cut down by the int cast.
        var shown = game ? items.transform.Cast<Transform>().ToList() : null;
        (Action click, float frames) = (w[0], game) switch
        {
            ("start", false) => (GameObject.FindObjectsOfType<StartMenuManager>()[0].StartGame, 1),
            ("tap", true) => (GameManager.instance.RaiseClickCounter, n),
            ("wait", _) => (() => { }, n * 60),
            ("upgrades", true) when button.activeSelf => (GameManager.instance.OpenUpgradeMenu, 1),
            ("buy", true) when n >= 1 && n <= shown.Count => (shown[(int)n - 1].gameObject.GetComponent<UpgradeItem>().BuyUpgrade, 1),
            ("close", true) when !button.activeSelf => (GameManager.instance.CloseUpgradeMenu, 1),
            ("restart", true) => (GameManager.instance.RestartScene, 1),
            _ => ((Action)null, 0f)
        };
        // Unknown words, and commands not allowed in the current state such as close while the
        // menu button shows, end here without running a frame.
        if (click == null)
            return "commands: start, tap [n], wait <seconds>, upgrades, buy <n>, close, restart";
        // frames is a float, so a part frame rounds up: "wait 0.04" is 2.4 frames and runs 3. "tap
        // n" calls the action before each of n frames.
        for (int i = 0; i < frames; i++)
        {
            click();
            Engine.Frame();
        }
        // The engine's == also counts a destroyed object as null, so after the game scene is
        // unloaded this holds even though the field keeps its old reference.
        if (counter == null)
            return "start menu";
        mixer.GetFloat("Pitch", out var pitch);
        var t = ship.transform;
        // Each item row becomes the texts of its children joined by spaces, such as "Tugboat 10",
        // and the rows are joined by commas.
        var texts = items.transform.Cast<Transform>().Select(i => string.Join(" ", i.Cast<Transform>().Select(c => c.gameObject.GetComponent<TMP_Text>().text)));
        return $"counter {counter.text}, y {t.position.y:F3}, tilt {t.rotation.eulerAngles.z:F0}, pitch {pitch:F2}, sun {sun.transform.localScale.x:F2},"
            + $" sprite {shipGfx.sprite.name}, bubbles {Count("Bubble")}, splashes {Count("Splash")}, game over {gameOver.GetBool("GameOver")},"
            + $" menu button {button.activeSelf}, items: {string.Join(", ", texts)}";
    }

    /// <summary>
    /// Counts only copies, since Instantiate adds (Clone) to the name; the originals named Bubble
    /// and Splash are not counted.
    /// </summary>
    static int Count(string name) => GameObject.FindObjectsOfType<GameObject>().Count(g => g.name == name + "(Clone)");

    // Sets fields by name, as Unity's serializer does.
    static T Set<T>(T target, params object[] namesAndValues)
    {
        // Arguments come in name, value pairs; a name that T lacks makes GetField return null and
        // SetValue throw.
        for (int i = 0; i < namesAndValues.Length; i += 2)
            typeof(T).GetField((string)namesAndValues[i], UnityEngine.Object.all).SetValue(target, namesAndValues[i + 1]);
        return target;
    }

    static GameObject Child(GameObject parent, string name)
    {
        var child = new GameObject(name);
        // Going through the parent setter also lists the child under the parent, so it is
        // enumerated, copied and destroyed with it.
        child.transform.parent = parent.transform;
        return child;
    }

    static UpgradeObject Upgrade(string name, int price, UpgradeType type) => Set(ScriptableObject.CreateInstance<UpgradeObject>(),
        "upgradeName", name, "upgradePrice", price, "upgradeType", type, "sprite", new Sprite { name = name });

    static void Game()
    {
        counter = new GameObject("Counter").AddComponent<TMP_Text>();
        ship = new GameObject("Ship");
        shipGfx = Child(ship, "ShipGfx").AddComponent<SpriteRenderer>();
        shipGfx.sprite = new Sprite { name = "Rowboat" };
        var splashPos = Child(ship, "SplashPos");
        splashPos.transform.position = new Vector3(1, -0.5f, 0);
        mixer = new AudioMixer();
        gameOver = new GameObject("GameOver").AddComponent<Animator>();
        upgradeRegion = new GameObject("UpgradeRegion").AddComponent<Animator>();
        sun = new GameObject("Sun");
        button = new GameObject("UpgradeMenuButton");
        items = new GameObject("Items");
        var menu = new GameObject("UpgradeMenu");
        var item = new GameObject("Item");
        Set(item.AddComponent<UpgradeItem>(), "upgradeName", Child(item, "Name").AddComponent<TMP_Text>(), "priceText", Child(item, "Price").AddComponent<TMP_Text>());
        Set(menu.AddComponent<UpgradePopulator>(), "upgradePrefab", item, "upgradeContainer", items, "upgradeList",
            new List<UpgradeObject> { Upgrade("Tugboat", 10, UpgradeType.Ship), Upgrade("Float", 20, UpgradeType.Float), Upgrade("Shanty", 30, UpgradeType.Bgm) });
        // AddComponent runs Awake before Set assigns these fields, so the manager sees them only
        // from Start on, in the next Engine.Frame.
        Set(new GameObject("GameManager").AddComponent<GameManager>(), "clickCounterText", counter, "ship", ship, "shipGfx", shipGfx.gameObject, "mixer", mixer,
            "gameOverAnimator", gameOver, "sea", new GameObject("Sea"), "splashPos", splashPos, "splashParticle", new GameObject("Splash"),
            "bubbleParticle", new GameObject("Bubble"), "sunObject", sun, "upgradeMenuButton", button, "upgradeMenuAnimator", upgradeRegion,
            "upgradeMenu", menu, "upgradeItemsContainer", items);
    }
}
