using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// The engine's state is static, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Runs the game as the start does: a new run with nothing saved but what the test saves first.
public abstract class Game
{
    protected readonly StringWriter output = new StringWriter();
    protected Commands game;

    protected void Open(params (string key, int value)[] saved)
    {
        PlayerPrefs.DeleteAll();
        foreach (var (key, value) in saved) PlayerPrefs.SetInt(key, value);
        Time.timeScale = 1;
        game = Commands.Open(output);
    }

    protected void Run(params string[] lines)
    {
        foreach (var line in lines) game.Run(line);
    }

    protected static GameObject Find(string name) => Commands.Find(name);
    protected static bool Showing(string name) => Find(name).activeInHierarchy;
    protected static int Saved(string key) => PlayerPrefs.GetInt(key);
    protected static int Scene => SceneManager.GetActiveScene().buildIndex;
    protected static T Get<T>() where T : Component => Object.FindObjectOfType<T>();
    protected static bus_Script Bus => Get<bus_Script>();

    // Opens the menu, presses level n and waits for the level to load.
    protected void EnterLevel(int n, params (string key, int value)[] saved)
    {
        Open(saved.Append(("Unlock_Next_Level", 14)).ToArray());
        Run("click Play", n > 9 ? "click NextPage" : "wait 0", "click Level" + n, "wait 0.3");
    }

    protected GameObject[] Passengers() => Get<PlayerUpDown>().beachpassanger.Where(p => p != null).ToArray();

    // Lets the first passengers walk to the stop and the bus take them on.
    protected void PickUp()
    {
        Run("wait 4");
        Run("goto BusStop" + Bus.templist[0], "speed 0", "wait 1");
    }

    // Stops at every stop of the route after the first, long enough to drop off and take on.
    protected void DriveRoute()
    {
        foreach (var stop in Bus.templist.Skip(1)) Run("goto BusStop" + stop, "wait 22");
    }
}
