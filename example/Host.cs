// The host's part and no more: builds the scene that the editor would hold, runs frames, passes typed mouse commands.
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public static class Host
{
    /// <summary>
    /// The buildable cells are at indices 0 and 1 and the blocked one at 2, because Build passes
    /// CanBuild as i &lt; 2. The N in "hover N", "leave N" and "click N" indexes this array, and
    /// the same order is used for the material names listed after "cells" in Run's output.
    /// </summary>
    public static GameObject[] cells;
    static TextMeshProUGUI goldTxt, livesTxt;
    static GameObject deathPanel;

    public static void Main()
    {
        Load();
        for (string line; (line = Console.ReadLine()) != null;)
            Console.WriteLine(Run(line));
    }

    /// <summary>
    /// Registering Build as scene 0 lets SceneManager.LoadScene(0) rebuild the whole scene. The
    /// static constructor runs before the first access to Host, so the builder is already in the
    /// list when Load or a test calls it.
    /// </summary>
    static Host() => SceneManager.scenes.Add(Build);

    public static void Load()
    {
        SceneManager.LoadScene(0);
        // A zero-length frame gives every new MonoBehaviour its Start call without moving
        // Time.time forward.
        Engine.Frame(0);
    }

    public static string Run(string command)
    {
        string[] words = command.Split(' ');
        try
        {
            // Each simulated second is 50 frames of 0.02 s, rounded to a whole count. For example,
            // "wait 1.5" runs 75 frames and "wait 0" runs none.
            if (words[0] == "wait")
                for (int i = (int)MathF.Round(float.Parse(words[1]) * 50); i > 0; i--)
                    Engine.Frame(0.02f);
            else if (words[0] == "restart")
            {
                Object.FindObjectOfType<Resources>().Restart();
                // The restarted scene's new behaviours get Start here, so the status line reflects
                // them straight away.
                Engine.Frame(0);
            }
            else
                cells[int.Parse(words[1])].SendMessage(words[0] switch { "hover" => "OnMouseOver", "leave" => "OnMouseExit", "click" => "OnMouseUp" });
        }
        catch (Exception e) when (e is not TargetInvocationException)
        {
            return "commands: hover N, leave N, click N, wait S, restart";
        }
        return $"{Time.time:0.00}s | {goldTxt.text} | {livesTxt.text} | enemies {string.Join(" ", Object.FindObjectsOfType<Enemy>().Select(e => e.HP))}"
            + $" | towers {Object.FindObjectsOfType<Tower>().Length} | bolts {Object.FindObjectsOfType<Bolt>().Length} | cells "
            + string.Join(" ", cells.Select(c => c.GetComponent<MeshRenderer>().material.name)) + (deathPanel.activeSelf ? " | GAME OVER" : "");
    }

    /// <summary>
    /// The arguments are name/value pairs read two at a time. Only non-public instance fields are
    /// looked up, so a public or misspelled name gives a null FieldInfo and the call throws.
    /// </summary>
    public static void Set(object component, params object[] fieldsAndValues)
    {
        for (int i = 0; i < fieldsAndValues.Length; i += 2)
            component.GetType().GetField((string)fieldsAndValues[i], BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, fieldsAndValues[i + 1]);
    }

    static GameObject Make(float x = 0, float y = 0, float z = 0, GameObject parent = null)
    {
        GameObject obj = new();
        // A null parent leaves the object at the root, so localPosition is also its world
        // position.
        obj.transform.SetParent(parent?.transform);
        obj.transform.localPosition = new Vector3(x, y, z);
        return obj;
    }

    static void Build()
    {
        goldTxt = Make().AddComponent<TextMeshProUGUI>();
        livesTxt = Make().AddComponent<TextMeshProUGUI>();
        deathPanel = Make();
        deathPanel.SetActive(false);
        Set(Make().AddComponent<Resources>(), "gold", 100, "lives", 3, "towerCost", 50, "enemyCost", 10,
            "goldTxt", goldTxt, "livesTxt", livesTxt, "deathPanel", deathPanel);

        GameObject enemy = Make(), bolt = Make(), tower = Make();
        // Layer 8 is the only bit set in the tower's enemyLayar mask (1 << 8), so the towers'
        // sphere checks find enemies and nothing else.
        enemy.layer = 8;
        enemy.AddComponent<Enemy>();
        enemy.AddComponent<Collider>().radius = 1;
        Make(0, 0.3f, 0, enemy);
        Make(0, 0.5f, 0, enemy);
        Transform[] points = { Make(0, 0, 10).transform, Make(10, 0, 10).transform, Make(10, 0, 20).transform };
        // Engine.Prefab takes the enemy out of the scene, so it never updates or shows in
        // FindObjectsOfType. Only copies made from it take part in play.
        Set(Make().AddComponent<spawner>(), "EnemySpeed", 2f, "EnemyRotSpeed", 5f, "SpawnDelay", 4f, "EnemyHP", 10f,
            "increaseHP", 2f, "StartWave", 0f, "StartRest", 10f, "EnemyPrefab", Engine.Prefab(enemy), "Points", points);

        bolt.tag = "Bolt";
        bolt.AddComponent<Collider>().radius = 0.1f;
        Make(0, 0, 0.5f, Make(0, 1, 0, tower));
        Engine.Prefab(tower);
        // The Bolt component goes onto the bolt after it has become a prefab. The tower therefore
        // holds a reference to a component that lives outside the scene.
        Set(tower.AddComponent<Tower>(), "enemyLayar", new LayerMask { value = 1 << 8 }, "fireDelay", 0.5f, "radius", 6f, "boltSpeed", 20f, "damage", 5f,
            "boltPrefab", Engine.Prefab(bolt).AddComponent<Bolt>());

        Material main = new() { name = "main" }, free = new() { name = "free" }, blocked = new() { name = "blocked" };
        cells = new[] { Make(4, 0, 5), Make(7, 0, 13), Make(-3, 0, 3) };
        for (int i = 0; i < cells.Length; i++)
        {
            cells[i].AddComponent<MeshRenderer>().material = main;
            // Every cell shares the same three Material instances, and the status line reports
            // each cell's current material by name.
            Set(cells[i].AddComponent<Cell>(), "mainMat", main, "freeMat", free, "blockMat", blocked, "CanBuild", i < 2, "towerPrefab", tower);
        }
    }
}
