/*
 * Animates a 3D card between a deck position and a dealt position with local iTween moves and a
 * sound, and flips it with a 180-degree turn around z plus a short lift. SetCardValue fills the
 * three text meshes with A, J, Q, K or the number. ResetCard puts the card back on the deck face
 * down without animation.
 */
using UnityEngine;
using System.Collections;

public class PlayingCard3D : MonoBehaviour {
	public TextMesh labelTop;
	public TextMesh labelMain;
	public TextMesh labelBot;
	public Vector3 deckPos;
	public Vector3 dealedPos;
	int cardValue;
	/// <summary>
	/// Added to the current rotation on each flip, so successive flips alternate faces; ResetCard
	/// also uses it as the face-down pose.
	/// </summary>
	Vector3 flippedDownRot = new Vector3( 0, 0, 180 );
	Vector3 flippedTopPos = new Vector3( 0, 0.03f, 0 );

	public int GetCardValue(){
		return cardValue;
	}
	
	public void SetCardValue(int value){
		cardValue = value;
		
		switch( value ) {
		case 1:	labelTop.text = labelMain.text = labelBot.text = "A";	break;
		case 11:	labelTop.text = labelMain.text = labelBot.text = "J";	break;
		case 12:	labelTop.text = labelMain.text = labelBot.text = "Q";	break;
		case 13:	labelTop.text = labelMain.text = labelBot.text = "K";	break;
		default:	labelTop.text = labelMain.text = labelBot.text = value.ToString();	break;
		}
	}

	public void Deal(){
		StopCoroutine("DealCoroutine");
		StartCoroutine("DealCoroutine");
	}

	IEnumerator DealCoroutine(){
		AudioManager.instance.play_sfx( "Audio/SFX2.0/Card deal", Vector3.zero, 1 );
		// Snaps to deckPos first, so every deal starts from the deck wherever the card currently
		// is.
		transform.localPosition = deckPos;
		iTween.MoveTo( this.gameObject, iTween.Hash( "position", dealedPos, "time", 0.4f, "islocal", true ) );
		yield return new WaitForSeconds( 0.5f );
	}

	public void Undeal(){
		StopCoroutine("UndealCoroutine");
		StartCoroutine("UndealCoroutine");
	}
	
	IEnumerator UndealCoroutine(){
		AudioManager.instance.play_sfx( "Audio/SFX2.0/Card deal", Vector3.zero, 1 );
		iTween.MoveTo( this.gameObject, iTween.Hash( "position", deckPos, "time", 0.4f, "islocal", true ) );
		yield return new WaitForSeconds( 0.5f );
	}

	public void Flip(){
		StopCoroutine( "FlipCoroutine" );
		StartCoroutine( "FlipCoroutine" );
	}

	IEnumerator FlipCoroutine() {

		AudioManager.instance.play_sfx( "Audio/SFX2.0/Card_Flip v4", Vector3.zero, 1 );

		// RotateAdd is relative, so a flip started mid-turn adds another 180 degrees on top of the
		// current angle.
		iTween.RotateAdd( this.gameObject, flippedDownRot, 0.8f );

		// Lifts by 0.03 above where it was dealt for the first 0.4 s and lowers it back for the
		// next 0.4 s, matching the 0.8 s turn.
		iTween.MoveTo( this.gameObject, iTween.Hash( "y", dealedPos.y + flippedTopPos.y, "time", 0.4f, "islocal", true ) );
		
		yield return new WaitForSeconds( 0.4f );
		
		iTween.MoveTo( this.gameObject, iTween.Hash( "y", dealedPos.y, "time", 0.4f, "islocal", true ) );

		yield break;
	}

	public void ResetCard(){
		transform.localEulerAngles = flippedDownRot;
		transform.localPosition = deckPos;
	}
}
