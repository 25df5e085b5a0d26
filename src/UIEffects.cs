using UnityEngine;

/// <summary>
/// Menu effects, each an object named after it.
/// </summary>
public class UIEffects : MonoBehaviour
{
    public GameObject[] effects;

    public void Show(string name)
    {
        foreach (GameObject effect in effects)
        {
            if (effect.name == name)
            {
                effect.SetActive(true);
            }
        }
    }
}
