/*
 * Decides whether the side's ball, held by another piece, can be passed to this piece. The piece
 * must share a row, column or diagonal with the ball, and no opposing piece may sit on a square
 * strictly between them. Board values come from the field's squares grid (1 for white, 2 for
 * black), while the ball's position is read from its transform. The result only toggles a child
 * marker; HoldingCube and ActiveCubeOption let other components ask whether this piece has the
 * ball or is offered as a pass target.
 */
using UnityEngine;

public class CircleController : MonoBehaviour
{
    /// <summary>
    /// True for a white piece; picks which board value counts as blocking (2 for white, 1 for
    /// black).
    /// </summary>
    public bool white;
    /// <summary>
    /// The side's ball; every position test in this class compares against its transform.
    /// </summary>
    public GameObject cube;
    /// <summary>
    /// Child marker shown when the ball can be passed here; cached in Start before it is hidden.
    /// </summary>
    private GameObject cubeMoveOption;
    private bool canMove;
    private FieldController fC;
    // Start is called before the first frame update
    void Start () {
        fC = GameObject.Find ("Field").GetComponent<FieldController> ();

        // GetComponentInChildren only finds components on active objects, so the marker must be
        // found while still active; it is hidden right after, and this cached reference is how it
        // is reached later.
        cubeMoveOption = GetComponentInChildren<CubeMoveOption>().gameObject;
        cubeMoveOption.SetActive (false);

        canMove = HoldingCube ();
    }

    /// <summary>
    /// Exact float comparison of x and y, so this holds only when the ball sits on the same grid
    /// position as the piece; z is ignored.
    /// </summary>
    public bool HoldingCube () {
        if (cube.transform.position.x == transform.position.x && cube.transform.position.y == transform.position.y) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Reports whether the pass marker is shown, which MovingOptionsController treats the same as
    /// holding the ball.
    /// </summary>
    public bool ActiveCubeOption () {
        if (cubeMoveOption.activeSelf) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Each branch walks only the squares strictly between the two ends, so the endpoints are never
    /// checked and neighbouring squares have nothing to test. Only the opposing colour's value
    /// blocks; empty squares and own pieces don't. The marker's active state is set at the end in
    /// both cases, so an earlier result is overwritten.
    /// </summary>
    public void ShowCubeMoveOption () {
        bool move = true;

        // Circle and ball on same spot
        if (transform.position.x == cube.transform.position.x && transform.position.y == cube.transform.position.y) {
            // Covers the holding piece itself; this case also enters the vertical branch below,
            // where the loop is empty, so move stays false.
            move = false;
        }

        // Starting movement, check if in field
        // X-axis not moving, so vertical
        if (transform.position.x == cube.transform.position.x) {
            // If on higher place
            if (transform.position.y > cube.transform.position.y) {
                // Piece above the ball: with the ball at y 2 and the piece at y 5, i takes 3 and 4
                // in this column.
                for (int i = (int) cube.transform.position.y + 1; i < (int) transform.position.y; i++) {
                    if (white) {
                        if (fC.squares[(int)transform.position.x, i] == 2) {
                            move = false;
                        }
                    } else {
                        if (fC.squares[(int)transform.position.x, i] == 1) {
                            move = false;
                        }
                    }
                }
            } else {
                // Piece below the ball, so the range runs up from the piece instead.
                for (int i = (int) transform.position.y + 1; i < (int) cube.transform.position.y; i++) {
                    if (white) {
                        if (fC.squares[(int)transform.position.x, i] == 2) {
                            move = false;
                        }
                    } else {
                        if (fC.squares[(int)transform.position.x, i] == 1) {
                            move = false;
                        }
                    }
                }
            }
        }
        // Y-axis not moving, so horizontal
        else if (transform.position.y == cube.transform.position.y) {
            // Ball to the right: with the piece at x 1 and the ball at x 4, columns 2 and 3 on
            // this row are checked.
            if (cube.transform.position.x > transform.position.x) {
                for (int i = (int)transform.position.x + 1; i < (int)cube.transform.position.x; i++) {
                    if (white) {
                        if (fC.squares[i, (int)transform.position.y] == 2) {
                            move = false;
                        }
                    } else {
                        if (fC.squares[i, (int)transform.position.y] == 1) {
                            move = false;
                        }
                    }
                }
            } else {
                for (int i = (int) cube.transform.position.x + 1; i < (int) transform.position.x; i++) {
                    if (white) {
                        if (fC.squares[i, (int)transform.position.y] == 2) {
                            move = false;
                        }
                    } else {
                        if (fC.squares[i, (int)transform.position.y] == 1) {
                            move = false;
                        }
                    }
                }
            }
        }
        // Circle's coordinate sum is equal to ball's, so on the same diagonal
        else if (transform.position.x + transform.position.y == cube.transform.position.x + cube.transform.position.y) {
            // If ball is on left
            if (cube.transform.position.x < transform.position.x) {
                // Equal x+y means a diagonal where y falls as x rises. From the ball at (2,4)
                // toward the piece at (4,2), i is 3 and the square checked is (3, 4-1) = (3,3).
                for (int i = (int)cube.transform.position.x + 1; i < (int)transform.position.x; i++) {
                    if (white) {
                        if (fC.squares[i, (int)cube.transform.position.y - (i - (int)cube.transform.position.x)] == 2) {
                            move = false;
                        }
                    } else {
                        if (fC.squares[i, (int)cube.transform.position.y - (i - (int)cube.transform.position.x)] == 1) {
                            move = false;
                        }
                    }
                }
            } else {
                // Ball on the right, so the walk starts from the piece's column with the same
                // y-falls-as-x-rises step.
                for (int i = (int)transform.position.x + 1; i < (int)cube.transform.position.x; i++) {
                    if (white) {
                        if (fC.squares[i, (int)transform.position.y - (i-(int)transform.position.x)] == 2) {
                            move = false;
                        }
                    } else {
                        if (fC.squares[i, (int)transform.position.y - (i - (int)transform.position.x)] == 1) {
                            move = false;
                        }
                    }
                }
            }
        }
        // Circle's coordinate difference is equal to ball's, so on the other diagonal
        else if (transform.position.y - transform.position.x == cube.transform.position.y - cube.transform.position.x) {
            // Equal y-x means y rises with x. From the piece at (1,1) toward the ball at (3,3), i
            // is 2 and the square checked is (2, 1+1) = (2,2).
            if ((int)cube.transform.position.x > (int)transform.position.x) {
                for (int i = (int) transform.position.x + 1; i < (int) cube.transform.position.x; i++) {
                    if (white) {
                        if (fC.squares[i, (int)transform.position.y + (i - (int)transform.position.x)] == 2) {
                            move = false;
                        }
                    } else {
                        if (fC.squares[i, (int)transform.position.y + (i - (int)transform.position.x)] == 1) {
                            move = false;
                        }
                    }
                }
            } else {
                // Ball on the left, so the walk starts from the ball's column and climbs.
                for (int i = (int) cube.transform.position.x + 1; i < (int) transform.position.x; i++) {
                    if (white) {
                        if (fC.squares[i, (int)cube.transform.position.y + (i - (int)cube.transform.position.x)] == 2) {
                            move = false;
                        }
                    } else {
                        if (fC.squares[i, (int)cube.transform.position.y + (i - (int)cube.transform.position.x)] == 1) {
                            move = false;
                        }
                    }
                }
            }
        }
        // Circle has not the correct position to move there
        else {
            // Not in line with the ball in any of the four directions, so no pass is offered.
            move = false;
        }
        
        if (move) {
            cubeMoveOption.SetActive (true);
        } else {
            cubeMoveOption.SetActive(false);
        }
    }
}
