/*
 * Each time the object is enabled, scales a RectTransform to scaleVectorUp with LeanTween. On
 * completion it can tween back to scaleVectorDown and loop, disable or destroy the object, or snap
 * to scaleVectorDown. isRunning gates every new tween, so stopTween ends a loop and startTween
 * resumes it. With shouldChangeAPlha set, enabling restores full alpha and FixedUpdate fades it by
 * 0.07 per step.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class ScaleSizeAnim : MonoBehaviour
{
	public RectTransform targetTransform;
	public bool isAttachedWithTarget;
	public Vector3 scaleVectorUp;
	public Vector3 scaleVectorDown;
	public float timeToScale = 0.5f;
	public bool shouldRepeat;
	public bool playOnPause;
	public bool playOnActive = true;
	Vector3 orignalScale;
	public LeanTweenType tweenType = LeanTweenType.linear;
	public bool isRunning = true;
	public bool playOnstart = true;


	public bool ResetScaleOnDone;

	public bool shouldDisable;
	public bool shoulDestroy;
	public bool shouldChangeAPlha;
	public Image sprite;
	Color newColor;
	// Use this for initialization
	void Start ()
	{
	
	}
	void OnEnable()
	{
		if (isAttachedWithTarget) {
		
			targetTransform = GetComponent<RectTransform>();
		}
		if (playOnstart) {
		
			playTween ();
		}
		if (shouldChangeAPlha) {
			newColor = sprite.color;
			newColor.a = 1;
			sprite.color = newColor;
		}
	}
	void playTween()
	{
		if (isRunning) {
			LeanTween.scale (targetTransform, scaleVectorUp, timeToScale).setOnComplete (onComplete).setUseEstimatedTime (playOnPause).setEase (tweenType);
		}
	}

	void onComplete()
	{
		if (shouldRepeat && isRunning) {
		
			// Passing playTween as the completion callback forms the loop; this return tween sets
			// no ease.
			LeanTween.scale (targetTransform, scaleVectorDown, timeToScale).setOnComplete (playTween).setUseEstimatedTime (playOnPause);
		}
		if (shouldDisable) {
		
			gameObject.SetActive (false);
		}

		if (shoulDestroy) {
		
			Object.Destroy (gameObject);
		}
		if (ResetScaleOnDone) {
		
			transform.localScale = scaleVectorDown;
		}

	}

	void FixedUpdate()
	{
		if (shouldChangeAPlha) {
			if (sprite.color.a > 0) {
				// From an alpha of 1, fading takes 15 steps and ends slightly below zero, at
				// -0.05.
				newColor.a -= 0.07f;
				sprite.color = newColor;
			}
		}
	}

	public void stopTween()
	{
		isRunning = false;
		LeanTween.cancel (gameObject);
		transform.localScale = scaleVectorDown;
	}

	public void startTween()
	{
		isRunning = true;
		playTween ();
	}

	IEnumerator alphaRoutine()
	{
		float timeToGo = timeToScale;

		while (timeToGo>0) {
			
			yield return new WaitForSeconds (0.1f);
			timeToGo-= Time.deltaTime;
			newColor.a -= 0.1f;
			sprite.color = newColor;

		}

	}
}
