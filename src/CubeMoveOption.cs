/*
 * Click handler for a piece's pass marker: it moves the side's ball onto the marker, then decides
 * whether the game is won, the pass was undone, or a pass stands and the turn waits for the finish
 * button. The ball's controller is reached through the parent piece's CircleController.
 */
using UnityEngine;

public class CubeMoveOption : MonoBehaviour
{
    private GameController gC;
    private CubeController cuC;
    // Start is called before the first frame update
    void Start()
    {
        gC = GameObject.Find("GameController").GetComponent<GameController>();
        // Requires the marker to be a direct child of a piece.
        cuC = transform.parent.GetComponent<CircleController>().cube.GetComponent<CubeController>();
    }

    void Update () {
    }

    private void OnMouseDown () {
        if (!gC.optionsMenu.activeSelf) {
            cuC.HideMovingOptions ();
            // The ball jumps to the marker's own position, so the marker must sit on its piece's
            // square.
            transform.parent.GetComponent<CircleController> ().cube.transform.position = transform.position;

            // A white ball reaching row 7 or a black ball reaching row 0 ends the game; the ball
            // move sound is still played afterwards.
            if (transform.parent.GetComponent<CircleController> ().white && transform.position.y == 7) {
                gC.Win (true);
            } else if (!transform.parent.GetComponent<CircleController> ().white && transform.position.y == 0) {
                gC.Win (false);
            } else {
                // Landing on the turn's starting square undoes passing: flags are cleared and all
                // of this side's pieces become clickable again; entries without a CircleCollider2D
                // are skipped.
                if (cuC.GetStartingLocation ().x == transform.position.x && cuC.GetStartingLocation ().y == transform.position.y) {
                    gC.cubeMoved = false;
                    gC.CubeReturnedToStartingLocation ();
                    cuC.NotChosen ();

                    if (cuC.white) {
                        foreach (GameObject white in gC.whites) {
                            if (white.GetComponent<CircleCollider2D> ()) {
                                white.GetComponent<CircleCollider2D> ().enabled = true;
                            }
                        }
                    } else {
                        foreach (GameObject black in gC.blacks) {
                            if (black.GetComponent<CircleCollider2D> ()) {
                                black.GetComponent<CircleCollider2D> ().enabled = true;
                            }
                        }
                    }
                } else {
                    // Any other square counts as a pass; GameController locks the pieces and shows
                    // the finish button.
                    gC.CubeMoved ();
                }
            }
            gC.PlayBallMove ();
        }
    }
}
