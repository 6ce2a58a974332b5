/*
 * Jitters a Transform around the pose captured by DoShake, advancing only when the owner calls
 * Update. Each active Update moves it to a random point within a sphere of radius intensity,
 * nudges each rotation component by up to a fifth of intensity, then subtracts the decay. The
 * shake ends once intensity is no longer positive. Intensity is set only in the constructors and
 * never rises.
 */
using UnityEngine;

namespace Com.Renrilio.Animations
{
	public class Shake
	{
		private Vector3 originalPosition;
		private Quaternion originalRotation;
		private bool shaking;
		private float shakeIntensity;
		private float shakeDecay;
		private Transform transform;

		public Shake(Transform transform){
			this.transform = transform;

			shaking = false;
			shakeIntensity = 0.6f;
			// Starting at 0.6 and falling by 0.02 per Update, a shake lasts about 30 updates.
			shakeDecay = 0.02f;
		}

		public Shake(Transform transform, float shakeIntensity, float shakeDecay){
			this.transform = transform;

			shaking = false;
			this.shakeIntensity = shakeIntensity;
			this.shakeDecay = shakeDecay;
		}

		public void Update(){
			if (shakeIntensity > 0 && shaking){
				transform.position = originalPosition + Random.insideUnitSphere * shakeIntensity;
				transform.rotation = new Quaternion(originalRotation.x + Random.Range(-shakeIntensity, shakeIntensity) * .2f, 
				                                    originalRotation.y + Random.Range(-shakeIntensity, shakeIntensity) * .2f, 
				                                    originalRotation.z + Random.Range(-shakeIntensity, shakeIntensity) * .2f, 
				                                    originalRotation.w + Random.Range(-shakeIntensity, shakeIntensity) * .2f);
				shakeIntensity -= shakeDecay;
			} else if(shaking){
				shaking =false;
			}

		}

		public void DoShake(){
			originalPosition = transform.position;
			originalRotation = transform.rotation;
			
			shaking = true;
		}
	}
}
