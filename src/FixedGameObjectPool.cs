/*
 * Keeps a fixed set of preallocated GameObjects in a free list, each tagged with a PoolGameObject
 * component. Create fills the list, optionally one object per frame. Alloc takes objects from the
 * front and Free appends them at the back, so objects are handed out in queue order. Subclasses
 * shape the behaviour through the CreateObject, OnAlloc, OnFree and OnDestroyImpl hooks. On
 * destruction the subclass hook runs first, then every object still in the free list is destroyed;
 * allocated objects are not in the list and are left alone.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;


public class FixedGameObjectPool : MonoBehaviour
{
    public bool asyncInit = false;
    public List<PoolGameObject> freeObjectPool = new List<PoolGameObject>();
    private bool outputDebug = true;
    /// <summary>
    /// Coroutine that adds size objects. With asyncInit it waits for the end of the frame after
    /// every object, spreading the cost over frames. It also turns off the empty-pool error log for
    /// all later Alloc calls.
    /// </summary>
    public IEnumerator Create(int size)
    {
        outputDebug = false;
        for (int i = 0; i < size; i++)
        {
            AddObject();
            if (asyncInit)
            {
                yield return new WaitForEndOfFrame();
            }
        }
    }

    void AddObject()
    {
        GameObject instance = CreateObject();
        PoolGameObject temp = instance.AddComponent<PoolGameObject>();
        temp.CreateObject(this);

        freeObjectPool.Add(temp);
    }

    public void Release()
    {
        foreach (PoolGameObject temp in freeObjectPool)
        {
            if (temp && temp.gameObject)
            {
                ReleaseObject(temp.gameObject);
            }
        }
    }

    /// <summary>
    /// Takes the first free object, marks it allocated, reparents it and sets its local position,
    /// then runs OnAlloc. With an empty list it returns null, and the error is logged only if
    /// Create has never run.
    /// </summary>
    public PoolGameObject Alloc(Transform parent, Vector3 pos)
    {
        if (freeObjectPool.Count > 0)
        {
            PoolGameObject temp = freeObjectPool[0];
            freeObjectPool.RemoveAt(0);

            // alloc new obj
            temp.allocated = true;
            temp.transform.parent = parent;
            temp.transform.localPosition = pos;
            OnAlloc(ref temp);
            return temp;
        }

        // error log
        // pool overflow we need a larger size
        if (outputDebug)
        {
            Debug.LogError("freeObjectPool.Count == 0");
        }

        return null;
    }

    public PoolGameObject Alloc()
    {
        return Alloc(null, Vector3.zero);
    }

    /// <summary>
    /// The second check uses Unity's overloaded bool conversion, so destroyed objects are ignored
    /// as well as null; OnFree runs before the object rejoins the free list.
    /// </summary>
    public void Free(PoolGameObject obj)
    {
        if (obj != null && obj)
        {
            obj.allocated = false;
            OnFree(ref obj);
            freeObjectPool.Add(obj);
        }
    }

    protected virtual void OnAlloc(ref PoolGameObject obj)
    {
    }

    protected virtual void OnFree(ref PoolGameObject obj)
    {
    }

    protected virtual GameObject CreateObject()
    {
        return new GameObject();
    }

    /// <summary>
    /// Uses Destroy in the editor and DestroyImmediate in a player.
    /// </summary>
    void ReleaseObject(GameObject obj)
    {
        if (Application.isEditor)
        {
            Destroy(obj);
        }
        else
        {
            DestroyImmediate(obj);
        }
    }

    /// <summary>
    /// The subclass hook runs before the free objects are destroyed.
    /// </summary>
    void OnDestroy()
    {
        OnDestroyImpl();
        Release();
    }

    protected virtual void OnDestroyImpl()
    {

    }
}
