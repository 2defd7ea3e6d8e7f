using UnityEngine;

/// <summary>
/// A green tile of the tutorial: shows message number once, when the player steps on it.
/// </summary>
public class TutorialTile : MonoBehaviour {

    public int number;
    private bool shown;

    void OnTriggerEnter(Collider col)
    {
        if (col.tag == "Player" && !shown)
        {
            shown = true;
            GameManager.DisplayTutorial(number);
        }
    }
}
