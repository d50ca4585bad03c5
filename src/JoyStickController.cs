/*
 * Passes on-screen control input to the CPController registered through SetPlayerController, and
 * shows or hides the joystick and action buttons. Attack, guard and special input is ignored while
 * no controller is set, while TeamMemberSwitchController reports a switch in progress, or while
 * SpawnManager.isSomethingHappening is true. Switch input checks only the controller and
 * SpawnManager. FadeJoyStick starts a one-second fade coroutine by name, and ShowJoyStick stops
 * that coroutine so the joystick stays fully shown.
 */
using UnityEngine;
using System.Collections;

public class JoyStickController : MonoBehaviour {
	public static JoyStickController instance;

	public Transform joyStick;
	public Transform joyStickMarker;
	
	public bool isJoyStickEnabled = true;
	
	[SerializeField]
	GameObject attackButton, guardButton, specialButton, switchButton;
	
	UI2DSprite joyStickCenter;

	public bool isStickCenterActive {
		get {
			return _isStickCenterActive;
		}
	}
	
	CPController playerController;

    bool _isStickCenterActive;
	
	void Awake() {
		// Each Awake overwrites the static reference, so the most recently awakened controller is
		// the one used.
		if(instance == null || instance != this) {
			instance = this;
		}
		joyStickCenter = joyStick.GetComponent<UI2DSprite>();
	}
	
	public void AttackDown() {
	}
	
	public void AttackPress() {
        // Attack is also blocked while the controller is already running its special attack
        // pattern.
        if (playerController == null || TeamMemberSwitchController.instance.isSwitching || SpawnManager.isSomethingHappening || playerController.onSpecialAttackPattern)
		return;
		
		playerController.AttackPattern();
	}
	
	public void AttackUp() {
	}
	
	public void SwitchDown() {
        if (playerController == null || SpawnManager.isSomethingHappening)
		return;
		
		playerController.SwitchMember();
	}
	
	public void SwitchPress() {
	}
	
	public void SwitchUp() {
	}
	
	public bool SetGuard(bool isGuard) {
		if(playerController == null || TeamMemberSwitchController.instance.isSwitching || SpawnManager.isSomethingHappening)
		return false;
		
		// Returns true only when the guard state actually changes: calling SetGuard(true) twice
		// returns true, then false.
		if(playerController.onBlock != isGuard) {
			playerController.onBlock = isGuard;
			return true;
		}
		
		return false;
	}

	public void SetPlayerController(CPController playerController) {
		this.playerController = playerController;
	}
	
	public void SpecialDown() {
        if (playerController == null || TeamMemberSwitchController.instance.isSwitching || SpawnManager.isSomethingHappening)
		return;
		
		playerController.SpecialAttackPattern();
	}
	
	public void SpecialPress() {
		this.SpecialDown();
	}
	
	public void SpecialUp() {
	}
	
	public void HideAtkAndGuardBtn() {
		AttackUp ();
		// Guard is released before its button is hidden, so the player cannot be left blocking
		// with no button to let go.
		SetGuard (false);
		
		attackButton.SetActive(false);
		guardButton.SetActive(false);
		specialButton.SetActive(false);
		switchButton.SetActive(false);
	}
	
	public void EnableAll(bool enabled) {
		this.isJoyStickEnabled = enabled;
		this.gameObject.SetActive(enabled);
	}
	
	public void EnableJoyStickOnly(bool willShowJoyStick) {
		this.isJoyStickEnabled = true;
		this.gameObject.SetActive(true);
		
		HideAtkAndGuardBtn();

		if (willShowJoyStick) {
			ShowJoyStick();
		}
		else {
			// Only the alpha is set here; _isStickCenterActive keeps whatever value it had.
			joyStickCenter.alpha = 0;
		}
	}
	
	public void ShowJoyStick() {
		// A running fade is stopped so it cannot later overwrite the alpha and clear
		// _isStickCenterActive.
		this.StopCoroutine("FadeJoyStickCoroutine");
		joyStick.gameObject.SetActive(true);
		joyStickCenter.alpha = 1;
		_isStickCenterActive = true;
	}
	
	public void FadeJoyStick(float alpha) {
		// Unity cannot start a coroutine on an inactive GameObject, so the fade is skipped while
		// the controller is hidden.
		if(this.gameObject.activeSelf) {
			this.StopCoroutine("FadeJoyStickCoroutine");
			this.StartCoroutine("FadeJoyStickCoroutine", alpha);
		}
	}
	
	IEnumerator FadeJoyStickCoroutine(float alpha) {
		float time = 0;
		float dur = 1;
		bool isfadeOut = alpha == 0;
		// The alpha always lerps from 1, whatever it was before. For a fade to 0, it is 0.5 at
		// half a second, and the loop ends once the summed deltaTime reaches one second.
		while((time += Time.deltaTime) < dur) {
			joyStickCenter.alpha = Mathf.Lerp(1, alpha, time / dur);
			if(isfadeOut)
			joyStickMarker.position = Vector3.Lerp(joyStickMarker.position, joyStick.position, time / dur);
			yield return new WaitForEndOfFrame();
		}
		
		joyStickCenter.alpha = alpha;
		// The flag is cleared even when the fade target is not zero.
		_isStickCenterActive = false;
	}
}
