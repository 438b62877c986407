/*
 * Shows ranked high scores in UI Text slots, requesting them from the sibling HighScoreScript
 * every ten seconds; OnHighscoresDownloaded rewrites the slots from a given list.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class HighScoreShower : MonoBehaviour {

	public Text[] highScoreTexts;

	HighScoreScript highScoreManager;

	void Start() {
		for( int i = 0; i < highScoreTexts.Length; ++i ) {
			highScoreTexts[ i ].text = ( i + 1 ).ToString() + ".Bargozari";	
		}

		highScoreManager = GetComponent< HighScoreScript >();
		StartCoroutine( "RefreshHighScores" );
	}

	public void OnHighscoresDownloaded( HighScoreScript.Highscore[] highscoreList ) {
		for( int i = 0; i < highScoreTexts.Length; ++i ) {
			highScoreTexts[ i ].text =  ( i + 1 ).ToString() + ".";
			// Slots past the list's end show only their rank: three entries in five slots leave
			// "4." and "5.".
			if( highscoreList.Length > i ) {
				highScoreTexts[ i ].text += highscoreList[ i ].userName +" - "+ highscoreList[ i ].score;		
			}
		}
	}

	IEnumerator RefreshHighScores() {
		while( true ) {
			highScoreManager.GetHighScores();
			yield return new WaitForSeconds( 10 );
		}
	}

	void Update () { }
}
