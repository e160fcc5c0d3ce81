using UnityEngine;

/// <summary>
/// The stamina GUI's script on "PlaneStamina"; each slash costs stamina.
/// </summary>
public class StaminaControl : MonoBehaviour {

	GlobalVars ptrGlobalVarsScript;
	float slashCost = 10.0f;

	void Start () {
		ptrGlobalVarsScript = (GlobalVars)GameObject.Find("_GlobalVariables").GetComponent(typeof(GlobalVars)); // get GlobalVars.cs script
	}

	// sent by SwordControl on each slash
	void DecreaseStamina () {
		ptrGlobalVarsScript.stamina -= slashCost;
	}
}
