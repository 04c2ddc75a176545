/*
 * Drives the game from text commands. Start registers GameScene.Build as the scene Game, loads it
 * and runs one frame; Run parses a command, acts through Engine, steps frames and returns Shown.
 * Shown is a text snapshot of active Canvas children, playing AudioManager sounds, positions of
 * active satellites and enemies, counts of live particles and lasers, and whether time is stopped.
 * Commands reach objects by name through Find and act only on objects active in the hierarchy.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: starts the game's scene and plays the commands a player types.
/// </summary>
public static class Host
{
    /// <summary>
    /// Key names match case-sensitively; any other word makes the command unknown.
    /// </summary>
    static readonly Dictionary<string, KeyCode> keys = new Dictionary<string, KeyCode> { ["escape"] = KeyCode.Escape, ["rightclick"] = KeyCode.Mouse1 };

    public static void Start(){
        Engine.AddScene("Game", GameScene.Build);
        Engine.Start("Game");
        // Load has already run Awake; this frame runs each Start and the first Update.
        Engine.Frame();
    }

    public static GameObject Find(string name){
        // Returns the first match in creation order, or null; prefabs are never found.
        return Engine.Objects.FirstOrDefault(o => string.Equals(o.name, name, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// Runs one command and returns what is shown after it, or why it is refused; a click or a key takes
    /// one frame.
    /// </summary>
    public static string Run(string command){
        // Extra spaces vanish, so "click  Try  Again" still looks up "Try Again"; an empty command
        // has a null verb and is reported unknown.
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        string verb = words.FirstOrDefault();
        if (verb == "click"){
            string name = string.Join(" ", words.Skip(1));
            GameObject button = Find(name);
            MonoBehaviour script = button?.GetComponent<MonoBehaviour>();
            if (script == null || !button.activeInHierarchy)
                return "no button shown as " + name;
            // Calls, with no arguments, the first entry of the public instance methods declared by
            // the script's own class, as the click, then runs one frame.
            script.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly)[0].Invoke(script, null);
            Engine.Frame();
        } else if (verb == "key" && words.Length == 2 && keys.TryGetValue(words[1], out KeyCode key)){
            Engine.Press(key);
            Engine.Frame();
        } else if (verb == "drag" && words.Length > 3 && float.TryParse(words[^2], NumberStyles.Float, CultureInfo.InvariantCulture, out float x)
                && float.TryParse(words[^1], NumberStyles.Float, CultureInfo.InvariantCulture, out float y)){
            string name = string.Join(" ", words[1..^2]);
            GameObject satellite = Find(name);
            // Only the satellite root carries SatelliteScript; its Body child is refused.
            if (satellite?.GetComponent<SatelliteScript>() == null || !satellite.activeInHierarchy)
                return "no satellite shown as " + name;
            Drag(satellite, x, y);
        } else if (verb == "wait" && words.Length == 2 && int.TryParse(words[1], out int frames)){
            for (int i = 0; i < frames; i++)
                Engine.Frame();
        } else {
            return "unknown command: " + command + " (click NAME, key escape, key rightclick, drag NAME X Y, wait N)";
        }
        return Shown();
    }

    /// <summary>
    /// Holds the mouse on the satellite, moves it to world x, y, and lets go once the satellite stops.
    /// </summary>
    static void Drag(GameObject satellite, float x, float y){
        Input.mousePosition = Camera.main.WorldToScreenPoint(satellite.transform.position);
        Engine.MouseDown(satellite);
        Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
        // Runs frames while the satellite keeps moving, at most 600 (10 seconds of game time at
        // timeScale 1); the first frame with no movement at all ends the drag, so a satellite that
        // stops short of the point is let go there.
        for (int i = 0; i < 600; i++){
            Vector3 before = satellite.transform.position;
            Engine.Frame();
            if ((satellite.transform.position - before).sqrMagnitude == 0)
                break;
        }
        Engine.MouseUp();
    }

    public static string Shown(){
        IEnumerable<string> shown = Children("Canvas").Where(o => o.activeInHierarchy).Select(Describe);
        IEnumerable<string> music = Children("AudioManager").Where(o => o.GetComponent<AudioSource>().isPlaying).Select(o => o.name);
        IEnumerable<string> places = Engine.Objects.Where(o => o.activeInHierarchy && (o.GetComponent<SatelliteScript>() != null || o.GetComponent<EnemyScript>() != null))
            .Select(o => FormattableString.Invariant($"{o.name} ({o.transform.position.x:0.00}, {o.transform.position.y:0.00})"));
        return $"shown: {string.Join(", ", shown)}\nmusic: {string.Join(", ", music)}\nplaces: {string.Join(", ", places)}\n"
            + $"falling: {Count<DeadlyParticleScript>()} red, {Count<EnergyParticleScript>()} green, {Count<LaserBeamParticle>()} lasers"
            + (Time.timeScale == 0 ? "; time stopped" : "");
    }

    static IEnumerable<GameObject> Children(string name){
        Transform parent = Find(name).transform;
        return Enumerable.Range(0, parent.childCount).Select(i => parent.GetChild(i).gameObject);
    }

    static string Describe(GameObject shown){
        Image image = shown.GetComponent<Image>();
        string text = shown.name + (image.sprite != null ? " (" + image.sprite.name + ")" : "");
        // Sprite names go in parentheses, and fill shows only for names ending in " Bar" that
        // don't start with Empty: "Energy Bar 0.50", but plain "Empty Energy Bar".
        return shown.name.EndsWith(" Bar") && !shown.name.StartsWith("Empty") ? FormattableString.Invariant($"{text} {image.fillAmount:0.00}") : text;
    }

    static int Count<T>(){
        // Prefabs left the scene in GameScene, so only live copies are counted.
        return Engine.Objects.Count(o => o.activeInHierarchy && o.GetComponent<T>() != null);
    }
}
