using UnityEngine;
using System.Collections.Generic;

public class RibbonEffect : MonoBehaviour
{
	List<Vector3> mArrayPos 	    = new List<Vector3>();
	Vector3 mStartPos 				= Vector3.zero;
	Vector3 mEndPos					= Vector3.zero;
	// Use this for initialization
	void Start ()
	{

	}
	// Update is called once per frame
	void Update ()
	{

	}
	
	// Will be called after all regular rendering is done
	void OnPostRender()
	{
		// Draws a fixed yellow line in the current matrices. This runs only when the component
		// sits on a camera.
		GL.PushMatrix();

		GL.Begin(GL.LINES);
		GL.Color(new Color(1f, 1f, 0f, 1f));
		GL.Vertex3(0, 0, -10);
		GL.Vertex3(100,100, -10);
		GL.End();

		
		GL.PopMatrix();
	}
}
