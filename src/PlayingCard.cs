/*
 * Drives a UI playing card: SetCardValue writes the rank to the corner and center labels and the
 * spelled name, and Flip turns the card edge-on, swaps face and back while unseen, then completes
 * the turn and calls an optional callback. The face-up state toggles on every flip, and ResetCard
 * forces face down without animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class PlayingCard : MonoBehaviour {

	public GameObject cardContents;
	public UI2DSprite cardSprite;
	public UILabel labelTop;
	public UILabel labelMain;
	public UILabel labelBot;
	public UILabel cardLabel;
	public Sprite cardFront;
	public Sprite cardBack;
	bool isFlippedUp;
	Action onFinishedFlip;
	Vector3 defaultPos;

	int cardValue;

	public int GetCardValue(){
		return cardValue;
	}

	/// <summary>
	/// 1 and 11-13 show A, J, Q, K, and other values show their number; only 1-13 set cardLabel, so
	/// any other value leaves its previous text.
	/// </summary>
	public void SetCardValue(int value){
		cardValue = value;

		switch( value ) {
		case 1:	labelTop.text = labelMain.text = labelBot.text = "A";	break;
		case 11:	labelTop.text = labelMain.text = labelBot.text = "J";	break;
		case 12:	labelTop.text = labelMain.text = labelBot.text = "Q";	break;
		case 13:	labelTop.text = labelMain.text = labelBot.text = "K";	break;
		default:	labelTop.text = labelMain.text = labelBot.text = value.ToString();	break;
		}
		
		switch( value ) {
		case 1: cardLabel.text = "Ace";	break;
		case 2: cardLabel.text = "Two";	break;
		case 3: cardLabel.text = "Three";	break;
		case 4: cardLabel.text = "Four";	break;
		case 5: cardLabel.text = "Five";	break;
		case 6: cardLabel.text = "Six";	break;
		case 7: cardLabel.text = "Seven";	break;
		case 8: cardLabel.text = "Eight";	break;
		case 9: cardLabel.text = "Nine";	break;
		case 10: cardLabel.text = "Ten";	break;
		case 11: cardLabel.text = "Jack";	break;
		case 12: cardLabel.text = "Queen";	break;
		case 13: cardLabel.text = "King";	break;
		}
	}

	void Start(){
		defaultPos = transform.localPosition;
	}

	public void Flip( Action callback = null ){
		onFinishedFlip = callback;
		// A second Flip during a running one restarts the coroutine, which toggles the state
		// again, and the earlier callback is replaced, not called.
		StopCoroutine( "FlipCoroutine" );
		StartCoroutine( "FlipCoroutine" );
	}

	IEnumerator FlipCoroutine(){
		isFlippedUp = !isFlippedUp;

		Quaternion edgeOnRot;
		Quaternion endRot;

		if( isFlippedUp ) {
			edgeOnRot = Quaternion.Euler( 0, 90, 0 );
			endRot = Quaternion.Euler( 0, 180, 0 );
		}
		else {
			edgeOnRot = Quaternion.Euler( 0, 90, 0 );
			endRot = Quaternion.Euler( 0, 0, 0 );
		}

		TweenRotation.Begin( this.gameObject, 0.2f, edgeOnRot );
		yield return new WaitForSeconds( 0.2f );

		// The sprite swap happens at 90 degrees, when the card is edge-on, so the change is not
		// visible.
		if( isFlippedUp ) {
			cardSprite.sprite2D = cardFront;
			cardContents.SetActive( true );
			cardLabel.gameObject.SetActive( true );
		}
		else{
			cardSprite.sprite2D = cardBack;
			cardContents.SetActive( false );
			cardLabel.gameObject.SetActive( false );
		}

		TweenRotation.Begin( this.gameObject, 0.2f, endRot );
		// Waits 0.6 s although the tween takes 0.2 s, so the callback fires a little after the
		// card settles.
		yield return new WaitForSeconds( 0.6f );

		if( onFinishedFlip != null ){
			onFinishedFlip();
			onFinishedFlip = null;
		}
	}

	public void ResetCard(){
		isFlippedUp = false;
		transform.localRotation = Quaternion.identity;
		cardSprite.sprite2D = cardBack;
		cardContents.SetActive( false );
		cardLabel.gameObject.SetActive( false );
	}

	public void Enter(){
	}

	public void Exit(){
	}
}
