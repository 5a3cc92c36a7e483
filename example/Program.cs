// The engine's part, and no more: builds the level scene (Level.cs) and plays it from typed input,
// one action a line, in frames of 1/60 s, printing what the scripts log and one status line.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

// Application.Quit ends the whole process instead of returning to this loop.
Application.quitting += () => Environment.Exit(0);
Level.Load();
// One frame first, so the scripts' Start calls run before the first status.
Engine.Step();
Console.WriteLine(Status());
string line;
while ((line = Console.ReadLine()) != null)
{
    var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    if (words.Length == 0) continue;
    // Looked up per line, since a reload after a death builds a new Player; null in a scene Build
    // leaves empty.
    var player = GameObject.Find("Player");
    // Invariant culture, so 0.5 parses with a point under any locale.
    float Number(int index) => float.Parse(words[index], CultureInfo.InvariantCulture);
    void Send(string message, object value = null) => player.SendMessage(message, new InputValue(value));
    // Only a y relative velocity comes from the third word, and a normal needs the fourth to sixth
    // words, else it is up: land Ground -8 sends (0, -8, 0) with normal (0, 1, 0).
    void Contact(string message) =>
        Engine.Collide(message, player, GameObject.Find(words[1]), new Vector3(0, words.Length > 2 ? Number(2) : 0, 0),
            words.Length > 5 ? new Vector3(Number(3), Number(4), Number(5)) : Vector3.up);
    try
    {
        switch (words[0])
        {
            case "move": Send("OnMove", new Vector2(Number(1), Number(2))); break;
            case "look": Send("OnLook", new Vector2(Number(1), Number(2))); break;
            case "interact": Send("OnInteract"); break;
            case "mark": Send("OnMarkSlot"); break;
            case "select": Send("OnSelectSlot", Number(1)); break;
            case "scroll": Send("OnScrollSlot", new Vector2(0, Number(1))); break;
            case "pause": Send("OnPause"); break;
            // Any other key word matches no case and is reported as unknown.
            case "key" when words[1] == "space": Engine.Press(KeyCode.Space); break;
            case "touch": Engine.Trigger(player, GameObject.Find(words[1])); break;
            case "land": Contact("OnCollisionEnter"); Contact("OnCollisionStay"); break;
            case "leave": Contact("OnCollisionExit"); break;
            case "click": GameObject.Find(words[1]).SendMessage(words[2], words.Length > 3 ? words[3] : null); break;
            // Runs round(seconds × 60) frames itself, so it skips the step below: wait 0.5 is 30
            // frames.
            case "wait": Engine.Run(Number(1)); break;
            default: Console.WriteLine("Unknown action: " + line); continue;
        }
        if (words[0] != "wait") Engine.Step();
    }
    catch (Exception e) when (e is NullReferenceException || e is FormatException || e is IndexOutOfRangeException)
    {
        Console.WriteLine("Cannot do that here: " + line);
    }
    Console.WriteLine(Status());
}

static string Status()
{
    var scene = SceneManager.GetActiveScene().name;
    var player = GameObject.Find("Player");
    if (player == null) return $"scene {scene} (not built here)";
    var inventory = player.GetComponent<Inventory>();
    // A marked slot's item gets a trailing *.
    var items = inventory.GetItems().Select((item, slot) => inventory.IsSlotMarked(slot) ? item + "*" : item);
    return $"scene {scene} | position {player.transform.position} | velocity {player.GetComponent<Rigidbody>().velocity}"
        + $" | equipped {inventory.GetEquippedItem() ?? "nothing"} | inventory [{string.Join(", ", items)}]"
        + $" | health {(player.GetComponent<Health>().dead ? "dead" : "alive")} | paused {PauseManager.Instance.isPaused}";
}
