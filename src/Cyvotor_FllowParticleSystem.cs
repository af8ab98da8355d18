/*
 * Puts a fresh set of particles from the attached ParticleSystem at one start point and records a
 * target position for each one. Spawn clears the system, builds one particle per target and pushes
 * them in with SetParticles. The notes in fllowParticleData pair each particle with its target.
 * particle is fetched in Start, so Spawn must not run before Start.
 */
using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class Cyvotor_FllowParticleSystem : MonoBehaviour
{
    public class ParticleNote
    {
        public ParticleSystem.Particle particle;
        public Vector3 targetPosition;
        public ParticleNote(ParticleSystem.Particle setParticle, Vector3 setPosition)
        {
            particle = setParticle;
            targetPosition = setPosition;
        }
    }
    public class FllowParticleData
    {
        public Vector3 startPoint;
        public ParticleNote[] particleNotes;
    }

    ParticleSystem particle;
    FllowParticleData fllowParticleData = new FllowParticleData();
    Vector3 spawnPoint = Vector3.zero;

    // Use this for initialization
    void Start ()
    {
        particle = GetComponent<ParticleSystem>();
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}
    /// <summary>
    /// 產出特效（起始位置，目標位置）
    /// </summary>
    public void Spawn(Vector3 startPoint, Vector3[] targetPositions)
    {
        // Clearing first leaves only the particles created in this call in the system.
        particle.Clear();
        // The array length decides how many particles SetParticles writes, so an empty target
        // array gives no particles.
        ParticleSystem.Particle[] newParticle = new ParticleSystem.Particle[targetPositions.Length];

        fllowParticleData.particleNotes = new ParticleNote[targetPositions.Length];
        for (int i = 0; i < targetPositions.Length; i++)
        {
            Vector3 targetPosition = targetPositions[i];
            // Particle is a struct, so _new is a copy that is written back into newParticle[i].
            ParticleSystem.Particle _new = newParticle[i];
            _new.position = startPoint;
            newParticle[i] = _new;
            // The note stores a struct copy, so later changes to the live particle do not show up
            // in it.
            fllowParticleData.particleNotes[i] = new ParticleNote(_new, targetPosition);
            fllowParticleData.startPoint = startPoint;
        }

        particle.SetParticles(newParticle, newParticle.Length);
    }

    private void OnGUI()
    {
        if(GUILayout.Button("SetParticle!"))
        {
            // The button spawns four particles at spawnPoint, and each has a zero target because
            // the new array holds default vectors.
            Spawn(spawnPoint, new Vector3[4]);
        }
    }
}
