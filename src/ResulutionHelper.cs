using UnityEngine;

public class ResulutionHelper : MonoBehaviour {

	private float widthFactor;
	private float heightFactor;
	public static ResulutionHelper instance;
	
	// Use this for initialization
	void Start () {
	
		// Landscape scales against 480x320 and portrait against 320x480; for example, 960x640
		// gives both factors 2.
		if((float)Screen.width/Screen.height > 1)
		{
			widthFactor = Screen.width / 480.0f;
			heightFactor = Screen.height / 320.0f;
		}
		else
		{
			widthFactor = Screen.width / 320.0f;
			heightFactor = Screen.height / 480.0f;
		}
	}
	
	void Awake()
	{
		// The factors stay 0 until Start runs, so calling SetResulution earlier returns a zero
		// rect.
		instance = this;
	}
	
	// this function is used to get dyanamic rect according to screen resulation.
	// we can set this rect in any ui gui script easily.
	public Rect SetResulution(Rect rect)
	{
		return new Rect(rect.x * widthFactor, rect.y * heightFactor, rect.width * widthFactor, rect.height * heightFactor);
	}
}
