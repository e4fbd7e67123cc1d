/*
 * switchBaby vibrates the device, shows the good-night message and, after a 2-second delay, moves
 * target to the left point. On arrival, the crib image jumps to the right point with a random
 * sprite, the message hides and target moves back to its original point. The main game is then
 * reset. Setting shouldSwitch runs the same sequence from Update.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwitchBaby : MonoBehaviour 
{

	public Sprite[] cribSprites;
	public Image cribImage;
	public Transform _leftPosition;
	public Transform _rightPosition;
	public Transform _orignalPosition;
	public GameObject target;
	public float timeToMove;
	public float delay;
	public LeanTweenType easeType;

	public AccelerometerInput _mainGame;

	public GameObject goodNightMessage;

	public bool shouldSwitch;

	void Start()
	{
		
	}


	void Update()
	{
		if (shouldSwitch) {
		
			shouldSwitch = false;
			switchBaby ();
		}
	}

	public void switchBaby()
	{
		

		Handheld.Vibrate();

		goodNightMessage.SetActive (true);

		LeanTween.move (target,_leftPosition.position,timeToMove).setOnComplete(hasReachedLeftSide).setEase(easeType).setDelay(2);
	}
		
	void hasReachedLeftSide()
	{
		

		cribImage.gameObject.SetActive (false);
		cribImage.transform.position = _rightPosition.position;

		cribImage.sprite = cribSprites [Random.Range (0, cribSprites.Length)];

		cribImage.gameObject.SetActive (true);
		goodNightMessage.SetActive (false);

	
		LeanTween.move (target,_orignalPosition.position,timeToMove).setEase(easeType).setOnComplete(onReachedOrignal);

	}
	void onReachedOrignal()
	{
		_mainGame.reset ();
	}
}
