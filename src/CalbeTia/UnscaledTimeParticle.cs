/*
 * Steps the particle system by real elapsed time while the game's time scale is near zero, so
 * particles keep moving during a pause.
 */
using UnityEngine;

namespace CalbeTia{
	[RequireComponent(typeof(ParticleSystem))]
	public class UnscaledTimeParticle : MonoBehaviour {
		
		ParticleSystem ps;
	
		void Awake () {
			ps = GetComponent<ParticleSystem>();
		}

		void Update () {
			// Above this threshold the system is left to run on scaled time as usual.
			if (Time.timeScale < 0.01f){
				var	simTime = Time.unscaledDeltaTime;
				// Advances from the current state, including child systems, without restarting.
				ps.Simulate(simTime,true,false);
				
			}
		}
	}
}
