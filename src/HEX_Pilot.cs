using UnityEngine;
using System;

[Serializable]
public class HEX_Pilot : MonoBehaviour {
    /*
    Main Control Script. Reads from Input Droid and interacts with world
    */
    public HEX_Pilot () {
        // Defaults in metres and metres per second; gravity and floor checks assume height exceeds
        // stepHeight.
        this.canToggleFlightWalk = true;
        this.height = 1.5f;
        this.stepHeight = 0.75f;
        this.radius = 0.3f;
        this.speedWalk = 2.5f;
        this.speedFly = 5;
        this.boostSpeed = 50;
        this.fallAccel = 10f;
        this.terminalVelocity = 100f;
        this.direction = Vector3 .zero;
    }

    public bool canToggleFlightWalk;

    public bool isFlying;

    public float height;

    public float stepHeight;

    public float radius;

    public float speedWalk;

    public float speedFly;

    public float boostSpeed;

    public float fallAccel;

    public float terminalVelocity;

    private float fallSpeed;

    private Vector3 previousPosition;

    private Vector3 direction;

    private float yaw;

    private float pitch;

    private bool isBoosting;

    private bool isCrouching;

    public virtual void  Update ()
    {
        // Stored before any movement so UpdateGravity can measure this frame's offset from it.
        previousPosition = transform .position;
        UpdatePosition ();
        UpdateLook ();
        
        if (!isFlying)
            UpdateGravity ();
        
        // Input is per frame: navigators must set it again each Update or the pilot stands still.
        ClearInput ();
    }
    
    // Update direction based on input
    public virtual void  UpdatePosition ()
    {
        // Convert local input to world direction
        Vector3 _worldDirection = GetWorldDirection ();
        
        // Attempt to apply position based on direction
        ApplyWorldDirection (_worldDirection);
    }
    
    public virtual Vector3  GetWorldDirection ()
    {
        // Get the direction of the transform
        Vector3 _worldDirection = transform .TransformDirection (direction);
        
        // Restrict movement to XZ plane when walking
        if (!isFlying)
            _worldDirection.y = 0;
        
        // Ensure that the Vector magnitude is 1 to prevent extra movement during diagonal travel
        _worldDirection = Vector3 .ClampMagnitude (_worldDirection, 1f);
        
        // Apply time and speed scalar
        _worldDirection *= Time .deltaTime;
        // Boost overrides both walk and fly speed, e.g. 1 unit per second becomes 50 rather than
        // 2.5.
        if (isBoosting)
            _worldDirection *= boostSpeed;
        else if (isFlying)
            _worldDirection *= speedFly;
        else
            _worldDirection *= speedWalk;
        
        return _worldDirection;
    }
    
    // Check in directionwith a SphereCast, apply if clear
    public virtual void  ApplyWorldDirection (Vector3 direction)
    {
        RaycastHit _hit;
        // Store orignal data
        Vector3 _orginalPosition = transform .position;
        // Already scaled by deltaTime and speed, so this is the step length for this frame.
        float _distance = direction.magnitude;
        
        // Check for obstacles
        if (Physics .SphereCast (_orginalPosition, radius, direction, out _hit, _distance + radius * 1.5f)) {
            // Reflect the direction
            direction = Vector3 .Reflect (direction, _hit.normal);
            // Sliding along the wall keeps a tenth of the reflected step, so contact slows the
            // player sharply.
            direction *= 0.1f;
            // If the slide also hits something within reach, the player does not move this frame.
            if (Physics .SphereCast (_orginalPosition, radius, direction, out _hit, _distance + radius)) {
                // Stop movement in order to prevent bugs
                direction = Vector3 .zero;
            }
        }
        
        // Uses the possibly reflected step, not the requested one.
        Vector3 _newPosition = transform .position + direction;
        
        // Apply position if provably
        if (isFlying) {
            transform .position = _newPosition;
        } else if (isCrouching) {
            // Crouching skips the floor check below, which lets the player move over edges it
            // would otherwise refuse.
            transform .position = _newPosition;
        } else {
            // Checking for a floor
            if (!Physics .Raycast (new Ray(_newPosition, -Vector3 .up), out _hit, height - stepHeight))
                transform .position = _newPosition;
        }
    }
    
    // Rotate player based on look inputs
    public virtual void  UpdateLook ()
    {
        // Apply Input settings to rotation
        float _yaw = yaw * GetLookSpeed () * Time .deltaTime;
        float _pitch = pitch * GetLookSpeed () * Time .deltaTime;
        
        // Apply the look
        transform .Rotate (_pitch, _yaw, 0);
        
        // Place camera on horisontal axis
        Quaternion _cameraRotation = Quaternion .LookRotation (transform .forward, Vector3 .up);
        // Pulls roll back towards level at 200 degrees per second, so pitch and yaw together do
        // not tilt the horizon for long.
        transform .rotation = Quaternion .RotateTowards (transform .rotation, _cameraRotation, GetLookSpeed () * 2 * Time .deltaTime);
    }
    
    public virtual float  GetLookSpeed ()
    {
        // Degrees per second per unit of input; both look axes and the levelling rate scale from
        // it.
        return 100f;
    }
    
    // Raycast Downward to check for floor
    public virtual void  UpdateGravity ()
    {
        RaycastHit _hit;
        Vector3 _position = transform .position;
        Vector3 _direction = -Vector3 .up;
        
        // Restrict height when crouching
        float _height;
        // Crouching holds the eye at stepHeight above the floor instead of full height, e.g. 0.75
        // rather than 1.5.
        if (isCrouching)
            _height = stepHeight;
        else
            _height = height;
        
        // SphereCasts need to be longer when they are not down the center
        float _distance = _height + radius;
        
        // The raycast should aim at the origial center, not the sphere
        _position.y += radius;
        
        // If grounded or close 
        if (Physics .Raycast (new Ray(_position, _direction), out _hit, _distance)) {
            // Set the next height the stick to the floor
            float _nextHeight = _hit.point.y + _height;
            // The second ray starts on the floor and casts upward, so it hits whenever anything
            // lies above that point within reach.
            Vector3 _nextPos = _hit.point;
            
            // Prevent jumping off ledges when Crouching
            // Does a second hit
            if (Physics .Raycast (new Ray(_nextPos, -_direction), out _hit, _distance)) {
                // Set the player back to previous position
                transform .position = previousPosition;
            } else {
                // Move player upwards
                float _movementAdjustment = ((_nextHeight - transform .position.y) / (_height * 0.25f));
                if (_movementAdjustment > 1) {
                    // Ratios above 1 are squared, so larger gaps close faster than linearly.
                    _movementAdjustment *= _movementAdjustment;
                }
                float _newY = Mathf .MoveTowards (transform .position.y, _nextHeight, _movementAdjustment * 10 * Time .deltaTime);
                Vector3 _tempPosition = transform .position;
                _tempPosition.y = _newY;
                transform .position = _tempPosition;
            }
            
            // Resets fall speed to one second of acceleration rather than zero, so a new fall
            // starts with some speed.
            fallSpeed = fallAccel;
        } else {
            // The player is airborne! Fall rapidly
            fallSpeed += Time .deltaTime * fallAccel;
            // Caps fall speed at terminalVelocity, 100 by default.
            fallSpeed = Mathf .Clamp (fallSpeed, 0, terminalVelocity);
            float _airMovement = fallSpeed * Time .deltaTime;
            
            // Is the floor close enough to catch the player?
            if (Physics .Raycast (new Ray(_position, _direction), out _hit, _airMovement + _distance)) {
                // Set the player to the foor
                transform .position = _hit.point + new Vector3 (0, _height, 0);
            } else {
                // Floor is not close, freefall
                float _newY = transform .position.y - _airMovement;
                Vector3 _tempPosition = transform .position;
                _tempPosition.y = _newY;
                transform .position = _tempPosition;
            }
        }
    }
    
    // Clear the variables that represent Input
    public virtual void  ClearInput ()
    {
        direction = Vector3 .zero;
        yaw = 0;
        pitch = 0;
        isBoosting = false;
        isCrouching = false;
    }
    
    // Set Direction from HEX_Navigator
    public virtual void  SetDirection (Vector3 newDirection)
    {
        // Inforce horisontal movement on the ground
        if (!isFlying)
            newDirection.y = 0;
        
        // Adds rather than replaces, so several input sources in one frame combine, clamped later
        // to length 1.
        direction += newDirection;
    }
    
    // Set look directions and Start or Stop the pilot ship
    public virtual void  SetPitchYaw (float newPitch, float newYaw)
    {
        // Summed until ClearInput runs at the end of the pilot's Update.
        pitch += newPitch;
        yaw += newYaw;
    }
    
    public virtual void  ToggleIsFlying ()
    {
        // Should read only if the player ship is not in an environment room or pod
        if (canToggleFlightWalk)
            isFlying = !isFlying;
    }
    
    public virtual void  SetIsBoosting ()
    {
        isBoosting = true;
    }
    
    public virtual void  SetIsCrouching ()
    {
        isCrouching = true;
    }
    
    public virtual void  OnDrawGizmos ()
    {
        Gizmos .color = Color .magenta;
        Gizmos .DrawWireSphere (transform .position, radius);
    }
}
