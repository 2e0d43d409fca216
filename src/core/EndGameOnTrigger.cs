/*
 * Quits the running application whenever EndGame is called.
 */
using UnityEngine;

public class EndGameOnTrigger : MonoBehaviour
{
    public void EndGame()
    {
        Application.Quit();
    }
}
