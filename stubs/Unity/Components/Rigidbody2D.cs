// Stand-in for Unity's Rigidbody2D: a plain body that Physics2D.EngineStep moves by its velocity,
// with gravity, forces and drag; rotation is the transform's z angle.
using System;

namespace UnityEngine
{
	public enum ForceMode2D
	{
		Force,
		Impulse
	}

	public class Rigidbody2D : Component
	{
		// Motion is not copied by Instantiate: a clone starts at rest.
		[NonSerialized] public Vector2 velocity;
		// Held only: the stand-in turns no body by itself.
		[NonSerialized] public float angularVelocity;
		public float drag;
		public float gravityScale = 1f;
		public float mass = 1f;

		bool kinematic;
		// Force added since the last physics step (ForceMode2D.Force), used up by the step.
		[NonSerialized] Vector2 force;

		/// <summary>A kinematic body is moved only by its velocity and by scripts; making one
		/// kinematic drops its pending force and keeps its velocity, as in Unity.</summary>
		public bool isKinematic
		{
			get { return kinematic; }
			set
			{
				if (value && !kinematic)
					force = Vector2.zero;
				kinematic = value;
			}
		}

		public Vector2 position
		{
			get { return transform.position; }
			set { transform.position = new Vector3(value.x, value.y, transform.position.z); }
		}

		/// <summary>The transform's z angle, between -180 and 180 degrees.</summary>
		public float rotation
		{
			get
			{
				float z = transform.eulerAngles.z % 360f;
				if (z > 180f)
					z -= 360f;
				else if (z <= -180f)
					z += 360f;
				return z;
			}
			set
			{
				Vector3 e = transform.eulerAngles;
				transform.eulerAngles = new Vector3(e.x, e.y, value);
			}
		}

		public void AddForce(Vector2 force)
		{
			AddForce(force, ForceMode2D.Force);
		}

		public void AddForce(Vector2 force, ForceMode2D mode)
		{
			if (kinematic)
				return;
			if (mode == ForceMode2D.Impulse)
				velocity += force / Mass;
			else
				this.force += force;
		}

		float Mass { get { return mass > 0f ? mass : 1f; } }

		/// <summary>One physics step of motion: gravity, forces and drag, then the move.</summary>
		internal void Integrate(float dt)
		{
			if (!kinematic)
			{
				velocity += (Physics2D.gravity * gravityScale + force / Mass) * dt;
				velocity *= 1f / (1f + dt * Mathf.Max(drag, 0f));
			}
			force = Vector2.zero;
			if (velocity != Vector2.zero)
				transform.position += new Vector3(velocity.x * dt, velocity.y * dt, 0f);
		}
	}
}
