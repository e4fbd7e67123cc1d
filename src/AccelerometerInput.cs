/*
 * Runs a rocking game from the phone's motion. After setStart, a coroutine samples the
 * accelerometer every delay seconds. When the scaled acceleration magnitude lies between 10.5 and
 * 15, it raises audio volume and pendulum speed; otherwise it lowers both. FixedUpdate maps speed
 * to the bar fill. When speed reaches 39, it starts a timed coroutine that stops tracking and
 * calls SwitchBaby, and a drop below 38 cancels that coroutine first. SwitchBaby later calls
 * reset, which restores volume, resets the pendulum and restarts tracking.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class AccelerometerInput : MonoBehaviour {


	public bool isRunning;
	public float delay;
	public Text _debugText;
	public AudioSource _audioSource;
	public float multiplier;
	public float volumeFloat;
	public Pendulum _pendulumn;
	public GameObject sleepingAnim;
	public GameObject cryingAnim;

	public GameObject musicAnims;

	public Image _bar;
	public SwitchBaby _switchBaby;
	private bool hasBabySwitchCalled;
	public Shake _shake;

	private float timeToRun;

	public float delayForGoodNight = 3f;

	void Start()
	{
		_bar.color = Color.green;
	}


	public void setStart()
	{
		isRunning = true;
		StartCoroutine ("KeepMovementTrack");
	}

	public void restartGame()
	{
		Application.LoadLevel (0);
	}
	void FixedUpdate()
	{
		if (!isRunning)
			return;

		// The fill assumes a top speed near 40, so a speed of 20 shows half a bar.
		_bar.fillAmount = _pendulumn.speed / 40f;

		// The gap between 39 and 38 stops small dips from toggling the countdown on every physics
		// step, and the flag starts the coroutine once per crossing.
		if (_pendulumn.speed >= 39 && !hasBabySwitchCalled) {
			hasBabySwitchCalled = true;
			Debug.Log ("Called");
			timeToRun = delayForGoodNight;
			StartCoroutine("startSwitchBaby");
		} 
		else if (_pendulumn.speed < 38 && hasBabySwitchCalled) 
		{
			hasBabySwitchCalled = false;
			Debug.Log ("Cancelled");
			StopCoroutine ("startSwitchBaby");
		}
	}
	IEnumerator KeepMovementTrack()
	{
		while(isRunning)
		{
			yield return new WaitForSeconds(delay);
			setTextAndColor();

			// getSum reads the sensor twice. A reading of 12 raises speed by volumeFloat*100,
			// while any reading outside the band lowers it at half that rate.
			if (getSum () > 10.5f && getSum () < 15) 
			{
				_audioSource.volume += volumeFloat;
				_pendulumn.speed += volumeFloat * 100;
			} 
			else 
			{
				_audioSource.volume -= volumeFloat;
				_pendulumn.speed -= volumeFloat * 50;

			}
		}
	}

	void setTextAndColor()
	{
		_debugText.text = "Current Speed: " + _pendulumn.speed.ToString("00");

		if (_pendulumn.speed < 30) 
		{
			_bar.color = Color.red;
		} 
		else if(_pendulumn.speed > 35)
		{
			_bar.color = Color.green;
		}

		if (_pendulumn.speed < 20) 
		{
		
			sleepingAnim.SetActive(false);
			cryingAnim.SetActive(true);
			_shake.canShake = true;
		} 
		else if (_pendulumn.speed > 30) 
		{
			_bar.color = Color.green;
			sleepingAnim.SetActive(true);
			cryingAnim.SetActive(false);
			_shake.canShake = false;
		}

		if (_pendulumn.speed < 10f) 
		{
			musicAnims.SetActive(false);
		}

		if (_pendulumn.speed > 15f) 
		{
			musicAnims.SetActive(true);
		}
	}

	float getSum()
	{
		
		return Input.acceleration.magnitude * multiplier;
	}

	float getSqtSum()
	{
		return Input.acceleration.x * multiplier;
	}


	IEnumerator startSwitchBaby()
	{
		yield return new WaitForSeconds (delayForGoodNight);
		StopCoroutine ("KeepMovementTrack");
		isRunning = false;
		_switchBaby.switchBaby ();
	}

	public void reset()
	{
		_audioSource.volume = 1;
		_pendulumn.reset ();
		setStart ();
	}

}
