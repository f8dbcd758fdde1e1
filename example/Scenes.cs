/*
 * Hooked to SceneManager.sceneLoaded, Build creates a scene's objects from nothing by switching on
 * its name. Init gets a camera and a Root that holds Initialization and a MachineConfiguration
 * built from the static tables below. Menu and Main create their top behaviour and let Fill make
 * child objects for its empty public fields. They then move prefab-like children under an inactive
 * Templates holder and set the values that Fill cannot. The holder must stay inactive, because
 * frames and FindObjectsOfType skip everything under an inactive object.
 */
using System.Linq;
using TMPro.Examples;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene as the Unity scene would hold it, when the scene loads. Every public field
/// that a script reads is set; the art is named blank placeholders.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// A figure's number is its index here, as used by reels and prices; NewSprite names each
    /// figure's sprite after it, and that is the name Host prints for a reel.
    /// </summary>
    private static readonly string[] figures = { "Cherry", "Lemon", "Orange", "Plum", "Bell", "Seven" };

    /// <summary>
    /// Three reels of ten stops each, and each stop is a figure number.
    /// </summary>
    private static readonly int[][] reels =
    {
        new[] { 0, 1, 2, 3, 1, 4, 2, 5, 3, 1 },
        new[] { 1, 0, 2, 3, 4, 1, 2, 5, 3, 2 },
        new[] { 2, 1, 3, 0, 4, 2, 5, 1, 3, 2 }
    };

    // cash, nudges, tricks; the last category is the jackpot.
    private static readonly int[,] categories = { { 2, 2, 1 }, { 4, 3, 1 }, { 6, 3, 2 }, { 10, 4, 2 }, { 20, 4, 3 }, { 50, 5, 3 } };

    // figure1, figure2, figure3, category; -1 is any figure, and the first match wins.
    private static readonly int[,] prices =
    {
        { 5, 5, 5, 5 }, { 4, 4, 4, 4 }, { 3, 3, 3, 3 }, { 2, 2, 2, 2 },
        { 1, 1, 1, 1 }, { 0, 0, -1, 1 }, { 0, -1, -1, 0 }, { -1, -1, 0, 0 }
    };

    /// <summary>
    /// Any other scene name builds nothing.
    /// </summary>
    public static void Build(string scene)
    {
        switch (scene)
        {
            case "Init":
                BuildInit();
                break;
            case "Menu":
                BuildMenu();
                break;
            case "Main":
                BuildMain();
                break;
            case "Benchmark03":
                var benchmark = Add<Benchmark03>("Benchmark03", null);
                benchmark.SpawnType = 0;
                benchmark.NumberOfNPC = 12;
                benchmark.TheFont = new Font { name = "Arial", material = new Material { name = "Arial Material" } };
                break;
        }
    }

    private static void BuildInit()
    {
        var camera = Add<Camera>("Main Camera", null);
        camera.orthographicSize = 75;
        var root = new GameObject("Root");
        root.AddComponent<Initialization>().gameCamera = camera;
        var configuration = root.AddComponent<MachineConfiguration>();
        // The slot sits under an inactive Templates child of Root, so it is never updated or
        // printed itself, while its clones come out active because only the holder is switched
        // off.
        configuration.figureSlot = Add<Renderer>("FigureSlot", Templates(root.transform)).gameObject;
        configuration.figureTextures = figures.Select(NewSprite).ToArray();
        // The arrays are cloned, so a change made to a configuration's indices cannot reach the
        // static table that a later Init load reads again.
        configuration.cylinderConfigurations = reels.Select(r => new CylinderConfiguration { indices = (int[])r.Clone() }).ToArray();
        // Each row becomes a category whose index is its row number: row 1 {4, 3, 1} gives cash 4,
        // nudgets 3, winners 1, and the jackpot row {50, 5, 3} becomes index 5.
        configuration.priceCategories = Enumerable.Range(0, categories.GetLength(0))
            .Select(i => new PriceCategory { cash = categories[i, 0], nudgets = categories[i, 1], winners = categories[i, 2], index = i })
            .ToArray();
        // Row order is kept, because the first match wins: three Sevens match {5, 5, 5} and pay
        // category 5, while a Cherry on the third reel alone falls to {-1, -1, 0} and pays
        // category 0, which is 2 cash.
        configuration.prices = Enumerable.Range(0, prices.GetLength(0))
            .Select(i => new Price { figure1 = prices[i, 0], figure2 = prices[i, 1], figure3 = prices[i, 2], price = prices[i, 3] })
            .ToArray();
    }

    private static void BuildMenu()
    {
        var menu = Add<Menu>("Menu", null);
        Fill(menu);
        var templates = Templates(null);
        // infoContainer exists only after Fill(menu), so this order is needed.
        var priceList = Add<PriceList>("PriceList", menu.infoContainer.transform);
        Fill(priceList);
        // Moved under the inactive holder, so the template neither runs nor appears in Host's
        // printout.
        priceList.priceItem.transform.SetParent(templates);
        menu.googlePlayButton.AddComponent<Image>().sprite = NewSprite("GooglePlay");
        var scoreBoard = menu.scoreBoard;
        // scoreBoard was already filled by Fill(menu)'s recursion, which is why its prefab and
        // loading icons exist here.
        scoreBoard.transform.SetParent(menu.scoreContainer.transform);
        scoreBoard.scoreLinePrefab.transform.SetParent(templates);
        foreach (var icon in new[] { scoreBoard.allTimeLoadingIcon, scoreBoard.dailyLoadingIcon })
        {
            icon.AddComponent<Image>().sprite = NewSprite("Loading");
            icon.AddComponent<Autorotate>().angle = -30;
        }
    }

    private static void BuildMain()
    {
        var machine = Add<Machine>("Machine", null);
        Fill(machine);
        // Fill sets only sprites, objects and components, so plain numbers must be set by hand.
        machine.startingCash = 15;
        machine.playCost = 1;
        machine.minPrice = 1;
        machine.infoPopup.okButton.AddComponent<Image>().sprite = NewSprite("OK");
        machine.infoPopup.cancelButton.AddComponent<Image>().sprite = NewSprite("Cancel");
        // Switched off, so the popup starts hidden and gets no Start or Update until it is shown.
        machine.infoPopup.gameObject.SetActive(false);
    }

    /// <summary>
    /// Gives each empty public field of a behaviour a child object of the field's name holding what
    /// the field asks for, and fills the behaviours made so in turn.
    /// </summary>
    private static void Fill(MonoBehaviour behaviour)
    {
        foreach (var field in behaviour.GetType().GetFields())
        {
            // Fields that are already set are kept, including any that Awake set during
            // AddComponent.
            if (field.GetValue(behaviour) != null) continue;
            var type = field.FieldType;
            // Fields of any other type, such as numbers, strings and arrays, are left at their
            // defaults.
            if (type == typeof(Sprite))
            {
                field.SetValue(behaviour, NewSprite(field.Name));
            }
            else if (type == typeof(GameObject) || type == typeof(Transform))
            {
                var child = Add(field.Name, behaviour.transform);
                // The cast to object lets the two branches of different types share one
                // expression.
                field.SetValue(behaviour, type == typeof(Transform) ? (object)child.transform : child);
            }
            else if (typeof(Component).IsAssignableFrom(type))
            {
                var component = Add(field.Name, behaviour.transform).AddComponent(type);
                field.SetValue(behaviour, component);
                if (component is MonoBehaviour child) Fill(child);
            }
        }
    }

    private static GameObject Add(string name, Transform parent)
    {
        var gameObject = new GameObject(name);
        if (parent != null) gameObject.transform.SetParent(parent);
        return gameObject;
    }

    private static T Add<T>(string name, Transform parent) where T : Component, new()
    {
        return Add(name, parent).AddComponent<T>();
    }

    /// <summary>
    /// Objects under the returned holder are skipped by frames and lookups for as long as it stays
    /// inactive.
    /// </summary>
    private static Transform Templates(Transform parent)
    {
        var templates = Add("Templates", parent);
        templates.SetActive(false);
        return templates.transform;
    }

    /// <summary>
    /// Each call makes a new sprite with a blank texture, and only its name tells figures apart.
    /// </summary>
    private static Sprite NewSprite(string name)
    {
        return new Sprite { name = name, texture = new Texture2D() };
    }
}
