// Stand-in for DOTween: the two tweens this project calls, on the engine's clock.
using System;
using System.Collections;
using UnityEngine;

namespace DG.Tweening;

public class Tween
{
	float delay;
	Action onComplete;

	internal Tween(float duration, Action<float> apply) => MonoBehaviour.Run(Play(duration, apply), null, null);

	public Tween SetDelay(float delay)
	{
		this.delay = delay;
		return this;
	}

	public Tween OnComplete(Action action)
	{
		onComplete = action;
		return this;
	}

	IEnumerator Play(float duration, Action<float> apply)
	{
		float start = Time.time;
		// Not before the next frame, as SetDelay comes after the tween is made.
		yield return new WaitUntil(() => Time.time > start && Time.Reached(start + delay));
		start += delay;
		while (!Time.Reached(start + duration))
		{
			apply((Time.time - start) / duration);
			yield return null;
		}
		apply(1f);
		onComplete?.Invoke();
	}
}

public static class ShortcutExtensions
{
	public static Tween DOScale(this Transform target, float endValue, float duration)
	{
		Vector3 from = target.localScale;
		// Both tweens run linearly in this stub, while DOTween's default ease is OutQuad.
		return new Tween(duration, t => target.localScale = from + (Vector3.one * endValue - from) * t);
	}

	public static Tween DOColor(this SpriteRenderer target, Color endValue, float duration)
	{
		Color from = target.color;
		return new Tween(duration, t => target.color = new Color(from.r + (endValue.r - from.r) * t,
			from.g + (endValue.g - from.g) * t, from.b + (endValue.b - from.b) * t, from.a + (endValue.a - from.a) * t));
	}
}
