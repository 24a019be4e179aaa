/*
 * Attachable MonoBehaviour whose Start and Update do nothing.
 */
using UnityEngine;

public class FightTestTool : MonoBehaviour {

	void Start () 
    {
	
	}
	
    void Update()
    {

    }
}
