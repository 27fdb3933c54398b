// Stand-in for DOTween (DG.Tweening), a small working replacement: the transform tweens that src/
// calls, eased linearly and advanced each frame by a runner behaviour that the first tween adds to
// the scene, as DOTween adds its own.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		public static void DOMove(this Transform target, Vector3 endValue, float duration)
		{
			Vector3 start = target.position;
			TweenRunner.Add(target, duration, t => target.position = start + (endValue - start) * t);
		}

		public static void DOScale(this Transform target, float endValue, float duration)
		{
			Vector3 start = target.localScale;
			TweenRunner.Add(target, duration, t => target.localScale = start + (Vector3.one * endValue - start) * t);
		}

		/// <summary>Moves the target each frame to a random point within strength (fading out if asked) and ends where it started; vibrato, randomness and snapping are not used.</summary>
		public static void DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato, float randomness, bool snapping, bool fadeOut)
		{
			Vector3 start = target.position;
			TweenRunner.Add(target, duration, t =>
			{
				float amount = t >= 1 ? 0 : fadeOut ? 1 - t : 1;
				target.position = start + new Vector3(Random.Range(-1f, 1f) * strength.x, Random.Range(-1f, 1f) * strength.y, Random.Range(-1f, 1f) * strength.z) * amount;
			});
		}

		public static void DOPause(this Transform target) => TweenRunner.Pause(target);
	}

	internal class TweenRunner : MonoBehaviour
	{
		class Tween
		{
			public Transform target;
			public float duration, elapsed;
			public bool paused;
			public System.Action<float> apply;
		}

		static TweenRunner instance;
		readonly List<Tween> tweens = new List<Tween>();

		internal static void Add(Transform target, float duration, System.Action<float> apply)
		{
			if (instance == null)
				instance = new GameObject("[DOTween]").AddComponent<TweenRunner>();
			instance.tweens.Add(new Tween { target = target, duration = duration, apply = apply });
		}

		internal static void Pause(Transform target)
		{
			if (instance != null)
				instance.tweens.FindAll(tween => tween.target == target).ForEach(tween => tween.paused = true);
		}

		void Update()
		{
			foreach (Tween tween in tweens.ToArray())
			{
				if (tween.paused)
					continue;
				tween.elapsed += Time.deltaTime;
				tween.apply(System.Math.Min(tween.elapsed / tween.duration, 1));
				if (tween.elapsed >= tween.duration)
					tweens.Remove(tween);
			}
		}
	}
}
