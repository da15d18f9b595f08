/*
 * Holds turn state and menu handling; black moves first because whitesTurn starts false. While a
 * game runs, SwitchColliders enables the side to move and disables the other, once per turn thanks
 * to the switched flag, which EndTurn resets after flipping the turn. A turn ends through a piece
 * step (MovingOptionMover calls EndTurn) or through the finish button after ball passes
 * (CubeFinishedMoving). Win stops this cycle and locks the pieces.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameController : MonoBehaviour
{
    private bool gameStarted;
    private bool gameOver;
    private bool whitesTurn;

    public bool played;
    public GameObject[] whites;
    public GameObject[] blacks;
    /// <summary>
    /// False until the current turn's colliders and background are set; EndTurn clears it.
    /// </summary>
    private bool switched;

    /// <summary>
    /// True once the ball has been passed this turn and not returned to its start.
    /// </summary>
    public bool cubeMoved;
    public bool baseChosen;

    public GameObject[] movingOptions;
    public GameObject background;
    public Button startButton;

    public GameObject cubeFinishedMovingButtonBlack;
    public GameObject cubeFinishedMovingButtonWhite;

    public GameObject whoWon;
    public GameObject creditsMenu;
    public GameObject creditsButton;
    public GameObject yourTurn;

    public GameObject optionsMenu;
    public GameObject optionsMenuButton;

    public GameObject tutorialMenuButton;
    public GameObject tutorialMenu;

    public AudioSource audioSource;
    public AudioClip[] baseMoveClips;
    public AudioClip[] ballMoveClips;
    // Start is called before the first frame update
    void Start () {
        baseChosen = false;
        gameStarted = false;
        gameOver = false;
        whitesTurn = false;
        cubeMoved = false;
        switched = false;
    }

    // Update is called once per frame
    void Update () {
        if (gameStarted) {
            // Cheap each frame because SwitchColliders returns at once after its first run in a
            // turn.
            SwitchColliders (whitesTurn);
        }
    }

    public void StartGame () {
        tutorialMenuButton.SetActive (false);
        gameStarted = true;
        // The credits objects are destroyed, not hidden; a destroyed Unity object tests false,
        // which is what OpenTutorialMenu checks for.
        Destroy (startButton.gameObject);
        Destroy (creditsMenu);
        Destroy (creditsButton);
        yourTurn.SetActive (true);
        optionsMenuButton.SetActive (true);
    }

    public void OpenCredits () {
        creditsMenu.SetActive (true);
        creditsButton.SetActive (false);
        tutorialMenuButton.SetActive (false);
    }

    public void CloseCredits () {
        creditsMenu.SetActive (false);
        creditsButton.SetActive (true);
        tutorialMenuButton.SetActive (true);
    }

    public void OpenOptionsMenu () {
        optionsMenu.SetActive (true);
        optionsMenuButton.SetActive (false);
    }

    public void CloseOptionsMenu () {
        optionsMenu.SetActive (false);
        optionsMenuButton.SetActive (true);
    }

    public void OpenTutorialMenu () {
        tutorialMenu.SetActive (true);
        tutorialMenuButton.SetActive (false);
        if (creditsButton) {
            creditsButton.SetActive(false);
        }
    }

    public void FinishedTutorial () {
        tutorialMenuButton.SetActive (true);
        creditsButton.SetActive(true);
    }

    /// <summary>
    /// Also sets the background to the moving side's colour. Every entry in both arrays needs a
    /// Collider2D.
    /// </summary>
    private void SwitchColliders (bool _whitesTurn) {
        if (!switched) {
            if (_whitesTurn) {
                background.GetComponent<SpriteRenderer> ().color = Color.white;
                foreach (GameObject white in whites) {
                    white.GetComponent<Collider2D> ().enabled = true;
                }
                foreach (GameObject black in blacks) {
                    black.GetComponent<Collider2D> ().enabled = false;
                }
            } else {
                background.GetComponent<SpriteRenderer> ().color = Color.black;
                foreach (GameObject black in blacks) {
                    black.GetComponent<Collider2D> ().enabled = true;
                }
                foreach (GameObject white in whites) {
                    white.GetComponent<Collider2D> ().enabled = false;
                }
            }
            switched = true;
        }
    }

    /// <summary>
    /// Disables every collider of the moving side, then enables the ball's collider found by name;
    /// doing this after the loop keeps the ball clickable whatever the loop switched off.
    /// </summary>
    public void CubeMoved () {
        cubeMoved = true;

        if (whitesTurn) {
            cubeFinishedMovingButtonWhite.SetActive (true);
            foreach (GameObject white in whites) {
                white.GetComponent<Collider2D> ().enabled = false;
            }
            GameObject.Find ("Cube - White").GetComponent<Collider2D> ().enabled = true;
        } else {
            cubeFinishedMovingButtonBlack.SetActive (true);
            foreach (GameObject black in blacks) {
                black.GetComponent<Collider2D> ().enabled = false;
            }
            GameObject.Find ("Cube - Black").GetComponent<Collider2D> ().enabled = true;
        }
    }

    /// <summary>
    /// Hides the finish button again because no pass is pending.
    /// </summary>
    public void CubeReturnedToStartingLocation () {
        cubeMoved = false;
        if (whitesTurn) {
            cubeFinishedMovingButtonWhite.SetActive (false);
        } else {
            cubeFinishedMovingButtonBlack.SetActive (false);
        }
    }

    /// <summary>
    /// Locks the ball before ending the turn so it stays unclickable until a pass or selection
    /// turns it on again.
    /// </summary>
    public void CubeFinishedMoving () {
        if (whitesTurn) {
            cubeFinishedMovingButtonWhite.SetActive (false);
            GameObject.Find ("Cube - White").GetComponent<Collider2D> ().enabled = false;
        } else {
            cubeFinishedMovingButtonBlack.SetActive (false);
            GameObject.Find ("Cube - Black").GetComponent<Collider2D> ().enabled = false;
        }
        EndTurn ();
    }

    public void HideEveryMovingOptions () {
        foreach (GameObject option in movingOptions) {
            option.SetActive (false);
        }
    }

    /// <summary>
    /// Index 0 of whites and blacks must be that side's ball, since its CubeController is read from
    /// there. Clearing switched makes the next Update hand the colliders to the new side.
    /// </summary>
    public void EndTurn () {
        // Store the new starting location of the current side's ball
        if (whitesTurn) {
            whites[0].GetComponent<CubeController> ().HideMovingOptions ();
            whites[0].GetComponent<CubeController> ().NotChosen ();
            whites[0].GetComponent<CubeController> ().SetThisLocation ((int) whites[0].transform.position.x, (int) whites[0].transform.position.y);
        } else {
            blacks[0].GetComponent<CubeController> ().HideMovingOptions ();
            blacks[0].GetComponent<CubeController> ().NotChosen ();
            blacks[0].GetComponent<CubeController> ().SetThisLocation ((int) blacks[0].transform.position.x, (int) blacks[0].transform.position.y);
        }

        whitesTurn = !whitesTurn;
        switched = false;
        cubeMoved = false;
    }

    /// <summary>
    /// Both texts get the same string and children 2 and 3 are shown, so whoWon needs at least four
    /// children.
    /// </summary>
    public void Win (bool isWhite) {
        // Stopping gameStarted freezes collider switching, so every piece and ball is locked here.
        gameStarted = false;
        gameOver = true;
        foreach (GameObject white in whites) {
            white.GetComponent<Collider2D> ().enabled = false;
        }
        foreach (GameObject black in blacks) {
            black.GetComponent<Collider2D> ().enabled = false;
        }
        if (isWhite) {
            whoWon.transform.GetChild(0).GetComponent<Text>().text = "White Win!!!";
            whoWon.transform.GetChild(1).GetComponent<Text>().text = "White Win!!!";
            whoWon.transform.GetChild(2).gameObject.SetActive(true);
            whoWon.transform.GetChild(3).gameObject.SetActive(true);
        } else {
            whoWon.transform.GetChild(0).GetComponent<Text>().text = "Black Win!!!";
            whoWon.transform.GetChild(1).GetComponent<Text>().text = "Black Win!!!";
            whoWon.transform.GetChild(2).gameObject.SetActive(true);
            whoWon.transform.GetChild(3).gameObject.SetActive(true);
        }
    }

    public void Replay () {
        // Reloading build index 0 resets all state, since it lives in scene objects.
        SceneManager.LoadScene(0);
    }

    public void PlayBaseMove () {
        // The int overload of Random.Range excludes its maximum, so any clip can be picked; an
        // empty array would fail on indexing.
        audioSource.clip = baseMoveClips[Random.Range(0, baseMoveClips.Length)];
        audioSource.Play();
    }

    public void PlayBallMove () {
        audioSource.clip = ballMoveClips[Random.Range(0, ballMoveClips.Length)];
        audioSource.Play();
    }
}
