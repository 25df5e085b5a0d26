/*
 * Empty MonoBehaviour; Start and Update do nothing.
 */
using UnityEngine;

public class Humvee_Controller : MonoBehaviour
{
	void Start () {
	
	}
	
	void Update ()
    {
	
	}
}
