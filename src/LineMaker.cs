/*
 * Draws a line with a LineRenderer that it creates at start. In tutorial mode, drawing must be
 * enabled and none of the four alien panels or a ChooseAlien clone may be present; then it appends
 * the hand's position every frame. Outside that mode, it appends the world point under the first
 * touch while the touch moves and clears the line when the touch ends. Field i is the next vertex
 * index and must match the vertex count, so removeLines and drawPoints also set it.
 */
using UnityEngine;

public class LineMaker : MonoBehaviour 
{
	GameObject lineGO;
	public LineRenderer lineRenderer;
	public Material lineMaterial;
	public bool canDraw;
	protected int i = 0;


	public bool Istutorial;
	public RectTransform hand;
	public GameObject alienIvite;
	public GameObject alienInvitePlayer;
	public GameObject alienWildCard;
	public GameObject alienForcePanel;


	public Color c1 = Color.yellow;
	public Color c2 = Color.red;

	void Start()
	{

		lineGO = new GameObject("Line");
		lineGO.AddComponent<LineRenderer>();
		lineRenderer = lineGO.GetComponent<LineRenderer> ();
		lineRenderer.material = lineMaterial;
		lineRenderer.SetColors(c1, c2);
		lineRenderer.SetWidth(0.09F, 0.09F);
		lineRenderer.SetVertexCount(0);
	}


	public void removeLines()
	{
		canDraw = false;
		lineRenderer.SetVertexCount(0);
		i = 0;
	}
	void Update ()
	{
		


		if (Istutorial && canDraw && !alienIvite.activeSelf && !alienInvitePlayer.activeSelf && !alienWildCard.activeSelf && !alienForcePanel.activeSelf)
		{
			GameObject chooseAlien = GameObject.Find("ChooseAlien(Clone)"); 
			if (chooseAlien != null)
			{
				
				return;
			}
			lineRenderer.SetVertexCount(i + 1);
			Vector3 position = new Vector3(hand.transform.position.x, hand.transform.position.y, 0f);
			lineRenderer.SetPosition(i, position);
			i++;
			return;
		}


		if (Input.touchCount > 0 && canDraw)
		{
			
			Touch touch = Input.GetTouch(0);


			if (touch.phase == TouchPhase.Moved)
			{
				lineRenderer.SetVertexCount(i + 1);
				// A z of 15 is the distance in front of the camera at which ScreenToWorldPoint
				// places the point.
				Vector3 mousePos = new Vector3(Input.mousePosition.x, Input.mousePosition.y, 15);
				lineRenderer.SetPosition(i, Camera.main.ScreenToWorldPoint(mousePos));
				i++;
			}
			if(touch.phase == TouchPhase.Ended)
			{

				canDraw = false;
				lineRenderer.SetVertexCount(0);
				i = 0;

			}

		}
	}

	public void drawPoints(Vector3 p1, Vector3 p2)
	{
		lineRenderer.SetVertexCount(2);
		lineRenderer.SetPosition(0, p1);
		lineRenderer.SetPosition(1, p2);
		i = 2;
	}

}
