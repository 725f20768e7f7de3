using UnityEngine;

/// <summary>
/// Added by FixedGameObjectPool to every object it creates. allocated is true while the object is
/// handed out; ReleaseObject gives it back to the pool that created it.
/// </summary>
public class PoolGameObject : MonoBehaviour
{
    public bool allocated = false;
    private FixedGameObjectPool ownerPool;

    public void CreateObject(FixedGameObjectPool pool)
    {
        ownerPool = pool;
        allocated = false;
    }

    /// <summary>
    /// Only an allocated object goes back, so a second release cannot put it in the free list twice.
    /// </summary>
    public void ReleaseObject()
    {
        if (allocated && ownerPool)
        {
            ownerPool.Free(this);
        }
    }
}
