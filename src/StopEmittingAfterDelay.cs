/*
 * Lets the attached emitter emit for delay seconds after Start, then switches emission off once.
 */
using UnityEngine;
using System.Collections;

public class StopEmittingAfterDelay : MonoBehaviour
{
        public float delay = 0.1f;
        
        private void Start ()
        {
                StartCoroutine (StopEmitting ());
        }
        
        private IEnumerator StopEmitting ()
        {
                yield return new WaitForSeconds (delay);
                particleEmitter.emit = false;
        }
}
