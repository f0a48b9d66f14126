// Stand-in for UnityEngine.ParticleSystem (Unity engine API): play state and a stored particle array, nothing simulated.
namespace UnityEngine
{
	public enum ParticleSystemSimulationSpace { Local, Custom }

	public class ParticleSystem : Component
	{
		Particle[] particles = new Particle[0];
		ParticleSystemSimulationSpace space;
		Transform customSpace;

		public float duration => 5f;
		public float startLifetime { get; set; } = 5f;
		public int particleCount => particles.Length;
		public MainModule main => new MainModule(this);

		/// <summary>
		/// Play and Stop do nothing here, whereas Unity starts and stops emission; the particles
		/// change only through SetParticles.
		/// </summary>
		public void Play() { }
		public void Stop() { }

		public int GetParticles(Particle[] particles)
		{
			int n = System.Math.Min(particles.Length, this.particles.Length);
			System.Array.Copy(this.particles, particles, n);
			return n;
		}

		public void SetParticles(Particle[] particles, int size)
		{
			this.particles = new Particle[System.Math.Min(size, particles.Length)];
			System.Array.Copy(particles, this.particles, this.particles.Length);
		}

		public struct MainModule
		{
			readonly ParticleSystem ps;
			internal MainModule(ParticleSystem ps) { this.ps = ps; }
			public ParticleSystemSimulationSpace simulationSpace { get => ps.space; set => ps.space = value; }
			public Transform customSimulationSpace { get => ps.customSpace; set => ps.customSpace = value; }
		}

		public struct Particle
		{
			public Vector3 position { get; set; }
			public Vector3 velocity { get; set; }
		}
	}
}
