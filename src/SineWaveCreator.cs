/*
 * Adds a LineRenderer at start and, each frame, sets its lengthOfLineRenderer vertices along a
 * sine wave that moves over time at speed.
 */
using UnityEngine;

public class SineWaveCreator : MonoBehaviour 
{
	// public
	public int lengthOfLineRenderer = 20;
	public float speed = 3;

	public Color c1 = Color.yellow;
	public Color c2 = Color.red;

	// Use this for initialization
	void Start() 
	{
		LineRenderer lineRenderer = gameObject.AddComponent<LineRenderer>();
		lineRenderer.material = new Material(Shader.Find("Vertex Colors"));
		lineRenderer.SetColors(c1, c2);
		lineRenderer.SetWidth(0.01f,0.01f);
		lineRenderer.SetVertexCount(lengthOfLineRenderer);
	}

	// Update is called once per frame
	void Update () 
	{
		LineRenderer lineRenderer = GetComponent<LineRenderer>();
		//plot
		for(int i =0; i<lengthOfLineRenderer; i++)

		{	
			// Points sit 0.1 apart in x, so 20 vertices span 1.9 units, and the phase i +
			// time*speed shifts the wave.
			Vector3 pos = new Vector3(i*0.1f, Mathf.Sin(i + Time.time*speed),0);
			lineRenderer.SetPosition(i, pos);

		}
	}
}
