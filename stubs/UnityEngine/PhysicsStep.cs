// Stand-in for the Unity engine: the physics step, as far as the scripts' calls need it. Once a
// fixed step (after FixedUpdate) each active Rigidbody takes Physics.gravity into its velocity and
// moves by it; then a body's box collider that starts to overlap another active collider sends
// OnCollisionEnter to both objects, each told of the other's collider. Boxes are aligned with the
// axes (rotation is ignored) and nothing is pushed apart: contacts are reported, bodies do not bounce.
using System.Collections.Generic;

namespace UnityEngine
{
	internal static class PhysicsStep
	{
		/// <summary>The pairs (by instance id, lower first) that overlapped at the last step.</summary>
		static HashSet<(int, int)> touching = new HashSet<(int, int)>();

		internal static void Run(float dt)
		{
			if (dt <= 0f) return;
			var bodies = new List<Rigidbody>();
			var colliders = new List<BoxCollider>();
			foreach (GameObject go in EngineHost.AllGameObjects())
			{
				if (!go.activeInHierarchy) continue;
				foreach (Component c in go.components)
				{
					if (c.destroyed) continue;
					if (c is Rigidbody rb) bodies.Add(rb);
					else if (c is BoxCollider box && box.enabled) colliders.Add(box);
				}
			}
			var now = new HashSet<(int, int)>();
			if (bodies.Count == 0) { touching = now; return; }
			foreach (Rigidbody rb in bodies)
			{
				rb.velocity += Physics.gravity * dt;
				rb.transform.position += rb.velocity * dt;
			}
			var enters = new List<KeyValuePair<BoxCollider, BoxCollider>>();
			foreach (Rigidbody rb in bodies)
				foreach (BoxCollider own in colliders)
				{
					if (own.gameObject != rb.gameObject) continue;
					foreach (BoxCollider other in colliders)
					{
						if (other.gameObject == own.gameObject || !Overlap(own, other)) continue;
						int a = own.GetInstanceID(), b = other.GetInstanceID();
						var pair = a < b ? (a, b) : (b, a);
						if (now.Add(pair) && !touching.Contains(pair)) enters.Add(new KeyValuePair<BoxCollider, BoxCollider>(own, other));
					}
				}
			touching = now;
			foreach (var e in enters)
			{
				if (!e.Key.destroyed && e.Key.gameObject.activeInHierarchy) EngineHost.Message(e.Key.gameObject, "OnCollisionEnter", new Collision { collider = e.Value });
				if (!e.Value.destroyed && e.Value.gameObject.activeInHierarchy) EngineHost.Message(e.Value.gameObject, "OnCollisionEnter", new Collision { collider = e.Key });
			}
		}

		static bool Overlap(BoxCollider p, BoxCollider q)
		{
			Vector3 pc, pe, qc, qe;
			Box(p, out pc, out pe);
			Box(q, out qc, out qe);
			return Mathf.Abs(pc.x - qc.x) < pe.x + qe.x && Mathf.Abs(pc.y - qc.y) < pe.y + qe.y && Mathf.Abs(pc.z - qc.z) < pe.z + qe.z;
		}

		/// <summary>The box's centre and half sizes in the world.</summary>
		static void Box(BoxCollider box, out Vector3 centre, out Vector3 extents)
		{
			Vector3 scale = box.transform.lossyScale;
			centre = box.transform.position + Vector3.Scale(scale, box.center);
			Vector3 size = Vector3.Scale(scale, box.size);
			extents = new Vector3(Mathf.Abs(size.x), Mathf.Abs(size.y), Mathf.Abs(size.z)) * 0.5f;
		}
	}
}
