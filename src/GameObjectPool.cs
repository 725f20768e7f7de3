/*
 * Pool that clones a prototype and registers itself in two static lookups, one keyed by the
 * prototype's instance ID and one by the hash of its own GameObject name. Awake registers the pool
 * and, with autoInitialize, starts creating poolSize clones; otherwise InitializeAllPool must
 * start creation later. Clones are parented under the pool. With autoSetActive they are inactive
 * while free and activated on Alloc. createCount counts the clones made so far, and
 * totalInitializeProgram sums these counts across pools into a loading fraction.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameObjectPool : FixedGameObjectPool
{
    /// <summary>
    /// Static maps shared by every pool. Clear empties both without touching the pools, and GetPool
    /// throws KeyNotFoundException for an unregistered key.
    /// </summary>
    static Dictionary<int, GameObjectPool> poolByID = new Dictionary<int, GameObjectPool>();
    static Dictionary<int, GameObjectPool> poolByNameHash = new Dictionary<int, GameObjectPool>();

    public int poolSize;
    public GameObject prototype;
    public bool autoInitialize;     
    public bool autoSetActive   = false;

    private float createCount;

	public static void Clear()
	{
		poolByID.Clear ();
		poolByNameHash.Clear ();
	}

    #region static member
    public static GameObjectPool GetPool(GameObject obj)
    {
        return poolByID[obj.GetInstanceID()];
    }

    public static GameObjectPool GetPool(int hash)
    {
        return poolByNameHash[hash];
    }

    /// <summary>
    /// Fraction of clones created over all registered pools. Example: pools with poolSize 10 and 30
    /// that have made 5 and 15 clones give 20 / 40 = 0.5. Returns 0 when no pool is registered.
    /// </summary>
    public static float totalInitializeProgram
    {
        get
        {
            float sum = poolByID.Values.Count;
            if (sum > 0)
            {
                float maxSize = 0;
                float allocatedSize = 0;
                foreach (GameObjectPool pool in poolByID.Values)
                {
                    maxSize += pool.poolSize;
                    allocatedSize += pool.createCount;
                }

                return allocatedSize / maxSize;
            }
            return 0;
        }
    }

    public static void InitializeAllPool()
    {
        foreach(GameObjectPool pool in poolByID.Values)
        {
            pool.Init();
        }
    }
    #endregion

    /// <summary>
    /// Dictionary.Add throws on a duplicate key, so each prototype and each pool object name may
    /// belong to only one live pool. prototype must be assigned before Awake runs.
    /// </summary>
    void Awake()
    {
        poolByID.Add(prototype.GetInstanceID(), this);

        poolByNameHash.Add(gameObject.name.GetHashCode(), this);

        if (autoInitialize)
        {
            Init();
        }
    }

    void Init()
    {
        StartCoroutine(Create(poolSize));
    }

    protected sealed override void OnDestroyImpl()
    {
        poolByID.Remove(prototype.GetInstanceID());
		poolByNameHash.Remove(gameObject.name.GetHashCode());
    }    

    
    protected override void OnAlloc(ref PoolGameObject obj)
    {
        if (autoSetActive)
        {
            obj.gameObject.SetActive(true);
        }

        // A ParticleSystem on the object is rewound to time 0 both here and in OnFree.
        if (obj.GetComponent<ParticleSystem>())
        {
            obj.GetComponent<ParticleSystem>().time = 0;
        }
    }

    protected override void OnFree(ref PoolGameObject obj)
    {
        // this is false once the pool itself has been destroyed, which skips reparenting onto a
        // dead transform.
        if (this && obj != null)
        {
            obj.transform.parent = base.transform;
            if (autoSetActive)
            {
                obj.gameObject.SetActive(false);
            }

            if (obj.GetComponent<ParticleSystem>())
            {
                obj.GetComponent<ParticleSystem>().time = 0;
            }
        }
    }

    protected override GameObject CreateObject()
    {
        GameObject obj = Instantiate(prototype) as GameObject;
        obj.transform.parent = base.transform;
        // Each clone starts at (1000000, 1000000, 1000000) in world space, far from the origin,
        // until Alloc sets its local position.
        obj.transform.position = Vector3.one * 1000000;
        if (autoSetActive)
        {
            obj.SetActive(false);
        }

        createCount++;
        return obj;
    }
}
