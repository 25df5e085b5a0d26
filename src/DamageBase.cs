/*
 * Holds the damage settings for a hit and decides by tag whether the struck object may be damaged.
 */
using UnityEngine;


public class DamageBase : MonoBehaviour {

    [HideInInspector]
    public GameObject Owner;
    public int Damage = 2;


    public string[] TargetTag = new[] { "EnemyBody" };
    public string[] IgnoreTag;

    public GameObject[] Effect;

   


    /// <summary>
    /// Only IgnoreTag is consulted: any tag not listed there returns true.
    /// </summary>
    public bool DoDamageCheck(GameObject gob)
    {
        for (int i = 0; i < IgnoreTag.Length; i++)
        {
            if (IgnoreTag[i] == gob.tag)
            {

                return false;
            }
        }
        return true;
    }
}
