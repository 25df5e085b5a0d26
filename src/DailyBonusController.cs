using System.Collections;
using UnityEngine;

/// <summary>
/// The spin wheel: picks a segment by its chance, turns the wheel to it and reports the prize to
/// the spin panel.
/// </summary>
public class DailyBonusController : MonoBehaviour
{
    public BonusItem[] items;
    public Transform wheel;
    public DailySpinUIController spinUI;
    public float spinTime = 3f;

    public void ChoiceRandom(bool useSpin)
    {
        StartCoroutine(Spin(items[ProbabilityController.ChoiceRandom(items)], useSpin));
    }

    IEnumerator Spin(BonusItem item, bool useSpin)
    {
        float angle = 0;
        for (int i = 0; i < wheel.childCount; i++)
        {
            if (wheel.GetChild(i) == item.transform)
            {
                angle = 360f * i / wheel.childCount;
            }
        }
        // Two full turns, then on to the segment.
        float total = 720f + angle, turned = 0;
        wheel.localRotation = Quaternion.identity;
        while (turned < total)
        {
            float step = Mathf.Min(total - turned, total * Time.deltaTime / spinTime);
            wheel.Rotate(0, 0, -step);
            turned += step;
            yield return null;
        }
        spinUI.spinComplete(item.id, useSpin);
    }
}
