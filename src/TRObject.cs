/*
 * Empty base type for saved states, such as Enemy.CurrentStatus.
 */
using UnityEngine;

public abstract class TRObject {

}
