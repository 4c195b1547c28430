/*
 * Fades a question label and fires animator triggers when WhatButton runs with isQ set, otherwise
 * calls GameHandler to continue; ResetQuestion restores position, full opacity, empty text and
 * direction.
 */
using UnityEngine;
using System.Collections;
using AnimationOrTween;

public class QuestionController : MonoBehaviour 
{
	private Animator anim;
	public Collider [] buttonsC;
	public UILabel question;
	public bool isQ;
	
	private Color alpha;
	private int dir;
	// Use this for initialization
	void Start () 
	{
		isQ = true;
		anim = GetComponent<Animator>();
		alpha = question.color;
		dir = 1;
	}

	public void ResetQuestion()
	{
		anim.SetTrigger("reset");
		transform.localPosition = Vector3.zero;
		alpha.a = 1;
		question.color = alpha;
		question.text = "";
		dir = 1;
	}

	public IEnumerator QAlpha()
	{

		while(true)
		{
			// At 3.5 per second with dir -1 from full opacity, alpha reaches 0 after about 0.29 s.
			alpha.a += Time.deltaTime * 3.5f * dir;
			alpha.a = Mathf.Clamp01(alpha.a);
			question.color = alpha;
			yield return null;
			if(alpha.a >= 1 || alpha.a <=0)
				break;
		}
	}


	public void WhatButton()
	{
		if(isQ)
		{
			dir *= -1;
			StartCoroutine(QAlpha());
			anim.SetTrigger("what");
		}else
		{
			GameHandler.gameHandler.Continue();
		}

	}

	public void DEColliders()
	{
		// Flips each of the first three colliders, so buttonsC needs at least three entries.
		buttonsC[0].enabled = !buttonsC[0].enabled;
		buttonsC[1].enabled = !buttonsC[1].enabled;
		buttonsC[2].enabled = !buttonsC[2].enabled;
	}
}
