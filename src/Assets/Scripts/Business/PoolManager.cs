/*
 * Keeps a static instance and three object pools that hand out the next trail, trail mask or
 * destroy effect; the effect getter returns its ParticleSystem.
 */
using UnityEngine;

public class PoolManager : MonoBehaviour
{
	public static PoolManager instance;

	public ObjectPool TrailPool;
	public ObjectPool TrailMaskPool;
	public ObjectPool DestroyFXPool;

	void Awake()
	{
		instance = this;
	}

	public GameObject GetTrail()
	{
		return TrailPool.GetNext();
	}

	public GameObject GetTrailMask()
	{
		return TrailMaskPool.GetNext();
	}

	public ParticleSystem GetDestroyFX()
	{
		return DestroyFXPool.GetNext().GetComponent<ParticleSystem>();
	}
}
