/*
 * Turns emission on or off for every child ParticleEmitter, and only does work when the requested
 * state differs from the last one set.
 */
using UnityEngine;

public class SpecialEffectHandler : MonoBehaviour
{
        
        private bool effectActive;
        
        public void SetSpecialEffectActive (bool on)
        {
                // effectActive starts false, so a first call with false does nothing.
                if (on != effectActive) {
                        ParticleEmitter[] particleEmitters = GetComponentsInChildren<ParticleEmitter>();
                        foreach (ParticleEmitter emitter in particleEmitters) {
                                emitter.emit = on;
                        }
                        effectActive = on;
                }
        }
}
