// Stand-in for the DOTween tweening plug-in: DOMove tweens on transforms, advanced each frame by a hidden updater object.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public enum Ease { Linear }

	public enum UpdateType { Normal }

	public delegate void TweenCallback();

	public interface IDOTweenInit { }

	public class DOTween
	{
		class Settings : IDOTweenInit { }

		static readonly IDOTweenInit settings = new Settings();
		static DOTweenComponent updater;

		public static IDOTweenInit Init() { return settings; }

		// Hands the tween to the updater, creating it (again, once destroyed) as needed.
		internal static void Add(Tween tween)
		{
			if (updater == null)
			{
				GameObject go = new GameObject("[DOTween]");
				Object.DontDestroyOnLoad(go);
				updater = go.AddComponent<DOTweenComponent>();
			}
			updater.tweens.Add(tween);
		}
	}

	class DOTweenComponent : MonoBehaviour
	{
		internal readonly List<Tween> tweens = new List<Tween>();

		void Update()
		{
			// A copy, so that completion callbacks may start new tweens (they run from the next frame).
			foreach (Tween tween in tweens.ToArray())
			{
				if (!tween.Advance(tween.isIndependentUpdate ? Time.unscaledDeltaTime : Time.deltaTime))
					tweens.Remove(tween);
			}
		}
	}

	public abstract class Tween
	{
		internal bool isIndependentUpdate;
		internal TweenCallback onComplete;

		// Moves the tween on by dt; false once it has ended (completed or lost its target).
		internal abstract bool Advance(float dt);
	}

	public class Tweener : Tween
	{
		readonly Transform target;
		readonly Vector3 endValue;
		readonly float duration;
		Vector3 startValue;
		bool started;
		float elapsed;

		internal Tweener(Transform target, Vector3 endValue, float duration)
		{
			this.target = target;
			this.endValue = endValue;
			this.duration = duration;
		}

		internal override bool Advance(float dt)
		{
			if (target == null) return false;
			if (!started)
			{
				started = true;
				startValue = target.position;
			}
			elapsed += dt;
			float t = duration > 0f ? Mathf.Clamp01(elapsed / duration) : 1f;
			target.position = Vector3.Lerp(startValue, endValue, t);
			if (t < 1f) return true;
			if (onComplete != null) onComplete();
			return false;
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
		{
			Tweener tweener = new Tweener(target, endValue, duration);
			DOTween.Add(tweener);
			return tweener;
		}
	}

	public static class TweenSettingsExtensions
	{
		// Linear is the only ease the game uses, and the tweens are linear.
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			return t;
		}

		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
		{
			t.isIndependentUpdate = isIndependentUpdate;
			return t;
		}

		public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate) where T : Tween
		{
			t.isIndependentUpdate = isIndependentUpdate;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}
	}
}
