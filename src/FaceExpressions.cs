/*
 * Sets the face texture every frame from the player's PlayerControl flags. Later checks override
 * earlier ones, so the order of precedence is crouching, then fighting, then pushing or carrying,
 * then jumping (fear) versus smiling.
 */
using UnityEngine;

public class FaceExpressions : MonoBehaviour {
    public Texture face;
    public Texture faceAngry;
    public Texture faceBearing;
    public Texture faceFear;
    public Texture faceSmile;
    public Texture faceDead;

    private GameObject objPlayer;
    private PlayerControl PlayerControlScript;
	
	void Start () {
        objPlayer = GameObject.FindWithTag("Player");
        // The PlayerControl component is looked up once on the object tagged "Player", so that
        // object must exist when this starts.
        PlayerControlScript = (PlayerControl)objPlayer.GetComponent(typeof(PlayerControl));
	}
	
	void Update () {
        if (PlayerControlScript.jumping) {
            renderer.material.mainTexture = faceFear;
        } else { 
            renderer.material.mainTexture = faceSmile;
        }
        if (PlayerControlScript.pushing || PlayerControlScript.carring) {
            renderer.material.mainTexture = faceBearing;
        }
        if (PlayerControlScript.fighting) { 
            renderer.material.mainTexture = faceAngry;
        }
        if (PlayerControlScript.crouching) {
            renderer.material.mainTexture = face;
        }
	}
}
