/*
 * Click handler for one of a piece's step options: it moves the parent piece onto the option's
 * square, updates the board and ends the turn.
 */
using UnityEngine;

public class MovingOptionMover : MonoBehaviour
{
    private FieldController fC;
    private GameController gC;
    // Start is called before the first frame update
    void Start()
    {
        fC = GameObject.Find("Field").GetComponent<FieldController>();
        gC = GameObject.Find("GameController").GetComponent<GameController>();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    private void OnMouseDown () {
        if (!gC.optionsMenu.activeSelf) {
            // Must run before the parent moves, since the old square is read from the parent's
            // position.
            fC.ChangeSquareValue((int)transform.parent.position.x, (int)transform.parent.position.y, (int)transform.position.x, (int)transform.position.y);
            transform.parent.position = transform.position;
            transform.parent.GetComponent<MovingOptionsController>().HideMovingOptions();
            gC.EndTurn();
            gC.PlayBaseMove();
        }
    }
}
