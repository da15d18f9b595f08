// Drives the player's layout through the scripts as the player does: presses and clicks, a frame each.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// xUnit builds a new instance, and so a new Player, for each test, and the constructor clears the
/// static scene; the shared engine and the redirected console are why the tests run one at a time.
/// </summary>
public class GameTests
{
    private readonly Player player = new Player ();
    private readonly StringWriter output = new StringWriter ();
    private bool begun;

    public GameTests () {
        // Console output is captured so the tests can look for printed sounds.
        Console.SetOut (output);
    }

    /// <summary>
    /// Read through player each time, because a replay runs Lay again and gC then names a new
    /// controller.
    /// </summary>
    private GameController gC => player.gC;

    /// <summary>
    /// Runs the first frame if it has not run yet, then one frame a command.
    /// </summary>
    private void Play (params string[] commands) {
        // The first frame runs the Starts with no input; Play() with no commands only makes sure
        // that frame has run.
        if (!begun) {
            Engine.Frame (null);
            begun = true;
        }
        foreach (string command in commands) {
            player.Command (command);
        }
    }

    private static string Square (GameObject obj) {
        // Whole float positions print without decimals, e.g. "2,5".
        return obj.transform.position.x + "," + obj.transform.position.y;
    }

    /// <summary>
    /// The squares of the shown objects among these, in order.
    /// </summary>
    private static string Squares (IEnumerable<GameObject> objects) {
        // Hidden objects drop out, and the rest sort as strings, which matches numeric order while
        // every coordinate is one digit.
        return string.Join (" ", objects.Where (obj => obj.activeInHierarchy).Select (Square).OrderBy (square => square));
    }

    /// <summary>
    /// All 80 step targets of both sides.
    /// </summary>
    private string StepTargets => Squares (gC.movingOptions);
    /// <summary>
    /// Child 0 of each of the ten pieces is its pass target.
    /// </summary>
    private string PassTargets => Squares (gC.whites.Skip (1).Concat (gC.blacks.Skip (1)).Select (circle => circle.transform.GetChild (0).gameObject));
    private Color Background => gC.background.GetComponent<SpriteRenderer> ().color;

    private static void Move (GameObject obj, int x, int y) {
        // z is kept, so a moved ball stays in front of the pieces.
        obj.transform.position = new Vector3 (x, y, obj.transform.position.z);
    }

    private static bool Clickable (IEnumerable<GameObject> objects) {
        // All gives true for an empty sequence.
        return objects.All (obj => obj.GetComponent<Collider2D> ().enabled);
    }

    private static bool Unclickable (IEnumerable<GameObject> objects) {
        return objects.All (obj => !obj.GetComponent<Collider2D> ().enabled);
    }

    [Fact]
    public void StartShowsTurnAndHandsBlackTheBoard () {
        // Black moves first: its pieces and ball become clickable, white's stay off, and the
        // background turns black.
        Play ("press start");

        Assert.True (gC.yourTurn.activeSelf);
        Assert.True (gC.optionsMenuButton.activeSelf);
        Assert.True (Clickable (gC.blacks));
        Assert.True (Unclickable (gC.whites));
        Assert.Equal (Color.black, Background);
    }

    [Fact]
    public void CreditsOpenAndClose () {
        Play ("press credits");
        Assert.True (gC.creditsMenu.activeSelf);
        Assert.False (gC.creditsButton.activeSelf);
        Assert.False (gC.tutorialMenuButton.activeSelf);

        Play ("press close-credits");
        Assert.False (gC.creditsMenu.activeSelf);
        Assert.True (gC.creditsButton.activeSelf);
        Assert.True (gC.tutorialMenuButton.activeSelf);
    }

    [Fact]
    public void OpenOptionsMenuIgnoresClicksOnPieces () {
        // With options open, the click on black's piece at (1,7) shows no targets; once the menu
        // is closed, the same click shows its three on-board knight steps.
        Play ("press start", "press options", "click 1 7");
        Assert.Equal ("", StepTargets);

        Play ("press close-options", "click 1 7");
        Assert.Equal ("0,5 2,5 3,6", StepTargets);
    }

    [Fact]
    public void TutorialWalksFourPagesAndCloses () {
        Play ("press tutorial");
        TutorialController tutorial = gC.tutorialMenu.GetComponent<TutorialController> ();
        Assert.True (gC.tutorialMenu.activeSelf);

        // Three presses take the first page to the fourth; a fourth closes the menu and sets the
        // first page back.
        Play ("press next", "press next", "press next");
        Assert.Equal (new[] { false, false, false, true }, tutorial.pages.Select (page => page.activeSelf));

        Play ("press next");
        Assert.False (gC.tutorialMenu.activeSelf);
        Assert.True (tutorial.pages[0].activeSelf);
        Assert.True (gC.tutorialMenuButton.activeSelf);
        Assert.True (gC.creditsButton.activeSelf);
    }

    [Fact]
    public void StepMoveEndsTheTurn () {
        Play ("press start", "click 1 7");
        Assert.Equal ("0,5 2,5 3,6", StepTargets);

        // A second click on the same piece hides its targets but leaves baseChosen true; a third
        // click and a step to (2,5) then make the move.
        Play ("click 1 7");
        Assert.Equal ("", StepTargets);
        Assert.True (gC.baseChosen);

        Play ("click 1 7", "click 2 5");
        Assert.Equal ("2,5", Square (gC.blacks[1]));
        // fC.squares holds 2 for a black piece and 0 for an empty square, matching the pass-line
        // test's 1 for white and 2 for black.
        Assert.Equal (2, player.fC.squares[2, 5]);
        Assert.Equal (0, player.fC.squares[1, 7]);
        Assert.Contains ("sound: Base Move", output.ToString ());
        Assert.Equal ("", StepTargets);
        // After black's step the turn passes: white background, white clickable, black not.
        Assert.Equal (Color.white, Background);
        Assert.True (Clickable (gC.whites));
        Assert.True (Unclickable (gC.blacks));
    }

    [Fact]
    public void PassesChainUndoAndFinish () {
        CubeController ball = gC.blacks[0].GetComponent<CubeController> ();
        // Black's ball starts at (3,7) over its third piece; being in front, it takes the click
        // and shows pass targets on the other four pieces.
        Play ("press start", "click 3 7");
        Assert.Equal ("1,7 2,7 4,7 5,7", PassTargets);

        // The pass target at z -2 is frontmost on (5,7), so this click passes the ball there.
        Play ("click 5 7");
        Assert.Equal ("5,7", Square (gC.blacks[0]));
        Assert.Contains ("sound: Ball Move", output.ToString ());
        Assert.True (gC.cubeFinishedMovingButtonBlack.activeSelf);
        Assert.True (Unclickable (gC.blacks.Skip (1)));
        Assert.True (Clickable (new[] { gC.blacks[0] }));

        // Clicking the moved ball again offers every piece except the one now holding it, the
        // square it came from included.
        Play ("click 5 7");
        Assert.Equal ("1,7 2,7 3,7 4,7", PassTargets);

        // Passing back to the starting square undoes the pass: the finished button hides and all
        // of black becomes clickable again.
        Play ("click 3 7");
        Assert.Equal ("3,7", Square (gC.blacks[0]));
        Assert.False (gC.cubeFinishedMovingButtonBlack.activeSelf);
        Assert.True (Clickable (gC.blacks));

        // A new pass to (4,7), ended with the button, makes (4,7) the ball's starting location and
        // hands the turn to white.
        Play ("click 3 7", "click 4 7", "press finished");
        Assert.Equal (new Vector2Int (4, 7), ball.GetStartingLocation ());
        Assert.Equal (Color.white, Background);
        Assert.True (Clickable (gC.whites));
    }

    /// <summary>
    /// White's ball and a piece on (6,3), another piece on (6,7); black steps, white passes up column 6.
    /// </summary>
    private void WhitePassesToRowSeven () {
        // whites[4] is the fourth piece; moving it with the ball keeps the ball over a white
        // piece.
        Move (gC.whites[0], 6, 3);
        Move (gC.whites[4], 6, 3);
        Move (gC.whites[5], 6, 7);
        // Black steps its first piece from (1,7) to (0,5), then white clicks its ball and passes
        // it to (6,7), black's back row.
        Play ("press start", "click 1 7", "click 0 5", "click 6 3", "click 6 7");
    }

    /// <summary>
    /// Children 0 and 1 of whoWon are the text and its shadow.
    /// </summary>
    private string[] WhoWon => Enumerable.Range (0, 2).Select (i => gC.whoWon.transform.GetChild (i).GetComponent<Text> ().text).ToArray ();

    [Fact]
    public void WhiteBallOnRowSevenWins () {
        WhitePassesToRowSeven ();

        Assert.Equal (new[] { "White Win!!!", "White Win!!!" }, WhoWon);
        // Children 2 and 3, the replay button and the banner, show on a win.
        Assert.True (gC.whoWon.transform.GetChild (2).gameObject.activeSelf);
        Assert.True (gC.whoWon.transform.GetChild (3).gameObject.activeSelf);
    }

    [Fact]
    public void BlackBallOnRowZeroWins () {
        // Black moves first, so it can pass straight down column 0 from (0,3) to (0,0).
        Move (gC.blacks[0], 0, 3);
        Move (gC.blacks[1], 0, 3);
        Move (gC.blacks[2], 0, 0);
        Play ("press start", "click 0 3", "click 0 0");

        Assert.Equal (new[] { "Black Win!!!", "Black Win!!!" }, WhoWon);
    }

    [Fact]
    public void ReplayLaysTheBoardOutAfresh () {
        WhitePassesToRowSeven ();
        // Replay lays the scene out again, so gC below is the new controller.
        Play ("press replay");

        Assert.Equal ("1,0 2,0 3,0 4,0 5,0", Squares (gC.whites.Skip (1)));
        Assert.Equal ("1,7 2,7 3,7 4,7 5,7", Squares (gC.blacks.Skip (1)));
        Assert.True (gC.startButton.gameObject.activeInHierarchy);
        Assert.Equal (new[] { "", "" }, WhoWon);

        Play ("press start");
        Assert.True (Clickable (gC.blacks));
        Assert.True (Unclickable (gC.whites));
    }

    /// <summary>
    /// The expected values fit a 9:16 frame: 900/1800 = 0.5 against 0.5625 gives height 0.889 and y
    /// (1 - 0.889)/2 = 0.056; 1600/900 = 1.778 gives width 0.5625/1.778 = 0.316 and x 0.342.
    /// </summary>
    [Theory]
    [InlineData (900, 1800, 0, 0.056, 1, 0.889)]
    [InlineData (1600, 900, 0.342, 0, 0.316, 1)]
    public void CameraKeepsNineToSixteen (int width, int height, double x, double y, double rectWidth, double rectHeight) {
        Screen.width = width;
        Screen.height = height;
        // Screen is set before the first frame, the frame after which the rect is checked.
        Play ();

        Rect rect = player.camera.rect;
        // Compared to three decimal places.
        Assert.Equal (x, rect.x, 3);
        Assert.Equal (y, rect.y, 3);
        Assert.Equal (rectWidth, rect.width, 3);
        Assert.Equal (rectHeight, rect.height, 3);
    }

    [Fact]
    public void FirstClickOnTheBallAfterEndingATurnWithAPassShowsPassTargets () {
        // Black passes (3,7) to (5,7) and finishes, white passes (3,0) to (1,0) and finishes, and
        // black's first click on its ball at (5,7) must show targets at once.
        Play ("press start", "click 3 7", "click 5 7", "press finished", "click 3 0", "click 1 0", "press finished", "click 5 7");

        Assert.Equal ("1,7 2,7 3,7 4,7", PassTargets);
    }

    /// <summary>
    /// After a step each, the side to move clicks its ball, then its piece with no pass target, then its ball again.
    /// </summary>
    [Theory]
    [InlineData ("click 1 0,click 2 2,click 3 7,click 0 5,click 3 7", "2,7 4,7 5,7")]
    [InlineData ("click 1 0,click 0 2,click 2 7,click 4 6,click 3 0,click 0 2,click 3 0", "2,0 4,0 5,0")]
    public void ClickOnAPieceUnchoosesItsOwnBall (string commands, string passTargets) {
        // In the first row, white steps (1,0) to (2,2), then black clicks its ball, its piece at
        // (0,5), which is on no pass line from (3,7), and the ball again, leaving targets at
        // (2,7), (4,7) and (5,7); the second row has black step too before white does the same
        // from (3,0) with its piece at (0,2).
        Play ("press start", "click 1 7", "click 0 5");
        Play (commands.Split (','));

        Assert.Equal (passTargets, PassTargets);
    }

    /// <summary>
    /// Each side's ball on (3,4), a piece of its own on the far end of a line, and the square between.
    /// </summary>
    [Theory]
    [InlineData (3, 6, 3, 5)]
    [InlineData (3, 1, 3, 2)]
    [InlineData (6, 4, 5, 4)]
    [InlineData (0, 4, 1, 4)]
    [InlineData (5, 2, 4, 3)]
    [InlineData (1, 6, 2, 5)]
    [InlineData (1, 2, 2, 3)]
    [InlineData (5, 6, 4, 5)]
    public void PassLinesAreBlockedOnlyByOpposingPieces (int x, int y, int betweenX, int betweenY) {
        Play ();
        // Both sides are tested on the same (3,4) square, white first.
        foreach (GameObject[] side in new[] { gC.whites, gC.blacks }) {
            bool white = side == gC.whites;
            Move (side[0], 3, 4);
            // side[3] is the third piece, the one the ball starts over, so it stays under the
            // ball.
            Move (side[3], 3, 4);
            Move (side[1], x, y);
            CircleController circle = side[1].GetComponent<CircleController> ();

            // The square between gets the mover's own value (1 white, 2 black), which leaves the
            // line open, then the other side's, which closes it; e.g. from (3,4) to (3,6) the line
            // crosses (3,5).
            player.fC.squares[betweenX, betweenY] = white ? 1 : 2;
            circle.ShowCubeMoveOption ();
            Assert.True (circle.ActiveCubeOption ());

            player.fC.squares[betweenX, betweenY] = white ? 2 : 1;
            circle.ShowCubeMoveOption ();
            Assert.False (circle.ActiveCubeOption ());
        }
    }

    [Fact]
    public void NoPassTargetAKnightsStepAwayOrUnderTheBall () {
        // (1,6) is a knight's step from the ball at (3,7): two left, one down.
        Move (gC.blacks[1], 1, 6);
        Play ("press start", "click 3 7");

        // There is no target on (1,6), and none under the ball at (3,7).
        Assert.Equal ("2,7 4,7 5,7", PassTargets);
    }

    [Fact]
    public void SquaresOffTheBoardOrOccupiedAreNotEmpty () {
        Play ();

        // The board is 7 columns (0 to 6) by 8 rows (0 to 7); (0,0) starts empty because pieces
        // fill columns 1 to 5, while (1,0) and (1,7) hold starting pieces.
        Assert.True (player.fC.EmptySquare (0, 0));
        Assert.False (player.fC.EmptySquare (-1, 0));
        Assert.False (player.fC.EmptySquare (7, 0));
        Assert.False (player.fC.EmptySquare (0, -1));
        Assert.False (player.fC.EmptySquare (0, 8));
        Assert.False (player.fC.EmptySquare (1, 0));
        Assert.False (player.fC.EmptySquare (1, 7));
    }
}
