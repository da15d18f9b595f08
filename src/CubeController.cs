/*
 * Handles clicks on a side's ball and the pass markers it shows on that side's pieces. The chosen
 * flag tracks whether the ball is selected, and GameController.cubeMoved tells whether it has
 * already been passed this turn; together they decide whether a click shows markers, hides them or
 * cancels. startingLocation is the ball's square at turn start: a pass back there undoes the
 * turn's passing, and GameController.EndTurn stores the new square through SetThisLocation.
 */
using UnityEngine;

public class CubeController : MonoBehaviour
{
    public bool white;
    /// <summary>
    /// The side's pieces; each needs CircleController, MovingOptionsController and CircleCollider2D
    /// components for the calls below.
    /// </summary>
    public GameObject[] circles;
    private GameController gC;
    /// <summary>
    /// Whether the ball is selected; MovingOptionsController also clears it directly.
    /// </summary>
    public bool chosen;
    /// <summary>
    /// Truncated to int from the transform, so the ball must sit on whole-number coordinates for
    /// the comparisons to match.
    /// </summary>
    private Vector2Int startingLocation;
    // Start is called before the first frame update
    void Start()
    {
        gC = GameObject.Find("GameController").GetComponent<GameController>();
        chosen = false;
        startingLocation = new Vector2Int((int) transform.position.x, (int) transform.position.y);
    }

    /// <summary>
    /// Does nothing while the options menu is open. Every piece step option is hidden first, so
    /// selecting the ball cancels any half-made piece move.
    /// </summary>
    private void OnMouseDown () {
        if (!gC.optionsMenu.activeSelf) {
            gC.HideEveryMovingOptions ();

            // A second click on a selected ball deselects it.
            if (chosen) {
                if (gC.cubeMoved) {
                    chosen = false;
                    // Ball back where the turn began: passing is undone and the pieces become
                    // clickable again.
                    if ((int) transform.position.x == startingLocation.x && (int) transform.position.y == startingLocation.y) {
                        gC.cubeMoved = false;
                        HideMovingOptions ();
                        foreach (GameObject circle in circles) {
                            circle.GetComponent<CircleCollider2D> ().enabled = true;
                        }
                    }

                    foreach (GameObject circle in circles) {
                        circle.GetComponent<MovingOptionsController> ().HideMovingOptions ();
                    }
                } else {
                    // No pass made yet, so deselecting just restores the pieces' colliders.
                    foreach (GameObject circle in circles) {
                        circle.GetComponent<CircleCollider2D> ().enabled = true;
                    }
                    chosen = false;
                }
            } else {
                // First click: each piece works out its own pass marker, and piece colliders stay
                // on.
                foreach (GameObject circle in circles) {
                    circle.GetComponent<CircleController>().ShowCubeMoveOption();
                    circle.GetComponent<CircleCollider2D>().enabled = true;
                }

                chosen = true;
            }

            // After a pass that didn't return to the start, deselecting is reversed: markers are
            // recomputed from the ball's current square, piece colliders are turned off so the
            // pieces themselves can't be clicked, and the ball stays chosen.
            if (gC.cubeMoved && !chosen) {
                if (gC.baseChosen) {
                    foreach (GameObject circle in circles) {
                        circle.GetComponent<MovingOptionsController> ().HideMovingOptions ();
                    }
                }

                HideMovingOptions ();

                foreach (GameObject circle in circles) {
                    circle.GetComponent<CircleController> ().ShowCubeMoveOption ();
                    circle.GetComponent<CircleCollider2D> ().enabled = false;
                }

                HideMovingOptions ();

                foreach (GameObject circle in circles) {
                    circle.GetComponent<CircleController> ().ShowCubeMoveOption ();
                    circle.GetComponent<CircleCollider2D> ().enabled = false;
                }

                chosen = true;
            }
        }
    }

    /// <summary>
    /// Called when a piece that holds the ball or shows a pass marker is clicked.
    /// </summary>
    public void Move () {
        // Watch out for double move
        if (chosen) {
            if (gC.cubeMoved) {
                HideMovingOptions ();
            } else {
                // Not yet passed: a second selection cancels, hiding markers and turning off piece
                // colliders.
                HideMovingOptions ();
                foreach (GameObject circle in circles) {
                    circle.GetComponent<CircleCollider2D> ().enabled = false;
                }
                chosen = false;
            }
        } else {
            if (gC.baseChosen) {
            }

            // Not selected: markers are recomputed from the ball's square and piece colliders
            // disabled, as in OnMouseDown.
            HideMovingOptions ();

            foreach (GameObject circle in circles) {
                circle.GetComponent<CircleController> ().ShowCubeMoveOption ();
                circle.GetComponent<CircleCollider2D> ().enabled = false;
            }

            HideMovingOptions ();

            foreach (GameObject circle in circles) {
                circle.GetComponent<CircleController> ().ShowCubeMoveOption ();
                circle.GetComponent<CircleCollider2D> ().enabled = false;
            }

            chosen = true;
        }
    }

    /// <summary>
    /// GetComponentInChildren skips inactive objects, so only pieces whose marker is shown get
    /// their step options and marker hidden.
    /// </summary>
    public void HideMovingOptions () {
        foreach (GameObject circle in circles) {
            if (circle.GetComponentInChildren<CubeMoveOption>()) {
                circle.GetComponent<MovingOptionsController>().HideMovingOptions();
                circle.GetComponentInChildren<CubeMoveOption>().gameObject.SetActive(false);
            }
        }
    }

    public Vector2Int GetStartingLocation () {
        return startingLocation;
    }

    /// <summary>
    /// Called by EndTurn once the turn is over, making the ball's current square the new reference
    /// for undoing a pass.
    /// </summary>
    public void SetThisLocation (int x, int y) {
        startingLocation.x = x;
        startingLocation.y = y;
    }

    public void NotChosen () {
        chosen = false;
    }

    private void CheckWin () {
        if (white) {
            if (transform.position.y == 7) {
                gC.Win(true);
            }
        } else {
            if (transform.position.y == 0) {
                gC.Win(false);
            }
        }
    }

}
