using UnityEngine;
using System;

[Serializable]
public class SceneJumper : MonoBehaviour {
    private int firstLevel;

    public SceneJumper () {
        // With this set, wrapping forward skips scene 0 and going back never goes below scene 1.
        this.dontReturnToStartScene = true;
        this.skipFirstScene = true;
        this.keyNextScene = KeyCode.PageUp;
        this.keyPreviousScene = KeyCode.PageDown;
    }

    public bool dontReturnToStartScene;

    public bool skipFirstScene;

    public KeyCode keyNextScene;

    public KeyCode keyPreviousScene;

    public virtual void Awake ()
    {
        // Keeps this object, and with it the player, across scene loads; loading the startup scene
        // again would add a second copy.
        DontDestroyOnLoad(gameObject);
        if (dontReturnToStartScene) {
            firstLevel = 1;
        } else {
            firstLevel = 0;
        }
    }
    public virtual void Start () {
        // Skip the first scene which holds startup stuff
        if (skipFirstScene)
            NextScene ();
    }
    
    public virtual void Update ()
    {
        //	Keyboard went down
        if (Input.GetKeyDown (keyNextScene) == true)
            NextScene ();
        if (Input.GetKeyDown (keyPreviousScene) == true)
            PreviousScene ();
        
        //	Wand button down
        if (getReal3D.Input.GetButtonDown ("WandLook") == true) {
            // These wand buttons run next to the keyboard keys; both paths can load a scene in the
            // same frame.
            NextScene ();
        }
        if (getReal3D.Input.GetButtonDown ("NavSpeed") == true) {
            PreviousScene ();
        }
    }
    
    // Moves to the next scene, or back to the beginning
    public virtual void  NextScene ()
    {
        int _level = Application.loadedLevel + 1;
        // check if this level exists in the build settings
        if (_level >= Application.levelCount)
            _level = firstLevel;
        
        Application.LoadLevel (_level);
    }
    
    // Moves to the previous scene, or round to the last one
    public virtual void  PreviousScene ()
    {
        int _level = Application.loadedLevel - 1;
        // Below firstLevel, wraps to the last scene in the build.
        if (_level < firstLevel)
            _level = Application.levelCount - 1;
        
        Application.LoadLevel (_level);
    }
    
    public virtual void  OnLevelWasLoaded ()
    {
        //	Get the transform from the spawn point object
        GameObject _startPoint = GameObject.Find ("StartPoint");
        // Scenes without an object named StartPoint keep the player where it was.
        if (_startPoint) {
            transform.position = _startPoint.transform.position;
            transform.rotation = _startPoint.transform.rotation;
        }
    }
}
