/*
 * Holds the tutorial title references, and Play hands control to Gaming.instance.GoGame.
 */
using UnityEngine;
using UnityEngine.UI;

public class TutorialUI : MonoBehaviour {
    public GameObject title;
    public Text gamename ;

    public void Play()
    {
        Gaming.instance.GoGame();
    }
}
