/*
 * Handles the Escape key: it pauses the game and shows an exit popup. It also offers handlers for
 * quitting, resuming, and showing or hiding a no-coin panel.
 */
using System.Collections;
using UnityEngine;

public class OnBackEvent : MonoBehaviour {
    public GameObject exitPopUp;
    public GameObject noCOin;

    /// <summary>
    /// Set in Start to the most recently started instance.
    /// </summary>
    public static OnBackEvent Instance = null;

    public static bool isPause = false;

    // Use this for initialization
    void Start()
    {
        Instance = this;
    }

    // Update is called once per frame
    void Update () {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Setting timeScale to 0 freezes scaled time.
            Time.timeScale = 0;
            isPause = true;
            exitPopUp.SetActive (true);
        }
    }

    public void showNoCoin()
    {
        noCOin.SetActive(true);
    }

    public void hideNoCoin()
    {
        noCOin.SetActive(false);
    }

    public void onYesExit()
    {
        Application.Quit ();
    }

    public void onNoExit()
    {
        // Time resumes before the coroutine starts, because WaitForSeconds counts scaled time and
        // would never finish at timeScale 0.
        Time.timeScale = 1;
        StartCoroutine(setPause());
        exitPopUp.SetActive (false);
    }

    /// <summary>
    /// isPause stays true for half a second after resuming.
    /// </summary>
    IEnumerator setPause()
    {
        yield return new WaitForSeconds (0.5f);
        isPause = false;
    }
}
