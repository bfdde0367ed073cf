using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pixel perfect camera.
/// Takes the smallest screen dimension, picks the PPU scale that
/// corresponds to it and sets the orthographic size of the cameras.
/// </summary>
public class PixelPerfectCamera : MonoBehaviour {

    [SerializeField] private int ppu = 28;
    [SerializeField] private bool enableOverrides;
    /*ut to add resolutions without any scaling*/
    [SerializeField] private int defaultPPUScale = 1;
    [SerializeField] private List<ResolutionScale> overrides;

    //cache screen dimension to use
    private int screenDimensionToUse;

    private int ppuScale = 1;

    // Stores the camera component attached to this object
    private Camera camera;

    /*dictionary to get the scale faster*/
    private Dictionary<int, int> resolutionScale;
    
    //--------------
    //PRIVATE METHODS
    //--------------
    void Awake() {
        //get the smallest width and height
        screenDimensionToUse = Screen.height < Screen.width ? Screen.height : Screen.width;
        camera = GetComponent<Camera>();

        InitResolutionScales();

        //check if current resolution contains any override
        if ( resolutionScale.ContainsKey( screenDimensionToUse ) && enableOverrides) {
            // Overrides key on the smaller screen side in pixels, such as 1080 on a 1920x1080
            // screen.
            ppuScale = resolutionScale[screenDimensionToUse];
        }
        else {
            ppuScale = defaultPPUScale;
        }


    }

    /*convert everything to dictionary to get the override values*/
    void InitResolutionScales() {
        resolutionScale = new Dictionary<int, int>();
        foreach ( ResolutionScale resScale in overrides ) {
            // Each override resolution must be unique; Dictionary.Add throws on a repeated key.
            resolutionScale.Add( resScale.resolution, resScale.ppuScale );
        }
    }

    // Monobehaviour Start method
    void Start () {

        // Orthographic size is half the view height in world units: smallest side 1080, ppu 28,
        // scale 2 and a full-height viewport give 1080 / 56 * 0.5 ≈ 9.64. Every camera gets the
        // size worked out from this camera's viewport.
        foreach( Camera cam in Camera.allCameras )
            cam.orthographicSize = screenDimensionToUse / ( (float)ppuScale * ppu ) * 0.5f * camera.rect.height;
    }

    /*just to get the list of override resolutions*/
    [System.Serializable]
    public class ResolutionScale {
        public int resolution;
        public int ppuScale;
    }
}
