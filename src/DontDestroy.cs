/*
 * Marks its game object to survive scene loads once Start runs; Main does nothing.
 */
using UnityEngine;
using System;

[Serializable]
public class DontDestroy : MonoBehaviour {
    //##### INITIALIZE #####
    public virtual void  Start ()
    {
        DontDestroyOnLoad(gameObject);
    }
        
    public virtual void  Main ()
    {
    }
}
