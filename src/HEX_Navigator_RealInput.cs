using UnityEngine;
using System;

[Serializable]
public class HEX_Navigator_RealInput : MonoBehaviour {
    private HEX_Pilot pilot;
    
    public virtual void  Start ()
    {
        // Expects a HEX_Pilot on the same object; without one every Update throws on the first
        // pilot call.
        pilot = (HEX_Pilot)GetComponent(typeof(HEX_Pilot));
    }
    
    public virtual void  Update ()
    {
        // Get player direction input
        Vector3 _direction = Vector3 .zero;
        // The wand path sends no vertical input, so flight height here changes only by looking up
        // or down.
        _direction.z += getReal3D.Input .GetAxis ("Forward");
        _direction.x += getReal3D.Input .GetAxis ("Strafe");
        
        // Summed with any other navigator's input on the same pilot, then cleared after the
        // pilot's Update.
        pilot.SetDirection (_direction);
        
        // Start or stop walking / flying
        if (getReal3D.Input .GetButtonDown ("WandButton"))
            pilot.ToggleIsFlying ();
        
        // Set boost if requested
        if (getReal3D.Input .GetButton ("ChangeWand"))
            pilot.SetIsBoosting ();
        
        // Set crouch if requested
        if (getReal3D.Input .GetButton ("Reset"))
            pilot.SetIsCrouching ();
        
        // Get player look input 
        pilot.SetPitchYaw (getReal3D.Input .GetAxis ("Pitch"), getReal3D.Input .GetAxis ("Yaw"));
    }
        
    public virtual void  Main ()
    {
    }
}
