/*
 * Counts the challenge clock down each frame and finishes the challenge through MiniGame1Manager
 * when it reaches zero; a positive challengeFreezeTime is spent first and holds the clock, and
 * nothing runs once the manager reports the challenge finished. The other methods play short NGUI
 * tweens on its serialized widgets.
 */
using UnityEngine;

/// <summary>
/// Mini-game 1's clock and feedback: the challenge time runs down while the challenge runs, held
/// while a freeze lasts, and its end finishes the challenge.
/// </summary>
public class MiniGame1UIManager : MonoBehaviour
{
	public static MiniGame1UIManager Instance;

	public float challengeTime = 60f;
	public float challengeFreezeTime;
	public int extraEquipmentCardCount;

	[SerializeField]
	private GameObject extraCard;
	[SerializeField]
	private GameObject timeMinus;
	[SerializeField]
	private GameObject aim;

	void Awake()
	{
		Instance = this;
	}

	void Update()
	{
		if (MiniGame1Manager.Instance.challengeFinished)
		{
			return;
		}
		if (challengeFreezeTime > 0)
		{
			challengeFreezeTime -= Time.deltaTime;
			// Returning here keeps a frozen frame from also taking time off the clock, so a 2
			// second freeze puts the end off by about 2 seconds.
			return;
		}
		challengeTime -= Time.deltaTime;
		if (challengeTime <= 0)
		{
			ChallengeFinished();
		}
	}

	public void ChallengeFinished()
	{
		challengeTime = 0;
		MiniGame1Manager.Instance.ChallengeFinished();
	}

	public void ExtraCardAnimation()
	{
		TweenScale tweenScale = UITweener.Begin<TweenScale>(extraCard, 0.3f, 0);
		tweenScale.from = Vector3.one * 1.5f;
		tweenScale.to = Vector3.one;
	}

	public void TimeMinusAnimation()
	{
		FadeOut(timeMinus);
	}

	public void Aiming(Vector3 point)
	{
		aim.transform.position = point;
		FadeOut(aim);
	}

	private void FadeOut(GameObject go)
	{
		NGUITools.SetActive(go, true);
		TweenAlpha tweenAlpha = UITweener.Begin<TweenAlpha>(go, 0.5f, 0);
		tweenAlpha.from = 1;
		tweenAlpha.to = 0;
		// Hiding the widget when the half-second fade ends lets the next call show it again from
		// full alpha.
		tweenAlpha.SetOnFinished(() => NGUITools.SetActive(go, false));
	}
}
