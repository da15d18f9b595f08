// The console player: does the Unity host's part. It lays out in code what the game's scene holds,
// runs frames, turns typed clicks and button presses into the scripts' own handlers, and prints the
// board.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Builds in code every object the game's scripts expect, hands them to GameController,
/// FieldController and the other components, and runs a read-print loop on the console. Lay creates
/// the camera, both controllers, each side through Side, the sounds and the menus, and registers
/// every pressable button with the object that must be shown for a press to count. Command turns
/// one typed line into one Engine frame, either a click on a square or a handler called through
/// Press, and Print then redraws the 7 by 8 board from object positions. Lay is the only scene
/// given to SceneManager, so reloading scene 0 builds everything anew and replaces gC, fC and
/// camera.
/// </summary>
public class Player
{
    /// <summary>
    /// These three are reassigned on every Lay, so a reference kept elsewhere still points at the
    /// old scene's object after a reload.
    /// </summary>
    public GameController gC;
    public FieldController fC;
    public Camera camera;
    /// <summary>
    /// Root menu objects made through Ui, in creation order; Print lists the shown ones by name.
    /// </summary>
    private List<GameObject> ui;
    /// <summary>
    /// Maps each press word to the object whose visibility gates the press and to the handler it
    /// runs.
    /// </summary>
    private Dictionary<string, (GameObject button, Action press)> buttons;

    /// <summary>
    /// Lays the scene out; its first frame is left to the caller.
    /// </summary>
    public Player () {
        // With Lay as scene 0, SceneManager.LoadScene(0) clears the scene, runs Lay again and
        // starts it, which is how a fresh board returns after a win.
        SceneManager.scenes = new Action[] { Lay };
        // The engine's object list is static and shared, so objects left by an earlier Player,
        // such as one built for each test, are destroyed first.
        Engine.Clear ();
        Lay ();
    }

    /// <summary>
    /// Objects sit on whole-square coordinates; z only orders overlapping objects for Engine.Click,
    /// where smaller z is in front.
    /// </summary>
    private static GameObject Make (string name, float x, float y, float z, GameObject parent = null) {
        GameObject obj = new GameObject (name);
        obj.transform.parent = parent?.transform;
        obj.transform.position = new Vector3 (x, y, z);
        return obj;
    }

    private void Lay () {
        ui = new List<GameObject> ();
        // Main reads camera.rect only after the first frame has run this aspect component.
        camera = Make ("Main Camera", 0, 0, 0).AddComponent<Camera> ();
        camera.gameObject.AddComponent<ControllingCameraAspect> ();

        fC = Make ("Field", 0, 0, 0).AddComponent<FieldController> ();
        gC = Make ("GameController", 0, 0, 0).AddComponent<GameController> ();
        List<GameObject> movingOptions = new List<GameObject> ();
        // Both sides append their step targets to one shared list, white's 40 first, then black's
        // 40.
        GameObject[] whites = Side (true, movingOptions);
        GameObject[] blacks = Side (false, movingOptions);
        // Index 0 of each side array is the ball, so FieldController gets only the five pieces,
        // while GameController gets the ball and the pieces.
        fC.whiteCircles = whites.Skip (1).ToArray ();
        fC.blackCircles = blacks.Skip (1).ToArray ();
        gC.whites = whites;
        gC.blacks = blacks;
        gC.movingOptions = movingOptions.ToArray ();

        gC.background = Make ("Background", 0, 0, 0);
        gC.background.AddComponent<SpriteRenderer> ();
        gC.audioSource = gC.gameObject.AddComponent<AudioSource> ();
        // Clips are only named objects; AudioSource.Play prints "sound: " and the name, and the
        // tests match on that prefix.
        gC.baseMoveClips = new[] { new AudioClip { name = "Base Move 1" }, new AudioClip { name = "Base Move 2" } };
        gC.ballMoveClips = new[] { new AudioClip { name = "Ball Move 1" }, new AudioClip { name = "Ball Move 2" } };

        // The second argument is the starting visibility: only start, credits, tutorial and
        // who-won are shown before a game.
        gC.startButton = Ui ("Start Button", true).AddComponent<Button> ();
        gC.creditsButton = Ui ("Credits Button", true);
        gC.creditsMenu = Ui ("Credits Menu", false);
        gC.yourTurn = Ui ("Your Turn", false);
        gC.optionsMenuButton = Ui ("Options Menu Button", false);
        gC.optionsMenu = Ui ("Options Menu", false);
        gC.tutorialMenuButton = Ui ("Tutorial Menu Button", true);
        gC.tutorialMenu = Ui ("Tutorial Menu", false);
        TutorialController tutorial = gC.tutorialMenu.AddComponent<TutorialController> ();
        // Four pages, made as children of the tutorial menu so they hide with it; after the loop
        // only the first, index 0, stays active.
        tutorial.pages = Enumerable.Range (1, 4).Select (page => Make ("Page " + page, 0, 0, 0, gC.tutorialMenu)).ToArray ();
        for (int page = 1; page < 4; page++) {
            tutorial.pages[page].SetActive (false);
        }
        // Also a child of the menu, so the next press counts only while the tutorial is open.
        tutorial.continueButtons = Make ("Continue Buttons", 0, 0, 0, gC.tutorialMenu);
        gC.cubeFinishedMovingButtonBlack = Ui ("Finished Button Black", false);
        gC.cubeFinishedMovingButtonWhite = Ui ("Finished Button White", false);
        // Shown from the start, but its text stays empty until a win, so Print writes no result
        // line before then.
        gC.whoWon = Ui ("Who Won", true);
        // Child order matters: text is child 0 (read by Print), shadow 1, replay button 2 (used by
        // the replay press and the tests), banner 3.
        Make ("Text", 0, 0, 0, gC.whoWon).AddComponent<Text> ();
        Make ("Text Shadow", 0, 0, 0, gC.whoWon).AddComponent<Text> ();
        Make ("Replay Button", 0, 0, 0, gC.whoWon).SetActive (false);
        Make ("Banner", 0, 0, 0, gC.whoWon).SetActive (false);

        // Close buttons are children of their menus, so activeInHierarchy gates them on the menu
        // being open; the finished entry names black's button, and Press switches to white's when
        // black's is hidden.
        buttons = new Dictionary<string, (GameObject, Action)> {
            ["start"] = (gC.startButton.gameObject, gC.StartGame),
            ["credits"] = (gC.creditsButton, gC.OpenCredits),
            ["close-credits"] = (Make ("Close Credits Button", 0, 0, 0, gC.creditsMenu), gC.CloseCredits),
            ["options"] = (gC.optionsMenuButton, gC.OpenOptionsMenu),
            ["close-options"] = (Make ("Close Options Button", 0, 0, 0, gC.optionsMenu), gC.CloseOptionsMenu),
            ["tutorial"] = (gC.tutorialMenuButton, gC.OpenTutorialMenu),
            ["next"] = (tutorial.continueButtons, tutorial.NextPage),
            ["finished"] = (gC.cubeFinishedMovingButtonBlack, gC.CubeFinishedMoving),
            ["replay"] = (gC.whoWon.transform.GetChild (2).gameObject, gC.Replay),
        };
    }

    /// <summary>
    /// Eight knight-move offsets (dx, dy), one per step-target slot j; for black's first piece at
    /// (1,7), (1,-2) gives (2,5), (-1,-2) gives (0,5) and (2,-1) gives (3,6), while the other five
    /// fall off the board.
    /// </summary>
    private static readonly int[,] steps = { { 1, 2 }, { 2, 1 }, { 2, -1 }, { 1, -2 }, { -1, -2 }, { -2, -1 }, { -2, 1 }, { -1, 2 } };

    /// <summary>
    /// Makes a root UI object with its starting visibility and records it in ui for Print.
    /// </summary>
    private GameObject Ui (string name, bool shown) {
        GameObject obj = Make (name, 0, 0, 0);
        obj.SetActive (shown);
        ui.Add (obj);
        return obj;
    }

    /// <summary>
    /// A side's ball and five pieces, each piece with its pass target and eight step targets.
    /// Returns the ball, then the pieces.
    /// </summary>
    private GameObject[] Side (bool white, List<GameObject> movingOptions) {
        string colour = white ? "White" : "Black";
        // White starts on row 0 and black on row 7; pieces take columns 1 to 5 and the ball column
        // 3, so the ball starts over the third piece.
        int row = white ? 0 : 7;
        // At z -1 the ball is in front of the pieces at z 0, so a click on its square reaches the
        // ball, not the piece under it.
        GameObject ball = Make ("Cube - " + colour, 3, row, -1);
        CubeController cuC = ball.AddComponent<CubeController> ();
        cuC.white = white;
        // Starts unclickable; the tests expect start to turn on black's colliders and leave
        // white's off.
        ball.AddComponent<CircleCollider2D> ().enabled = false;

        cuC.circles = new GameObject[5];
        for (int i = 0; i < 5; i++) {
            GameObject circle = Make (colour + " Circle " + (i + 1), i + 1, row, 0);
            CircleController ciC = circle.AddComponent<CircleController> ();
            ciC.white = white;
            ciC.cube = ball;
            MovingOptionsController moC = circle.AddComponent<MovingOptionsController> ();
            circle.AddComponent<CircleCollider2D> ().enabled = false;

            // Made first, so the pass target is child 0 of its piece, which Print and the tests
            // rely on; at z -2 it is in front of the ball when both cover one square.
            GameObject cubeMoveOption = Make ("Cube Move Option", i + 1, row, -2, circle);
            cubeMoveOption.AddComponent<CubeMoveOption> ();
            cubeMoveOption.AddComponent<CircleCollider2D> ();
            moC.movingOptions = new GameObject[8];
            for (int j = 0; j < 8; j++) {
                // Targets that land off the 7 by 8 board are still made; Put skips them when
                // printing.
                GameObject option = Make ("Moving Option", i + 1 + steps[j, 0], row + steps[j, 1], 0, circle);
                option.AddComponent<MovingOptionMover> ();
                option.AddComponent<CircleCollider2D> ();
                // Their colliders stay enabled, so only the inactive state keeps Engine.Click from
                // hitting them.
                option.SetActive (false);
                moC.movingOptions[j] = option;
            }
            movingOptions.AddRange (moC.movingOptions);
            cuC.circles[i] = circle;
        }
        // Ball first, then the pieces in column order, matching the Skip(1) calls in Lay, Print
        // and the tests.
        return cuC.circles.Prepend (ball).ToArray ();
    }

    /// <summary>
    /// One typed command, run as one frame.
    /// </summary>
    public void Command (string line) {
        // Runs of spaces are dropped, so "click  1   7" parses like "click 1 7".
        string[] words = line.Split (' ', StringSplitOptions.RemoveEmptyEntries);
        // Coordinates are not range-checked; a click off the board hits nothing.
        if (words.Length == 3 && words[0] == "click" && int.TryParse (words[1], out int x) && int.TryParse (words[2], out int y)) {
            Engine.Frame (() => Engine.Click (x, y));
        } else if (words.Length == 2 && words[0] == "press" && buttons.ContainsKey (words[1])) {
            Engine.Frame (() => Press (words[1]));
        } else {
            // An unknown command still runs a full frame, so Starts and Updates happen as for any
            // other line.
            Engine.Frame (() => Console.WriteLine ("unknown command: " + line));
        }
    }

    private void Press (string name) {
        (GameObject button, Action press) = buttons[name];
        // Both finished buttons share one handler; whichever side's button is shown is the one
        // that counts, black's checked first.
        if (name == "finished" && !button.activeInHierarchy) {
            button = gC.cubeFinishedMovingButtonWhite;
        }
        // The press goes through only when the gating object and all its parents are active, as
        // with a click on a visible button.
        if (button && button.activeInHierarchy) {
            press ();
        } else {
            Console.WriteLine (name + " is not shown");
        }
    }

    /// <summary>
    /// Rows 7 down to 0: w/b a piece, W/B the piece under its side's ball, * a shown pass target,
    /// o a shown step target, . an empty square.
    /// </summary>
    public void Print () {
        // Indexed [x, y]: 7 columns by 8 rows, the same bounds Put checks; '\0' marks an empty
        // square.
        char[,] board = new char[7, 8];
        // Later marks overwrite earlier ones on a square: a piece's '*' and 'o' overwrite its own
        // letter, and black's marks overwrite white's.
        foreach (GameObject circle in gC.whites.Skip (1).Concat (gC.blacks.Skip (1))) {
            CircleController ciC = circle.GetComponent<CircleController> ();
            char mark = ciC.white ? 'w' : 'b';
            // HoldingCube picks the capital letter, so the ball itself is never drawn, only the
            // piece holding it.
            Put (board, circle, ciC.HoldingCube () ? char.ToUpper (mark) : mark);
            Put (board, circle.transform.GetChild (0).gameObject, '*');
            foreach (GameObject option in circle.GetComponent<MovingOptionsController> ().movingOptions) {
                Put (board, option, 'o');
            }
        }
        for (int y = 7; y >= 0; y--) {
            Console.WriteLine (y + " " + string.Join (" ", Enumerable.Range (0, 7).Select (x => board[x, y] == '\0' ? '.' : board[x, y])));
        }
        Console.WriteLine ("  0 1 2 3 4 5 6");
        Console.WriteLine ("background: " + (gC.background.GetComponent<SpriteRenderer> ().color == Color.white ? "white" : "black"));
        Console.WriteLine ("shown: " + string.Join (", ", ui.Where (obj => obj && obj.activeInHierarchy).Select (obj => obj.name)));
        string winText = gC.whoWon.transform.GetChild (0).GetComponent<Text> ().text;
        if (winText != "") {
            Console.WriteLine (winText);
        }
    }

    private static void Put (char[,] board, GameObject obj, char mark) {
        // The cast truncates toward zero, so a position such as 2.9 is drawn in column 2.
        int x = (int) obj.transform.position.x;
        int y = (int) obj.transform.position.y;
        if (obj.activeInHierarchy && x >= 0 && x < 7 && y >= 0 && y < 8) {
            board[x, y] = mark;
        }
    }

    /// <summary>
    /// Unity's player arguments -screen-width W -screen-height H set the window.
    /// </summary>
    public static void Main (string[] args) {
        // Flags are read in pairs: a flag in last place with no value is ignored, and a value that
        // is not a number makes int.Parse throw.
        for (int i = 0; i + 1 < args.Length; i++) {
            if (args[i] == "-screen-width") {
                Screen.width = int.Parse (args[i + 1]);
            } else if (args[i] == "-screen-height") {
                Screen.height = int.Parse (args[i + 1]);
            }
        }
        Player player = new Player ();
        // The first frame starts every shown component before anything is printed or typed.
        Engine.Frame (null);
        Rect rect = player.camera.rect;
        Console.WriteLine ($"camera rect: x {rect.x:0.###} y {rect.y:0.###} width {rect.width:0.###} height {rect.height:0.###}");
        player.Print ();
        string line;
        // Reads until end of input; each line is one frame followed by a fresh board.
        while ((line = Console.ReadLine ()) != null) {
            player.Command (line);
            player.Print ();
        }
    }
}
