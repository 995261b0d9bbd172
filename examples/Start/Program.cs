// The start: does the engine's part and no more. It registers the scenes, opens MasterScene (which loads
// Tutorial on top, as the game does), then runs the frame loop with the keys of an input script (the file
// given as argument, else standard input) and prints the game's state every 30 frames and at the end.
// Script lines: "hold KEY [KEY...] FRAMES" holds the keys (KeyCode names) for that many frames,
// "wait FRAMES" runs frames with no key held; blank lines and lines starting with # are skipped.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
Scenes.Register();
EngineHost.Open("MasterScene");

TextReader script = args.Length > 0 ? new StreamReader(args[0]) : Console.In;
string line;
while ((line = script.ReadLine()) != null)
{
    string[] w = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
    if (w.Length == 0 || w[0].StartsWith("#")) continue;
    if (w[0] != "hold" && w[0] != "wait" || w.Length < 2) throw new FormatException("not an input line: " + line);
    KeyCode[] keys = w.Skip(1).Take(w.Length - 2).Select(Enum.Parse<KeyCode>).ToArray();
    foreach (KeyCode k in keys) EngineHost.Hold(k);
    for (int i = int.Parse(w[w.Length - 1]); i > 0; i--)
    {
        EngineHost.Step();
        if (Time.frameCount % 30 == 0) Print();
    }
    foreach (KeyCode k in keys) EngineHost.Release(k);
}
if (Time.frameCount % 30 != 0) Print();

static void Print()
{
    GameController gc = GameController.gController;
    LeverTrigger lever = UnityEngine.Object.FindObjectOfType<LeverTrigger>();
    Console.WriteLine("frame " + Time.frameCount.ToString().PadLeft(4) + "  " + SceneManager.GetActiveScene().name
        + "  male " + State(gc.maleDM) + "  female " + State(gc.femaleDM)
        + (lever != null ? "  lever " + (lever.isUp ? "up" : "down") : "")
        + "  checkpoint " + gc.currentCheckPoint.x.ToString("0") + "," + gc.currentCheckPoint.y.ToString("0"));
}

static string State(Characters c)
{
    Vector3 p = c.transform.position;
    string flags = string.Join(" ", new[] { ("onGround", c.isOnGround), ("jumping", c.isJumping), ("walking", c.isWalking),
        ("running", c.isRunning), ("crouching", c.isCrouching), ("dead", c.isDead) }.Where(f => f.Item2).Select(f => f.Item1));
    return "(" + p.x.ToString("0.0") + ", " + p.y.ToString("0.0") + ") [" + flags + "] energy " + c.Energy.ToString("0.0");
}
