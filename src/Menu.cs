/*
 * Menu scene controller that switches between an info tab and a score tab. The chosen tab gets the
 * front sprite and moves into the front container, and the other tab goes to the back. The Play
 * button loads the "Main" scene.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class Menu : MonoBehaviour
{
    public GameObject infoContainer;
    public GameObject scoreContainer;
    public Image scoreTab;
    public Image infoTab;
    public Sprite frontTabSprite;
    public Sprite backTabSprite;

    public Transform backTabContainer;
    public Transform frontTabContainer;
    public ScoreBoard scoreBoard;
    public GameObject googlePlayButton;

    private void Start()
    {
        // Signed-in players see the info tab before their first game and the scores after it.
        // Signed-out players get info only, with the score tab hidden and the Google Play button
        // shown.
        googlePlayButton.SetActive(!Social.localUser.authenticated);
        if (Social.localUser.authenticated)
        {
            if (Global.GamesPlayed == 0)
            {
                InfoButton();
            }
            else
            {
                ScoreButton();
            }
        }
        else
        {
            DisableScoreboard();
        }
    }

    public void GooglePlayButton()
    {
        // A failed sign-in leaves the menu as it was.
        Social.localUser.Authenticate((success, message) =>
        {
            if (!success) return;
            scoreTab.gameObject.SetActive(true);
            ScoreButton();
            googlePlayButton.SetActive(false);
        });
    }

    public void PlayButton()
    {
        SceneManager.LoadScene("Main");
    }

    public void InfoButton()
    {
        infoContainer.SetActive(true);
        scoreContainer.SetActive(false);

        scoreTab.sprite = backTabSprite;
        infoTab.sprite = frontTabSprite;

        // Swapping parents moves each tab into the container that matches its new front or back
        // role.
        scoreTab.transform.SetParent(backTabContainer);
        infoTab.transform.SetParent(frontTabContainer);
    }

    public void ScoreButton()
    {
        infoContainer.SetActive(false);
        scoreContainer.SetActive(true);

        scoreTab.sprite = frontTabSprite;
        infoTab.sprite = backTabSprite;

        scoreTab.transform.SetParent(frontTabContainer);
        infoTab.transform.SetParent(backTabContainer);

        // Each time this tab is shown, the scoreboard clears and requests both leaderboards again.
        scoreBoard.LoadScores();
    }

    private void DisableScoreboard()
    {
        // Running InfoButton first leaves the info content visible and the score tab in the back
        // container before the tab is hidden.
        InfoButton();
        scoreTab.gameObject.SetActive(false);
    }
}
