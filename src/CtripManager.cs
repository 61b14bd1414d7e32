/*
 * Empty component whose only behaviour is the lazily created shared instance it inherits from
 * MonoSingleton.
 */
using UnityEngine;

public class CtripManager : MonoSingleton<CtripManager> {
    
}
