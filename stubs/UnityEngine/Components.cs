// Stand-in of the Unity engine: sound, rigid body, box collider and ray casts. Boxes are axis-aligned
// in world space and scaled; nothing is simulated.
using System;

namespace UnityEngine {

	public class AudioSource : Behaviour {

		/// <summary>
		/// Seconds that the clip plays before it stops; 0 plays until Stop.
		/// </summary>
		public float clipLength;

		private float _volume = 1, _played;

		public bool isPlaying { get; private set; }

		public float volume {
			get { return _volume; }
			set { _volume = Math.Clamp(value, 0f, 1f); }
		}

		public void Play() {
			isPlaying = true;
			_played = 0;
		}

		public void Stop() {
			isPlaying = false;
		}

		internal void Advance(float seconds) {
			_played += seconds;
			if (clipLength > 0 && _played >= clipLength) isPlaying = false;
		}
	}

	public class Rigidbody : Component {

		public bool isKinematic;
		/// <summary>
		/// The sum of the forces added; nothing moves.
		/// </summary>
		public Vector3 force;

		public void AddForce(Vector3 force) {
			this.force = this.force + force;
		}
	}

	public class Collider : Component {

		public bool enabled = true;
	}

	public class BoxCollider : Collider {

		public Vector3 center;
		public Vector3 size = new Vector3(1, 1, 1);

		internal void Bounds(out Vector3 min, out Vector3 max) {
			var scale = transform.lossyScale;
			var middle = transform.position + Vector3.Scale(scale, center);
			var half = Vector3.Scale(scale, size) * 0.5f;
			half = new Vector3(Math.Abs(half.x), Math.Abs(half.y), Math.Abs(half.z));
			min = middle - half;
			max = middle + half;
		}

		internal bool Overlaps(BoxCollider other) {
			Vector3 min, max, otherMin, otherMax;
			Bounds(out min, out max);
			other.Bounds(out otherMin, out otherMax);
			return min.x <= otherMax.x && otherMin.x <= max.x && min.y <= otherMax.y && otherMin.y <= max.y && min.z <= otherMax.z && otherMin.z <= max.z;
		}
	}

	public static class Physics {

		/// <summary>
		/// True when the ray meets an enabled box within maxDistance; a box that holds the origin
		/// is not met.
		/// </summary>
		public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) {
			foreach (var box in Engine.LiveBoxes()) {
				Vector3 min, max;
				box.Bounds(out min, out max);
				float[] o = { origin.x, origin.y, origin.z }, d = { direction.x, direction.y, direction.z };
				float[] low = { min.x, min.y, min.z }, high = { max.x, max.y, max.z };
				bool inside = true;
				float near = 0, far = maxDistance;
				for (int i = 0; i < 3; i++) {
					inside &= o[i] >= low[i] && o[i] <= high[i];
					if (d[i] == 0) {
						if (o[i] < low[i] || o[i] > high[i]) far = -1;
						continue;
					}
					float t1 = (low[i] - o[i]) / d[i], t2 = (high[i] - o[i]) / d[i];
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
				}
				if (!inside && near <= far) return true;
			}
			return false;
		}
	}
}
