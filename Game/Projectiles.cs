/*
 * Moves bullets stored as particles, draws them through a particle emitter fed from code, and
 * tests them against registered targets. Create appends a bullet and enables the component.
 * LateUpdate ages and moves every bullet, checks hits at intervals, pushes the array to the
 * emitter and disables itself once none remain. Live bullets fill the first _particleCount slots
 * of _projectiles, and _previousPositions at the same index holds where each bullet was at the
 * last check.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Projectiles : MonoBehaviour
{		
		public delegate void OnProjectileHitEvent(GameObject go, Vector3 point);
		public delegate void OnProjectileHitAnythingEvent(GameObject go, Vector3 point);
		
		public Material Projectile;
		public ParticleRenderMode RenderMode;
		
		private int _particleCount;
		private Particle[] _projectiles = new Particle[0];
		
		private ParticleEmitter _pe;
		private ParticleRenderer _pr;

		private Vector3[] _previousPositions = new Vector3[0];
		private Dictionary<GameObject, Collidable> _collidables = new Dictionary<GameObject, Collidable>();
		
		private int _collisionCheck = 0;
		public int CollisionCheckInterval = 5;
		
		/// <summary>
		/// Holds one target's position at the last two checks and a bounding-sphere radius;
		/// equality and hashing follow the wrapped GameObject.
		/// </summary>
		public class Collidable
		{
				public GameObject GameObject;
				public Vector3 PreviousPosition;
				public Vector3 Position;
				public bool HasCollider;
				/// <summary>
				/// Counts checks since registration up to 2; the swept test needs two recorded
				/// positions.
				/// </summary>
				public int Move;
		
				private float _radius;
				public float _sqrRadius;
		
				public event OnProjectileHitEvent OnProjectileHit;
		
				public Collidable(GameObject go)
				{
						GameObject = go;
						HasCollider = go.collider != null;
				}
		
				public float Radius
				{
						get { return _radius; }
						set
						{
								_radius = value;
								_sqrRadius = value * value;
						}
				}
		
				public void Hit(Vector3 hit)
				{
						if(OnProjectileHit != null)
						{
								OnProjectileHit(GameObject, hit);
						}
				}
		
				public override int GetHashCode()
				{
						return GameObject.GetHashCode();
				}
		
				public override bool Equals(object obj)
				{
						if(obj == null) { return false; }
						Collidable c = obj as Collidable;
						if(c == null) { return false; }
						return c.GameObject.Equals(GameObject);
				}

				public bool Equals(Collidable obj)
				{
						return obj.GameObject.Equals(GameObject);
				}
		}
			
		public event OnProjectileHitAnythingEvent OnProjectileHitAnything;			

		public int Count
		{
				get { return _particleCount; }
		}
	void Start ()
    {
        // Emission is off, so the emitter shows only the particles assigned from code; the
        // component stays disabled until Create turns it on.
        _pe = (ParticleEmitter)gameObject.AddComponent("EllipsoidParticleEmitter");
        _pe.emit = false;
        _pe.useWorldSpace = true;
        
        _pr = gameObject.AddComponent<ParticleRenderer>();
        _pr.sharedMaterial = Projectile;
        _pr.particleRenderMode = RenderMode;
        _pr.lengthScale = 0.0f;
        _pr.velocityScale = 1.0f;
        this.enabled = false;    
    }

    // Update is called once per frame
    void LateUpdate ()
    {
		int i = 0;		
		if(RenderMode != _pr.particleRenderMode)
		{
				_pr.particleRenderMode = RenderMode;
		}

		while(i < _particleCount)
		{
				_projectiles[i].position += (_projectiles[i].velocity * Time.deltaTime); 
				float life = _projectiles[i].energy -= Time.deltaTime;
				if(life <= 0.0f)
				{
						if(i < _particleCount)
						{
								// An expired bullet is replaced by the last live one, so order is
								// not kept and i stays put to process the moved bullet.
								_projectiles[i] = _projectiles[_particleCount-1];
								_previousPositions[i] = _previousPositions[_particleCount-1];
						}
						_particleCount--;
				}
				else
				{
						i++;                 
				}
		}
		
		// Post-decrement fires only once the counter was already -1, so checks come every
		// CollisionCheckInterval + 2 frames: with 5 it goes 5, 4, 3, 2, 1, 0, -1, which is every
		// seventh frame.
		if(_collisionCheck-- < 0)
		{
				_collisionCheck = CollisionCheckInterval;
				foreach(Collidable c in _collidables.Values)
				{
						c.PreviousPosition = c.Position;
						c.Position = c.GameObject.transform.position;
						if(c.Move < 2) { c.Move++; }
				}
				


				i = 0;
				while(i < _particleCount)
				{
						// Each bullet's path since the last check becomes the segment prev to
						// curr, so hits anywhere along that path are tested.
						Vector3 prev = _previousPositions[i];
						Vector3 curr = _projectiles[i].position;
						_previousPositions[i] = curr;

						bool hit = false;
						Vector3 point = Vector3.zero;

						foreach(Collidable c in _collidables.Values)
						{
								bool intersects = LineSphereIntersects(prev, curr, c.Position, c.Radius, out point);
								// If the target's current sphere is missed but the target has
								// moved, the test uses the capsule it swept between checks. On a
								// capsule hit, both ends shift by (1 - d) of the target's last
								// movement.
								if(!intersects && c.Move == 2)
								{                        
										float d;
										intersects = LineCapsuleIntersects(prev, curr, c.PreviousPosition, c.Position, c.Radius, out d);
										if(intersects)
										{                                    
												Vector3 m = (c.Position - c.PreviousPosition) * (1.0f - d);
												prev += m;
												curr += m;
										}
								}
				
								if(intersects)
								{                                  
										// With a collider, the hit counts only if one of two
										// raycasts along the segment, from each end toward the
										// other, against that collider succeeds, and the point comes from that raycast. Without
										// a collider the intersection alone counts, and point
										// keeps what LineSphereIntersects wrote.
										if(c.HasCollider)
										{
												Vector3 fromCurrent = prev - curr;
												Ray r = new Ray(prev, -fromCurrent.normalized);
												float magnitude = fromCurrent.magnitude;
												RaycastHit rayHit;
												if(c.GameObject.collider.Raycast(r, out rayHit, magnitude))
												{
														point = rayHit.point;
														hit = true;
												}
												else
												{
														r = new Ray(curr, fromCurrent.normalized);
														if(c.GameObject.collider.Raycast(r, out rayHit, magnitude))
														{
																point = rayHit.point;
																hit = true;
														}                                            
												}
										}
										else
										{
												hit = true;
										}
				
										if(hit)
										{
												
												c.Hit(point);
												OnProjectileHitAnything(c.GameObject, point);
										}
				
										// The first intersecting target ends the search even when
										// its raycasts miss; in that case the bullet survives and
										// is removed by the same swap-with-last step only on a
										// hit.
										break;
								}
				
						}
				
						if(hit)
						{
								if(i < _particleCount)
								{
										_projectiles[i] = _projectiles[_particleCount-1];
										_previousPositions[i] = _previousPositions[_particleCount-1];
								}
								_particleCount--;
						}
						else
						{
								i++;
						}
				}
		}

		// Trims both arrays to one slot past the live count whenever they are longer; Create grows
		// them by 1000 when full.
		if(_particleCount < _projectiles.Length)
		{
				Array.Resize(ref _projectiles, _particleCount+1);
				Array.Resize(ref _previousPositions, _particleCount+1);
		}

		if(_particleCount == 0 && _pe.particleCount != 0)
		{
				_pe.ClearParticles();
		}
		else if(_particleCount > 0)
		{
				_pe.particles = _projectiles;
		}
		
		if(_particleCount == 0)
		{
				enabled = false;        
		}        
	}
	
	
	/// <summary>
	/// Solves |p1 + mu v - sc|^2 = r^2 as a quadratic in mu, and a negative discriminant means a
	/// miss. The segment is rejected only when both roots fall before p1 or after p2. Example: p1
	/// (0,0,0), p2 (10,0,0), sc (5,0,0) and r 1 give a 100, b -100, c 24 and mu 0.4 and 0.6, so
	/// point is (4,0,0).
	/// </summary>
	private bool LineSphereIntersects(Vector3 p1, Vector3 p2, Vector3 sc, float r, out Vector3 point)
	{
			Vector3 v = p2-p1;
			float a = (v.x*v.x) + (v.y*v.y) + (v.z*v.z);
			float b = 2.0f * (v.x * (p1.x - sc.x) + v.y * (p1.y - sc.y) + v.z * (p1.z - sc.z));
			float c = (sc.x*sc.x) + (sc.y*sc.y) + (sc.z*sc.z);
			c += (p1.x*p1.x) + (p1.y*p1.y) + (p1.z*p1.z);
			c -= 2.0f * ((sc.x*p1.x) + (sc.y*p1.y) + (sc.z*p1.z));
			c -= r * r;
			float i = b * b - 4.0f * a * c;
			point = Vector3.zero;
			
			if (i < 0.0)
			{
					return false;
			}        
			
			float mu1 = (-b - Mathf.Sqrt(i))/(2.0f * a);
			float mu2 = (-b + Mathf.Sqrt(i))/(2.0f * a);
			
			if(mu2 < 0.0f || mu1 > 1.0f)
			{
					return false;
			}        
			
			point = p1 + mu1 * v;
			return true;
	}
	
	/// <summary>
	/// Finds the closest points between the bullet segment (s) and the target's path (t), keeping
	/// numerators and denominators apart to clamp both to their ends. It reports a hit when those
	/// points are closer than the radius; near-parallel segments fix s at 0.
	/// </summary>
	private bool LineCapsuleIntersects(Vector3 lineStart, Vector3 lineEnd, Vector3 capsuleStart, Vector3 capsuleEnd, float capsuleRadius, out float capsuleStartEndRatio)
	{
			Vector3 d = lineEnd - lineStart;
			Vector3 e = capsuleEnd - capsuleStart;
			Vector3 g = lineStart - capsuleStart;
			float a = Vector3.Dot(d,d);
			float b = Vector3.Dot(d,e);
			float cc = Vector3.Dot(e,e);
			float f = Vector3.Dot(d,g);
			float c = Vector3.Dot(e,g);
			float mf = (a*cc-b*b);
			float s;
			float denom = mf;
			float t;
			float denomT = mf;
			if(mf < float.Epsilon)
			{
					s = 0.0f;
					denom = 1.0f;
					t = c;
					denomT = cc;
			}
			else
			{
					s = b*c-cc*f;
					t = a*c-b*f;
					if(s < 0.0)
					{
							s = 0.0f;
							t = c;
							denomT = cc;
					}
					else if(s > denom)
					{
							s = denom;
							t = c+b;
							denomT = cc;
					}
			}
			if(t < 0.0)
			{
					t = 0.0f;
					if(-f < 0.0)
					{
							s = 0.0f;
					}
					else if(-f > a)
					{
							s = denom;
					}
					else         
					{
							s = -f;
							denom = a;
					}
			}
			else if(t > denomT)
			{
					t = denomT;
					if(-f+b < 0.0)
					{
							s = 0.0f;
					}
					else if(-f+b > a)
					{
							s = denom;
					}
					else         
					{
							s = -f+b;
							denom = a;
					}
			}
			float sc = Mathf.Abs(s) < float.Epsilon ? 0.0f : s/denom;
			float tc = Mathf.Abs(t) < float.Epsilon ? 0.0f : t/denomT;
			if((g + (sc * d) - (tc*e)).magnitude < capsuleRadius)
			{
					capsuleStartEndRatio = tc;
					return true;
			}
			capsuleStartEndRatio = 0.0f;
			return false;
	}
	
	public void ClearParticles()
	{
			// Only the bullet array is emptied here; Create resizes both arrays together once the
			// count reaches the bullet array's length.
			_projectiles = new Particle[0];
			_particleCount = 0;
			_pe.ClearParticles();
	}
	
	public void Create(Vector3 position, Vector3 velocity, float size, float lifetime)
	{
			if(_particleCount >= _projectiles.Length)
			{           
					Array.Resize(ref _projectiles, _particleCount + 1000);
					Array.Resize(ref _previousPositions, _particleCount + 1000);
			}
			
			_projectiles[_particleCount] = new Particle
			{
					position = position,
					velocity = velocity,
					startEnergy = lifetime,
					energy = lifetime,
					size = size,
					color = Color.white
			};
			
			// Seeding the previous position with the spawn point makes the first check test the
			// path from where the bullet started.
			_previousPositions[_particleCount] = position;
			
			_particleCount++;
			enabled = true;
	}
	public void ColliderCount()
	{
	Debug.Log (_collidables.Count +" Collider Count");
	}

		public Collidable AddCollidable(GameObject collidable)
		{
				// The radius is the half-diagonal of the collider's world bounding box, so the
				// sphere encloses that box.
				float radius = collidable.collider.bounds.extents.magnitude;
				return AddCollidable(collidable, radius, null);
		}

		public Collidable AddCollidable(GameObject collidable, OnProjectileHitEvent hitEvent)
		{
				float radius = collidable.collider.bounds.extents.magnitude;
				return AddCollidable(collidable, radius, hitEvent);
		}

		public Collidable AddCollidable(GameObject collidable, float radius)
		{
				return AddCollidable(collidable, radius, null);
		}
	
		public Collidable AddCollidable(GameObject obj, float radius, OnProjectileHitEvent hitEvent)
		{
		
				Collidable c;

				// An object already registered keeps its existing entry, and the radius and
				// handler passed here are not applied to it.
				if(!_collidables.TryGetValue(obj, out c))
				{
						c = new Collidable(obj) { Radius = radius };
						if(hitEvent != null) { c.OnProjectileHit += hitEvent; }
				}
		
		
				_collidables[obj] = c;
		
				return c;
		}
		public void ClearCollidables()
		{
		_collidables.Clear();
		Debug.Log ("Clear Called - everyone out !");
		}

		public void RemoveCollidable(GameObject obj)
		{
				if(_collidables.ContainsKey(obj))
				{
						_collidables.Remove(obj);
				}
		}
}
