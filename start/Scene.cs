// The start: does the host's part that Unity does for the game. It builds the objects that the
// scene holds, sets their fields as the Inspector would, and runs frames, with the player's
// touches and button presses typed on standard input, one command a line.
using System;
using System.Globalization;
using UnityEngine;

public class Scene {
  /// <summary>
  /// A press command is carried out only for a name in this list, so no other method on the
  /// controller's object can be reached through SendMessage.
  /// </summary>
  static readonly string[] Buttons = { "SinglePlayerEasy", "SinglePlayerMedium", "SinglePlayerHard", "Multiplayer", "SoundOn", "SoundOff", "Menu", "Continue", "Scores", "BuyFullVersion" };
  const string Commands = "press NAME, touch X Y [X Y], lift, puck X Z VX VZ, hit, goal home|visitor, wait S";

  public GameController Game;
  public GameObject Puck;
  /// <summary>Home scores into the visitor's goal, which credits home; the visitor into the home goal.</summary>
  public GameObject HomeGoal, VisitorGoal;

  /// <summary>
  /// Prints the status once, then answers each input line until standard input ends. An understood
  /// line gets the new status; a line Do rejects gets the command list.
  /// </summary>
  public static void Main() {
    Scene scene = new Scene();
    Console.WriteLine(scene.Status());
    for (string line; (line = Console.ReadLine()) != null; ) {
      Console.WriteLine(scene.Do(line) ? scene.Status() : "not understood: '" + line + "'; the commands are " + Commands);
    }
  }

  public Scene() {
    // Engine keeps its objects, coroutines, touches, time scale and volume in static fields, so a
    // fresh scene must clear what an earlier one left behind.
    Engine.Reset();
    // With the camera below, these fix the touch scale: 40 * 2 / 800 = 0.1 world units per pixel.
    // The 480 by 800 screen then covers x -24..24 and z -40..40, the same area as the 48 by 80
    // floor.
    Screen.width = 480;
    Screen.height = 800;
    Camera.mainCamera = Place("Camera", 0, 100, 0).AddComponent<Camera>();
    Camera.mainCamera.orthographicSize = 40;
    // The floor's top is at 23 + 2 / 2 = 24, the height used for the strikers, the puck and the
    // goals. Its layer 8 and the defense's layer 9 match the masks 1 << 8 and 1 << 9 set below.
    // The puck's box, on layer 0, is in neither mask.
    Box(Place("Floor", 0, 23, 0), 48, 2, 80, 8);
    Box(Place("VisitorDefense", 0, 24, 30), 48, 4, 2, 9);

    Game = new GameObject("GameController").AddComponent<GameController>();
    Game._FloorLayer = 1 << 8;
    Game._VisitorDefenseLayer = 1 << 9;
    Game._NetworkController = new GameObject("Network").AddComponent<NetworkController>();
    GameObject home = Place("HomeStriker", 0, 24, -20), visitor = Place("VisitorStriker", 0, 24, 20);
    Game._StrikerHomeTransform = home.transform;
    Game._StrikerHomeRigidbody = home.AddComponent<Rigidbody>();
    Game._StrikerVisitorTransform = visitor.transform;
    Game._StrikerVisitorRigidbody = visitor.AddComponent<Rigidbody>();
    Puck = Place("Puck", 0, 24, 0);
    Box(Puck, 2, 1, 2, 0);
    Game._PuckRigidbody = Puck.AddComponent<Rigidbody>();
    Game._PuckTransform = Puck.transform;
    Puck.AddComponent<AudioSource>();
    Puck.AddComponent<PuckController>();
    Game._StartPosition = Place("StartPosition", 0, 24, 0).transform;
    Game._HomePosition = Place("HomePosition", 0, 24, -20).transform;
    Game._VisitorPosition = Place("VisitorPosition", 0, 24, 20).transform;

    // Status reads each digit back from the name of one of these textures, "0" to "9", which the
    // score and the clock share.
    Texture[] digits = new Texture[10];
    for (int i = 0; i < 10; i++) digits[i] = new Texture2D { name = "" + i };
    Game._ScoreController = new GameObject("Score").AddComponent<ScoreController>();
    // Status reads score materials 0-1 as the home digits and 2-3 as the visitor's, and clock
    // material 1 as minutes and 2-3 as seconds.
    Game._ScoreController._DigitMaterials = Materials();
    Game._ScoreController._DigitTextures = digits;
    Game._ClockController = new GameObject("Clock").AddComponent<ClockController>();
    Game._ClockController._DigitMaterials = Materials();
    Game._ClockController._DigitTextures = digits;

    GameObject fireworks = new GameObject("Fireworks");
    // A goal's start position is a quarter of its z: (0, 24, 10) for the visitor goal at 40 and
    // (0, 24, -10) for the home goal. Both goals share one Fireworks object.
    VisitorGoal = Goal("VisitorGoal", 40, true, fireworks);
    HomeGoal = Goal("HomeGoal", -40, false, fireworks);
    Game._VisitorGoal = VisitorGoal.transform;
    Game._HomeGoal = HomeGoal.transform;

    Game._3UIButton = Button<UIButton>("3", true);
    Game._2UIButton = Button<UIButton>("2", true);
    Game._1UIButton = Button<UIButton>("1", true);
    Game._GoUIButton = Button<UIButton>("Go", true);
    Game._ContinueUIBtnChangePanel = Button<UIBtnChangePanel>("Continue", true);
    Game._SoundOn = Button<UIButton>("SoundOn", false);
    Game._SoundOff = Button<UIButton>("SoundOff", false);
    Game._MainPanel = new GameObject("MainPanel").AddComponent<UIPanel>();
    Game._GamePanel = new GameObject("GamePanel").AddComponent<UIPanel>();
    Game._UIPanelManager = new GameObject("PanelManager").AddComponent<UIPanelManager>();
    // Runs one frame, so each script's Start has run before the first status line or command.
    Engine.Run(Engine.Frame);
  }

  static GameObject Place(string name, float x, float y, float z) {
    GameObject o = new GameObject(name);
    o.transform.position = new Vector3(x, y, z);
    return o;
  }

  static void Box(GameObject o, float x, float y, float z, int layer) {
    o.AddComponent<Collider>().size = new Vector3(x, y, z);
    o.layer = layer;
  }

  static Material[] Materials() {
    return new Material[] { new Material(), new Material(), new Material(), new Material() };
  }

  GameObject Goal(string name, float z, bool team, GameObject fireworks) {
    GameObject o = Place(name, 0, 24, z);
    o.AddComponent<AudioSource>();
    GoalController goal = o.AddComponent<GoalController>();
    goal._Team = team;
    goal._StartPosition = new Vector3(0, 24, z / 4);
    goal._FireworksPosition = o.transform.position;
    goal._ScoreController = Game._ScoreController;
    goal._Fireworks = fireworks;
    return o;
  }

  static T Button<T>(string name, bool hidden) where T : UIButton, new() {
    T button = new GameObject(name).AddComponent<T>();
    button.Hide(hidden);
    return button;
  }

  /// <summary>Carries out one command; false when it is blank, unknown or malformed.</summary>
  public bool Do(string line) {
    string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
    float[] n = new float[w.Length];
    for (int i = 1; i < w.Length; i++) {
      // Arguments must be invariant-culture numbers, except for press and goal. One bad number
      // rejects the whole line before anything is done.
      if (!float.TryParse(w[i], NumberStyles.Float, CultureInfo.InvariantCulture, out n[i]) && w[0] != "press" && w[0] != "goal") return false;
    }
    // The key joins the command to its word count, which checks the number of arguments. "touch
    // 340 300" gives touch3, "lift now" gives lift2 and falls through to false, and a blank line
    // gives an empty key.
    switch (w.Length == 0 ? "" : w[0] + w.Length) {
      case "press2":
        if (Array.IndexOf(Buttons, w[1]) < 0) return false;
        Game.gameObject.SendMessage(w[1]);
        return true;
      case "touch3":
      case "touch5":
        // Three words give one finger and five give two; finger i takes words 2i+1 and 2i+2 as its
        // screen x and y.
        Vector2[] fingers = new Vector2[w.Length / 2];
        for (int i = 0; i < fingers.Length; i++) fingers[i] = new Vector2(n[2 * i + 1], n[2 * i + 2]);
        Engine.SetTouches(fingers);
        return true;
      case "lift1":
        Engine.SetTouches();
        return true;
      case "puck5":
        Puck.transform.position = new Vector3(n[1], 24, n[2]);
        Puck.rigidbody.velocity = new Vector3(n[3], 0, n[4]);
        return true;
      case "hit1":
        Puck.SendMessage("OnCollisionEnter", new Collision());
        return true;
      case "goal2":
        GameObject goal = w[1] == "home" ? VisitorGoal : w[1] == "visitor" ? HomeGoal : null;
        if (goal == null) return false;
        goal.SendMessage("OnTriggerEnter", Puck.GetComponent<Collider>());
        return true;
      case "wait2":
        // Rounded to whole 0.02 s frames: wait 0.5 runs 25 frames, and wait 0 runs none.
        Engine.Run(n[1]);
        return true;
    }
    return false;
  }

  /// <summary>What the player sees: clock, score, strikers, puck, countdown, time scale and volume.</summary>
  public string Status() {
    Material[] clock = Game._ClockController._DigitMaterials, score = Game._ScoreController._DigitMaterials;
    string showing = "none";
    // Names the last unhidden button in the order 3, 2, 1, Go, or none if all are hidden.
    foreach (UIButton b in new UIButton[] { Game._3UIButton, Game._2UIButton, Game._1UIButton, Game._GoUIButton }) {
      if (!b.IsHidden()) showing = b.name;
    }
    return "clock " + Shown(clock, 1, 1) + ":" + Shown(clock, 2, 3) + "  score " + Shown(score, 0, 1) + "-" + Shown(score, 2, 3)
      + "  home " + Game._StrikerHomeTransform.position + "  visitor " + Game._StrikerVisitorTransform.position
      + "  puck " + Game._PuckTransform.position + "  showing " + showing + "  timeScale " + Time.timeScale + "  volume " + AudioListener.volume;
  }

  static string Shown(Material[] materials, int first, int last) {
    string digits = "";
    // Every material read here needs a _MainTex texture already set, since Material.GetTexture
    // reads a dictionary and throws for a name never set.
    for (int i = first; i <= last; i++) digits += materials[i].GetTexture("_MainTex").name;
    return digits;
  }
}
