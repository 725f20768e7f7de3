// Stand-in for Xffect's XffectComponent (one effect, played from when it is shown) and
// XffectCache (instances of effects kept as children of its object, named like the effect, handed
// out idle and copied when all of a name are busy). Nothing is drawn; play time is kept.
using UnityEngine;

namespace Xft
{
	public class XffectComponent : MonoBehaviour
	{
		/// <summary>Seconds that one play lasts; a negative value plays until StopSmoothly.</summary>
		public float LifeTime = -1f;
		float elapsed;
		float stopAt = -1f;
		bool playing;

		public bool IsPlaying { get { return playing && gameObject.activeInHierarchy; } }

		void OnEnable()
		{
			Reset();
			playing = true;
		}

		/// <summary>Shows the effect and plays it from its start.</summary>
		public void Active()
		{
			gameObject.SetActive(true);
			Reset();
			playing = true;
		}

		/// <summary>Starts the play time again from zero and drops a pending smooth stop.</summary>
		public void Reset()
		{
			elapsed = 0f;
			stopAt = -1f;
		}

		/// <summary>Lets the effect fade for fadeTime seconds, then ends it.</summary>
		public void StopSmoothly(float fadeTime)
		{
			if (playing) stopAt = elapsed + fadeTime;
		}

		void Update()
		{
			if (!playing) return;
			elapsed += Time.deltaTime;
			if ((LifeTime >= 0f && elapsed >= LifeTime) || (stopAt >= 0f && elapsed >= stopAt))
			{
				// An ended effect hides itself, which makes it idle again in its cache.
				playing = false;
				gameObject.SetActive(false);
			}
		}
	}

	public class XffectCache : MonoBehaviour
	{
		/// <summary>An idle instance of the named effect among this object's children (hidden, or
		/// done playing), or a new copy under this object when all are busy; null when the cache
		/// holds no effect of that name. The caller shows it with Active().</summary>
		public XffectComponent ReleaseEffect(string name)
		{
			XffectComponent busy = null;
			foreach (Transform child in transform)
			{
				XffectComponent e = child.name == name ? child.GetComponent<XffectComponent>() : null;
				if (e == null) continue;
				if (!e.IsPlaying) return e;
				busy = e;
			}
			if (busy == null)
			{
				Debug.LogWarning("XffectCache " + this.name + " has no effect " + name);
				return null;
			}
			XffectComponent copy = Instantiate(busy, transform);
			copy.name = name;
			copy.gameObject.SetActive(false);
			return copy;
		}

		/// <summary>The same hand-out as ReleaseEffect, under the name the other callers use.</summary>
		public XffectComponent GetEffect(string name)
		{
			return ReleaseEffect(name);
		}
	}
}
