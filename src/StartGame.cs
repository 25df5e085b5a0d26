/*
 * Begins loading the "Main" scene asynchronously and shows its progress on a fill bar.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class StartGame : MonoBehaviour
{

    public UnityEngine.UI.Image Bar;
    AsyncOperation op;

    void Start()
    {
        op = Application.LoadLevelAsync("Main");
    }

    void Update()
    {

        if (!op.isDone)
        {

            // progress runs from 0 to 1 and sets the bar's fill fraction directly.
            Bar.fillAmount = op.progress;

        }
    }
}
