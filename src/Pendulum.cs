/*
 * While the main game runs, swings this object about z at speed degrees per second and reverses
 * when the rotation quaternion's z passes ±0.3. Speed is clamped between zero and its starting
 * value, and reset sets it to half that value.
 */
using UnityEngine;

public class Pendulum : MonoBehaviour
{
	[SerializeField]
	public float speed;

	private bool hasReachedLeft;
	private bool hasReachedRight = true;

	public AccelerometerInput _mainGame;

	private float maxSpeed;
	void Start()
	{
		maxSpeed = speed;
	}


	void Update ()
	{
		if (!_mainGame.isRunning)
			return;
		if (speed < 0) {
			speed = 0;
			hasReachedLeft = false;
			hasReachedRight = true;
			transform.Rotate (new Vector3 (0, 0, 0));
		}
		if (speed > maxSpeed) {
			speed = maxSpeed;

		}
			
		if (!hasReachedLeft) 
		{
		
			transform.Rotate (new Vector3 (0, 0, speed) * Time.deltaTime);


			// localRotation.z is a quaternion component, not an angle, so 0.3 corresponds to about
			// 35 degrees.
			if (transform.localRotation.z >= 0.3f) {
				
				hasReachedLeft = true;
				hasReachedRight = false;
			}
		} 
		else if(!hasReachedRight)
		{
		
			transform.Rotate (new Vector3 (0, 0, -speed) * Time.deltaTime);

			if (transform.localRotation.z <= -0.3f) {

				hasReachedLeft = false;
				hasReachedRight = true;
			}

		}
		
		
	}

	public void reset()
	{
		
		hasReachedLeft = false;
		hasReachedRight = true;
		speed = (maxSpeed / 2f);
	}


		
}
