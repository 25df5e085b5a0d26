using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The loading bar: loads a scene asynchronously and fills the bar with its progress.
/// </summary>
public class Loading : MonoBehaviour
{
    public Image Bar;
    AsyncOperation op;

    public void levelName(string name)
    {
        op = Application.LoadLevelAsync(name);
    }

    void Update()
    {
        if (op != null && !op.isDone)
        {
            Bar.fillAmount = op.progress;
        }
    }
}
