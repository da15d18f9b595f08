/*
 * Keeps a 7 by 8 grid of piece occupancy (0 empty, 1 white, 2 black), built from piece positions
 * at start and updated when a piece steps. The ball is not tracked in this grid.
 */
using UnityEngine;

public class FieldController : MonoBehaviour
{
    /// <summary>
    /// Indexed [x, y]; the sizes match the ranges InField accepts.
    /// </summary>
    public int[,] squares;
    public GameObject[] whiteCircles;
    public GameObject[] blackCircles;
    // Start is called before the first frame update
    void Start()
    {
        squares = new int[7, 8];
        InitiateField();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Positions are compared as exact floats, so pieces must sit on whole-number squares or they
    /// aren't recorded. If a white and a black piece share a square, the black value wins because
    /// it is written last.
    /// </summary>
    void InitiateField () {
        for (int i = 0; i < squares.GetLength(0); i++) {
            for (int j = 0; j < squares.GetLength(1); j++) {
                bool empty = true;
                foreach (GameObject circle in whiteCircles) {
                    if (circle.transform.position.x == i && circle.transform.position.y == j) {
                        squares[i, j] = 1;
                        empty = false;
                    }
                }

                foreach (GameObject circle in blackCircles) {
                    if (circle.transform.position.x == i && circle.transform.position.y == j) {
                        squares[i, j] = 2;
                        empty = false;
                    }
                }

                if (empty) {
                    squares[i, j] = 0;
                }
            }
        }
    }

    /// <summary>
    /// InField is checked first and &amp;&amp; short-circuits, so off-board coordinates return
    /// false instead of indexing out of range.
    /// </summary>
    public bool EmptySquare (int x, int y) {
        if (InField(x, y) && squares[x, y] == 0) {
            return true;
        } else {
            return false;
        }
    }

    public bool InField (int x, int y) {
        if (x >= 0 && x <= 6 && y >= 0 && y <= 7) {
            return true;
        } else {
            return false;
        }
    }

    /// <summary>
    /// Copies before clearing so the value travels to the new square. There is no bounds check;
    /// MovingOptionMover passes squares that CheckMoves already found on the board and empty.
    /// </summary>
    public void ChangeSquareValue (int oldX, int oldY, int newX, int newY) {
        squares[newX, newY] = squares[oldX, oldY];
        squares[oldX, oldY] = 0;
    }
}
