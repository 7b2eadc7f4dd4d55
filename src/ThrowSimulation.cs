using UnityEngine;
using System.Collections;

public class ThrowSimulation : MonoBehaviour {
		public Transform Target;
		public bool isSim;
		public Transform Projectile;				// Reference to the Projectile Prefab

		private Transform myTransform;                    // Used to store the Transform component attached to the cannon Turret
	
		public float firingAngle = 45.0f;            // Used to store the elevation angle for the turret
		public float gravity = 9.8f;

		public float scale = 100.0f;


		void Awake()
		{
				myTransform = this.transform;              // Store a reference to the Transform component that is attached to this GameObject

		}


		// Use this for initialization
		void Start ()
		{
		}
	
		// Update is called once per frame
		void Update ()
		{
				if (isSim) {
						// The flag is cleared first so one toggle starts exactly one coroutine.
						isSim = !isSim;
						StartCoroutine (SimulateProjectile ());
				}
		}

		IEnumerator SimulateProjectile()
		{
				// Move projectile to the position of throwing object + add some offset if needed.
				Projectile.localPosition = myTransform.localPosition + new Vector3 (0, 0, 0);
			
				// Calculate distance to target along x (the height difference is spread over the flight)
				Vector3 target_Offset = Target.localPosition - Projectile.localPosition;
				// Only the x distance sets the range. The height difference is added as a constant
				// rate in the loop, so the landing height matches.
				float target_Distance = Mathf.Abs (target_Offset.x);

				// Calculate the velocity needed to throw the object to the target at specified angle.
				float projectile_Velocity = target_Distance / (Mathf.Sin (2 * firingAngle * Mathf.Deg2Rad) / gravity);
			
				// Extract the X  Y componenent of the velocity
				float Vx = Mathf.Sqrt (projectile_Velocity) * Mathf.Cos ((firingAngle) * Mathf.Deg2Rad);
				float Vy = Mathf.Sqrt (projectile_Velocity) * Mathf.Sin ((firingAngle) * Mathf.Deg2Rad);
			
				// Calculate flight time.
				float flightDuration = target_Distance / Vx;

				float elapse_time = 0;
			
				while (elapse_time < flightDuration) {
						// This steps by deltaTime, so the last frame can pass the target slightly.
						Projectile.localPosition += new Vector3 (Mathf.Sign (target_Offset.x) * Vx * Time.deltaTime, (Vy - (gravity * elapse_time) + target_Offset.y / flightDuration) * Time.deltaTime, 0);
			
						elapse_time += Time.deltaTime;
			
						yield return null;
				}
		}

}
