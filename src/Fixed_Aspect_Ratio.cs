/*
 * Sets the camera viewport once in Start to keep a width:height of 640:960. Narrower screens get
 * bars top and bottom. Wider screens get bars at the sides.
 */
using UnityEngine;

public class Fixed_Aspect_Ratio : MonoBehaviour {
	public Camera cam;
	public Rect camRect;
	public float width = 640;
	public float height = 960;
	
	private float targetAspect;
	private float curAspect;
	private float ratio;

	void Start () {
		if (cam == null){cam = Camera.main;}
		
		targetAspect = width / height;
		curAspect = Screen.width * 1.0f / Screen.height;
		ratio = curAspect / targetAspect;
		if (1.0f > ratio) {
			// E.g. 1080x1920 gives 0.5625/0.667 ≈ 0.84, a viewport 0.84 high with 0.08 bars above
			// and below.
			cam.rect = new Rect(0, (1.0f - ratio) / 2, 1.0f, ratio);
		} else {	
			ratio = 1 / ratio;
			cam.rect = new Rect((1.0f - ratio) / 2, 0, ratio, 1.0f);
		}
	} 
	
	void Update () {

	}
}
