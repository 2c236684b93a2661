/*
 * Reads the keyboard and mouse each frame and passes them to the HEX_Pilot on the same object as
 * move direction, look, flight toggle, boost and crouch requests. It also quits the application
 * when the quit key is pressed. The pilot adds these values into its own input fields and clears
 * them after its Update, so held keys have to be sent again every frame.
 */
using UnityEngine;
using System;

[Serializable]
public class HEX_Navigator_NormalInput : MonoBehaviour {
    /// <summary>
    /// Default key bindings; the public fields can be changed in the inspector.
    /// </summary>
    public HEX_Navigator_NormalInput () {
        this.keyFlightToggle = KeyCode.Tab;
        this.keyAscend = KeyCode.Space;
        this.keyDescend = KeyCode.LeftControl;
        this.keyBoost = KeyCode.LeftShift;
        this.keyCrouch = KeyCode.C;
        this.keyQuit = KeyCode.Escape;
    }

    private HEX_Pilot pilot;

    public KeyCode keyFlightToggle;

    public KeyCode keyAscend;

    public KeyCode keyDescend;

    public KeyCode keyBoost;

    public KeyCode keyCrouch;

    public KeyCode keyQuit;

    public virtual void  Start ()
    {
        // Update relies on this lookup, so the object needs a HEX_Pilot component.
        pilot = (HEX_Pilot)GetComponent(typeof(HEX_Pilot));
    }

    public virtual void  Update ()
    {
        // Get player direction input
        Vector3 _direction = Vector3 .zero;
        _direction.z += Input .GetAxis ("Vertical");
        _direction.x += Input .GetAxis ("Horizontal");
        
        // Set vertical movement
        if (Input .GetKey (keyAscend))
            _direction.y = 1;
        // This is checked after ascend, so holding both keys gives -1.
        if (Input .GetKey (keyDescend))
            _direction.y = -1;
        pilot.SetDirection (_direction);
        
        // Start or stop walking / flying
        if (Input .GetKeyDown (keyFlightToggle))
            pilot.ToggleIsFlying ();
        
        // Set boost if requested
        if (Input .GetKey (keyBoost))
            pilot.SetIsBoosting ();
        
        // Set crouch if requested
        if (Input .GetKey (keyCrouch))
            pilot.SetIsCrouching ();
        
        // Get player look input 
        pilot.SetPitchYaw (-Input .GetAxis ("Mouse Y"), Input .GetAxis ("Mouse X"));
        
        // Quit app if requested
        if (Input .GetKeyDown (keyQuit))
            Application.Quit ();
    }
        
    public virtual void  Main ()
    {
    }
}
