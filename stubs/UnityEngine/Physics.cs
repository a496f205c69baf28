// Stand-in for the Unity engine (not the engine itself): a plain physics. Bodies fall onto static boxes, resting ones are
// carried toward the front by the pusher at a steady pace, a body entering a trigger box sends OnTriggerEnter; rays hit boxes.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool isTrigger;
		public bool enabled = true;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;

		/// <summary>
		/// Bounds here are axis-aligned and ignore the transform's rotation and scale, unlike
		/// Unity, whose BoxCollider turns and scales with its transform.
		/// </summary>
		internal Vector3 min { get { return transform.position + center - size * 0.5f; } }
		internal Vector3 max { get { return transform.position + center + size * 0.5f; } }
	}

	public class Rigidbody : Component
	{
		public bool isKinematic;
		public Vector3 velocity;
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
		public Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public float distance;
		public Collider collider;
		public Transform transform { get { return collider == null ? null : collider.transform; } }
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);
		// The pace at which the pusher carries resting bodies toward the front.
		static readonly Vector3 pushVelocity = new Vector3(0, 0, -0.5f);
		static readonly HashSet<long> inside = new HashSet<long>();

		internal static void Reset()
		{
			inside.Clear();
			gravity = new Vector3(0, -9.81f, 0);
		}

		static List<BoxCollider> Boxes()
		{
			var boxes = new List<BoxCollider>();
			foreach (GameObject go in PlayerLoop.objects)
			{
				if (!go.ownActive || !go.inScene) continue;
				foreach (Component c in go.components)
				{
					BoxCollider b = c as BoxCollider;
					if (b != null && b.enabled && !b.destroyed) boxes.Add(b);
				}
			}
			return boxes;
		}

		internal static void Step(float dt)
		{
			if (dt <= 0) return;
			List<BoxCollider> boxes = Boxes();
			var floors = boxes.FindAll(b => !b.isTrigger && b.transform.root.GetComponent<Rigidbody>() == null);
			var triggers = boxes.FindAll(b => b.isTrigger);
			foreach (GameObject go in PlayerLoop.objects.ToArray())
			{
				Rigidbody body = go.GetComponent<Rigidbody>();
				if (body == null || !go.ownActive || !go.inScene) continue;
				BoxCollider[] own = go.GetComponentsInChildren<BoxCollider>();
				if (!body.isKinematic && own.Length > 0) Move(body, own, floors, dt);
				foreach (BoxCollider c in own)
				{
					if (!c.enabled || !c.gameObject.ownActive) continue;
					foreach (BoxCollider t in triggers)
					{
						if (t.destroyed || t.transform.root == c.transform.root) continue;
						long key = ((long)c.id << 32) | (uint)t.id;
						if (!Overlap(c.min, c.max, t.min, t.max)) { inside.Remove(key); continue; }
						// Only the trigger's object gets OnTriggerEnter in this stub, while Unity
						// also sends it to the object of the collider that entered.
						if (inside.Add(key)) t.gameObject.SendMessage("OnTriggerEnter", c);
					}
				}
			}
		}

		static void Move(Rigidbody body, BoxCollider[] own, List<BoxCollider> floors, float dt)
		{
			Transform t = body.transform;
			float bottom = float.MaxValue;
			foreach (BoxCollider c in own) bottom = Math.Min(bottom, c.min.y);
			Vector3 p = t.position;
			BoxCollider floor = floors.Find(f => p.x >= f.min.x && p.x <= f.max.x && p.z >= f.min.z && p.z <= f.max.z && Math.Abs(bottom - f.max.y) < 1e-3f);
			if (floor != null && body.velocity.y <= 0)
			{
				body.velocity = Vector3.zero;
				t.position = p + pushVelocity * dt;
				return;
			}
			body.velocity += gravity * dt;
			Vector3 next = p + body.velocity * dt;
			float drop = next.y - p.y;
			foreach (BoxCollider f in floors)
			{
				bool over = next.x >= f.min.x && next.x <= f.max.x && next.z >= f.min.z && next.z <= f.max.z;
				if (over && bottom >= f.max.y - 1e-3f && bottom + drop <= f.max.y)
				{
					next.y = p.y + f.max.y - bottom;
					body.velocity = Vector3.zero;
					break;
				}
			}
			t.position = next;
		}

		static bool Overlap(Vector3 aMin, Vector3 aMax, Vector3 bMin, Vector3 bMax)
		{
			return aMin.x <= bMax.x && aMax.x >= bMin.x && aMin.y <= bMax.y && aMax.y >= bMin.y && aMin.z <= bMax.z && aMax.z >= bMin.z;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			hitInfo = new RaycastHit();
			bool hit = false;
			foreach (BoxCollider b in Boxes())
			{
				if ((layerMask & (1 << b.gameObject.layer)) == 0) continue;
				float near = 0, far = distance;
				Vector3 min = b.min, max = b.max;
				bool miss = false;
				for (int axis = 0; axis < 3 && !miss; axis++)
				{
					float o = axis == 0 ? ray.origin.x : axis == 1 ? ray.origin.y : ray.origin.z;
					float d = axis == 0 ? ray.direction.x : axis == 1 ? ray.direction.y : ray.direction.z;
					float lo = axis == 0 ? min.x : axis == 1 ? min.y : min.z;
					float hi = axis == 0 ? max.x : axis == 1 ? max.y : max.z;
					if (Math.Abs(d) < 1e-8f) { miss = o < lo || o > hi; continue; }
					float t1 = (lo - o) / d, t2 = (hi - o) / d;
					near = Math.Max(near, Math.Min(t1, t2));
					far = Math.Min(far, Math.Max(t1, t2));
					miss = near > far;
				}
				// A box that holds the ray's origin gives a hit at distance 0 here, unlike Unity,
				// whose raycasts skip colliders the origin is inside.
				if (miss || (hit && near >= hitInfo.distance)) continue;
				hit = true;
				hitInfo.distance = near;
				hitInfo.point = ray.GetPoint(near);
				hitInfo.collider = b;
			}
			return hit;
		}
	}

	public class Camera : Behaviour
	{
		static Camera mainCamera;
		public float fieldOfView = 60.0f;
		public float orthographicSize = 5.0f;
		public Rect rect = new Rect(0, 0, 1, 1);
		public RenderTexture targetTexture;

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				if (mainCamera != null && mainCamera.gameObject.ownActive) return mainCamera;
				GameObject go = PlayerLoop.objects.Find(o => o.tag == "MainCamera" && o.ownActive && o.inScene && o.camera != null);
				mainCamera = go == null ? null : go.camera;
				return mainCamera;
			}
			internal set { mainCamera = value; }
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			float half = Mathf.Sin(fieldOfView * 0.5f * Mathf.Deg2Rad) / Mathf.Cos(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float h = Screen.height * 0.5f;
			Vector3 local = new Vector3((position.x - Screen.width * 0.5f) / h * half, (position.y - h) / h * half, 1);
			// The ray starts at the camera's position in this stub, unlike Unity, which starts it
			// on the near clip plane.
			return new Ray(transform.position, transform.rotation * local);
		}
	}
}
