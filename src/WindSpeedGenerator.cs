/*
 * Decides on each GenerateWindSpeed call whether wind blows, and shows it with a pool of drifting
 * particles. The constructor instantiates QtyWindsParts particles under a hidden holder.
 * GenerateWindSpeed either picks a nonzero speed and shows the holder around the camera, or sets
 * the speed to 0 and hides it. While the speed is nonzero, Tick keeps relaunching each idle
 * particle in the wind's direction, and AddToVelocity gives the scaled speed. Particle coroutines
 * run on the injected AsyncProcessor.
 */
using System;
using System.Collections;
using UnityEngine;
using Zenject;

namespace QuickGolf
{
	public class WindSpeedGenerator : ITickable
	{
		[Serializable]
		public class Settings
		{
			[Range(0f, 1f)]
			[Tooltip("Wind frequency per game")]
			[SerializeField] private float windFreq = 0.4f;
			[SerializeField] int minSpeed = -17;
			[SerializeField] int maxSpeed = 17;

			[Space(5)]
			[SerializeField] private float windCoef = 1.5f;

			[Space(5)]
			[SerializeField] int qtyWindsParts = 13;
			[SerializeField] private float stepWind = 0.1f;
			[SerializeField] private float speedWindParts = 4f;
			[Space(5)]
			[SerializeField] private Transform prefabWindPart;

			[Space(5)]
			[SerializeField] private float duratMin = 1f;
			[SerializeField] private float duratMax = 1.5f;

			[Header("Positions")]
			[Space(5)]
			[SerializeField] private float yMinPos = -5f;
			[SerializeField] private float yMaxPos = 7f;
			[Space(5)]
			[SerializeField] private float xMinPos = -10;
			[SerializeField] private float xMaxPos = 10;
			[Space(5)]
			[SerializeField] private float zPos = -10f;

			public float WindFreq { get { return windFreq; } }
			public int MinSpeed { get { return minSpeed; } }
			public int MaxSpeed { get { return maxSpeed; } }
			public float WindCoef { get { return windCoef; } }
			public int QtyWindsParts { get { return qtyWindsParts; } }
			public float SpeedWindParts { get { return speedWindParts; } }
			public float StepWind { get { return stepWind; } }
			public Transform PrefabWindPart { get { return prefabWindPart; } }
			public float DuratMin { get { return duratMin; } }
			public float DuratMax { get { return duratMax; } }

			public float YMinPos { get { return yMinPos; } }
			public float YMaxPos { get { return yMaxPos; } }
			public float XMinPos { get { return xMinPos; } }
			public float XMaxPos { get { return xMaxPos; } }
			public float ZPos { get { return zPos; } }
		}

		public class WindParticle
		{
			private readonly Transform trans;
			private readonly MonoBehaviour mono;
			private readonly Settings windSet;
			private readonly TrailRenderer trail;
			private readonly SpriteRenderer spriteRen;
			private readonly WaitForSeconds wtTrail;
			/// <summary>
			/// Set while a move coroutine runs, so Move calls made during it are ignored.
			/// </summary>
			private bool isMoved;

			public WindParticle(Transform trans, MonoBehaviour mono, Settings windSet)
			{
				this.trans = trans;
				this.mono = mono;
				this.windSet = windSet;
				trail = trans.GetComponent<TrailRenderer>();
				spriteRen = trans.GetComponent<SpriteRenderer>();
				// Built once from the trail's lifetime at construction; later changes to
				// trail.time are not seen.
				wtTrail = new WaitForSeconds(trail.time);
			}

			public void Move(float durat, bool doMoveRight = true)
			{
				if (isMoved) return;
				isMoved = true;
				mono.StartCoroutine(IEMove(durat, doMoveRight));
			}

			public void SetToRndPos() =>
				trans.localPosition = new Vector3(Tools.RandomFloat(windSet.XMinPos, windSet.XMaxPos), Tools.RandomFloat(windSet.YMinPos, windSet.YMaxPos), trans.localPosition.z);

			private IEnumerator IEMove(float durat, bool doMoveRight)
			{
				float timeElapsed = 0f;
				Vector3 startPos = trans.localPosition;
				// Drifts five units along x, right or left, keeping y and z.
				Vector3 endPos = new Vector3(trans.localPosition.x + 5 * (doMoveRight ? 1 : -1), trans.localPosition.y, trans.localPosition.z);
				Color startColor = spriteRen.color;
				Color endColor = spriteRen.GetColorAlpha(0f);
				while (timeElapsed < durat)
				{
					timeElapsed += Time.deltaTime;
					// The last frame can push the ratio past 1; Lerp clamps it, so the particle
					// ends exactly at endPos and endColor.
					trans.localPosition = Vector3.Lerp(startPos, endPos, timeElapsed / durat);
					spriteRen.color = Color.Lerp(startColor, endColor, timeElapsed / durat);
					yield return null;
				}
				// Waiting one trail lifetime lets the trail fade out, and clearing it before the
				// jump keeps the teleport from drawing a streak.
				yield return wtTrail;
				trail.Clear();
				SetToRndPos();
				// Restores the color captured at the start of this move, so the next move starts
				// from it again.
				spriteRen.color = startColor;
				isMoved = false;
			}
		}

		[Serializable]
		public class SceneSettings
		{
			[SerializeField] private Transform windParticlesHolder;

			public Transform WindParticlesHolder { get { return windParticlesHolder; } }
		}

		private int currWindSpeed;
		private int speedSign = 1;
		private readonly Settings settings;
		private readonly SceneSettings scSettings;
		private readonly AsyncProcessor async;
		private readonly Transform camera;
		private readonly WindParticle[] windParts;

		public WindSpeedGenerator(Settings settings, SceneSettings scSettings, AsyncProcessor async)
		{
			this.settings = settings;
			this.scSettings = scSettings;
			this.async = async;
			camera = Camera.main.transform;
			windParts = new WindParticle[settings.QtyWindsParts];
			for (int i = 0; i < settings.QtyWindsParts; i++)
			{
				// Setting parent keeps the world position; local z is then forced to ZPos.
				Transform part = UnityEngine.Object.Instantiate(settings.PrefabWindPart, settings.PrefabWindPart.position, Quaternion.identity);
				part.parent = scSettings.WindParticlesHolder;
				part.SetLocalPosZ(settings.ZPos);
				windParts[i] = new WindParticle(part, async, settings);
			}
			scSettings.WindParticlesHolder.gameObject.SetActive(false);
		}

		public int CurrWindSpeed { get { return currWindSpeed; } }

		public float AddToVelocity { get { return settings.WindCoef * currWindSpeed; } }

		public void GenerateWindSpeed()
		{
			if (Tools.RandomFloat(0f, 1f) <= settings.WindFreq)
			{
				currWindSpeed = Tools.RandomInt(settings.MinSpeed, settings.MaxSpeed);

				// Re-rolls a zero speed; after 11 re-rolls it logs and stops, and if every roll
				// was 0 the speed stays 0 while the holder is still shown below.
				int check = 0;
				while (currWindSpeed == 0)
				{
					currWindSpeed = Tools.RandomInt(settings.MinSpeed, settings.MaxSpeed);
					check++;
					if (check > 10)
					{
						Debug.LogError("Infinite while cycle");
						break;
					}
				}
				Debug.Log("currWindSpeed: " + currWindSpeed);
				// Tick passes speedSign > 0 as doMoveRight, so positive speeds drift particles to
				// the right.
				speedSign = currWindSpeed > 0 ? 1 : -1;

				scSettings.WindParticlesHolder.gameObject.SetActive(true);
				scSettings.WindParticlesHolder.SetPos2D(camera.position);
				for (int i = 0; i < settings.QtyWindsParts; i++)
				{
					windParts[i].SetToRndPos();
				}
			}
			else
			{
				currWindSpeed = 0;
				scSettings.WindParticlesHolder.gameObject.SetActive(false);
			}
		}

		public void StopWind()
		{
			if (currWindSpeed == 0) return;
			currWindSpeed = 0;
			scSettings.WindParticlesHolder.gameObject.SetActive(false);
		}

		public void Tick()
		{
			if (currWindSpeed == 0) return;
			for (var i = 0; i < settings.QtyWindsParts; i++)
			{
				// Particles still moving ignore this, so each one relaunches on the first frame
				// after its move ends, with a fresh random duration.
				windParts[i].Move(Tools.RandomFloat(settings.DuratMin, settings.DuratMax), speedSign > 0);
			}
		}
	}
}
