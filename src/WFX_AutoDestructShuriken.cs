/*
 * Each time the object is enabled, checks every half second whether the particle system or any
 * child system is still alive, and removes the object once none are.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof (ParticleSystem))]
public class WFX_AutoDestructShuriken : MonoBehaviour
{
    /// <summary>
    /// When true, the finished effect is deactivated rather than destroyed, so enabling it again
    /// restarts the check.
    /// </summary>
    public bool OnlyDeactivate;

    #region Coroutine

		void OnEnable(){
			StartCoroutine ("CheckIfAlive");
		}

    IEnumerator CheckIfAlive ()
    {
        while(true) {
            yield return new WaitForSeconds(0.5f);
            if(!GetComponent<ParticleSystem>().IsAlive(true)) {
                if(OnlyDeactivate) {
                    this.gameObject.SetActive(false);
                } else {
                    GameObject.Destroy(this.gameObject);
                }
                break;
            }
        }
    }

    #endregion
}
