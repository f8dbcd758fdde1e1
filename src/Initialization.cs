/*
 * Fits the camera to the screen and initializes advertising and Google Play Games. It then signs
 * in. Whatever the result, the callback keeps this object and the camera across scene loads and
 * opens the Menu scene.
 */
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.SceneManagement;

public class Initialization : MonoBehaviour
{
    public Camera gameCamera;

    void Start()
    {
        gameObject.name = "FruitMachineRoot";
        float targetaspect = 16.0f / 9.0f;
        float screenaspect = (float)Screen.height / Screen.width;
        // This only applies when the screen is taller than 16:9, so the orthographic size grows as
        // height grows relative to the 16:9 width.
        if (screenaspect > targetaspect)
        {
            float sw = Screen.width * targetaspect;
            gameCamera.orthographicSize = Screen.height * 75 / sw;
        }

        Advertisement.Initialize("YOUR_GAME_ID", false);

        PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder().RequestIdToken().Build();
        PlayGamesPlatform.InitializeInstance(config);
        PlayGamesPlatform.DebugLogEnabled = true;
        PlayGamesPlatform.Activate();
        Social.localUser.Authenticate(AuthenticationCallback);
    }

    private void AuthenticationCallback(bool success, string message)
    {
        Debug.Log("AuthenticationResult: " + message);
        Continue();
    }

    private void Continue()
    {
        DontDestroyOnLoad(gameObject);
        DontDestroyOnLoad(gameCamera);
        SceneManager.LoadScene("Menu");
    }
}
