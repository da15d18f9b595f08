/*
 * Handles clicks on a piece. A piece that holds the ball or shows a pass marker hands the click to
 * the ball's Move; any other piece toggles its step options, each shown only on an empty on-board
 * square. MovingOptionMover then carries out the chosen step.
 */
using UnityEngine;

public class MovingOptionsController : MonoBehaviour
{
    /// <summary>
    /// Option objects placed on the squares this piece could step to; their positions define the
    /// candidate squares.
    /// </summary>
    public GameObject[] movingOptions;
    private FieldController fC;
    private CircleController ciC;
    private CubeController cuC;
    private GameController gC;
    // Start is called before the first frame update
    void Start()
    {
        fC = GameObject.Find("Field").GetComponent<FieldController>();
        ciC = GetComponent<CircleController>();
        cuC = ciC.cube.GetComponent<CubeController>();
        gC = GameObject.Find("GameController").GetComponent<GameController>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnMouseDown () {
        // Read before every option is hidden below, so a second click can toggle them off.
        bool optionsShown = false;

        foreach (GameObject option in movingOptions) {
            if (option.activeSelf) {
                optionsShown = true;
            }
        }

        // This hiding and deselecting of the ball happen even while the options menu is open.
        gC.HideEveryMovingOptions();
        UnChooseBall();

        if (!gC.optionsMenu.activeSelf) {
            if (ciC.HoldingCube() == false && ciC.ActiveCubeOption() == false) {
                // A second click on a piece whose options were showing leaves them hidden.
                if (optionsShown) {
                    HideMovingOptions ();
                    gC.baseChosen = true;
                } else {
                    // Clears every piece's options and the ball's markers so only one selection is
                    // visible.
                    HideAllMovingOptions ();

                    CheckMoves ();

                    gC.baseChosen = false;
                }
            }
            else {
                cuC.Move();
            }
        }
    }

    private void HideAllMovingOptions () {
        foreach (GameObject circle in cuC.circles) {
            circle.GetComponent<MovingOptionsController> ().HideMovingOptions ();
        }
        cuC.HideMovingOptions ();
    }

    /// <summary>
    /// Positions are truncated to int; options off the board fail InField and stay hidden.
    /// </summary>
    public void CheckMoves () {
        for (int i = 0; i < movingOptions.Length; i++) {
            if (fC.EmptySquare((int) movingOptions[i].transform.position.x, (int) movingOptions[i].transform.position.y)) {
                movingOptions[i].SetActive(true);
            } else {
                movingOptions[i].SetActive(false);
            }
        }
    }

    public void HideMovingOptions () {
        foreach (GameObject option in movingOptions) {
            option.SetActive(false);
        }
    }

    private void UnChooseBall () {
        cuC.chosen = false;
    }
}
