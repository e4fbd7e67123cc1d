/*
 * While enabled, activates one tear every speed seconds in array order. Once all tears are shown,
 * it hides them, waits twice as long and starts again from the first.
 */
using UnityEngine;
using System.Collections;

public class TearsAnimation : MonoBehaviour 
{
	public GameObject[] tears;
	public float speed;

	private int count;


	void OnEnable()
	{
		count = 0;
		setAllFalse ();
		StartCoroutine ("playAnimation");
	}

	void OnDisable()
	{
		StopCoroutine ("playAnimation");
	}


	IEnumerator playAnimation()
	{
		while (gameObject.activeSelf) 
		{
			yield return new WaitForSeconds(speed);
			if(count == tears.Length)
			{
				setAllFalse();
				yield return new WaitForSeconds(speed * 2);

			}
			tears[count].SetActive(true);
			count++;
		}
	}

	void setAllFalse()
	{
		
		for (int i = 0; i < tears.Length; i++) {
			tears[i].SetActive(false);
		}

		count = 0;

	}
}
