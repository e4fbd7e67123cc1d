using UnityEngine;

public class Shake : MonoBehaviour {

	public bool canShake;
	bool shake = true;
	public float speed;
	public Vector3 shakeVector;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () 
	{
		// Starts a new iTween shake every frame while canShake is on.
		if(canShake)
			iTween.ShakePosition(gameObject, shakeVector, speed);
	}
}
