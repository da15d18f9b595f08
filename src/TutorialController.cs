/*
 * Steps through the tutorial pages and, after the last one, closes the tutorial and restores the
 * menu buttons.
 */
using UnityEngine;

public class TutorialController : MonoBehaviour
{
    public GameObject[] pages;
    public GameObject continueButtons;
    private int currentPage;
    private GameController gC;
    // Start is called before the first frame update
    void Start()
    {
        gC = GameObject.Find("GameController").GetComponent<GameController>();
        currentPage = 0;
    }

    public void NextPage () {
        // Page 3 is treated as the last, so pages needs at least four entries; page 0 is
        // reactivated so a reopened tutorial starts at the beginning.
        if (currentPage == 3) {
            currentPage = 0;
            pages[3].SetActive(false);
            pages[0].SetActive(true);
            gameObject.SetActive(false);
            gC.FinishedTutorial();
        } else {
            pages[currentPage].SetActive(false);
            currentPage++;
            pages[currentPage].SetActive(true);
        }
    }
}
