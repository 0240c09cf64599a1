/*
 * Swaps sprites on scene renderers by index, covering buttons, score digits, action and winner
 * text, and each player's heli, model, origin and wreck pieces. p1Heli and p2Heli hold each
 * player's current choice: ChangeHeli cycles them and PrepareWrecks reads them.
 */
using UnityEngine;


public class SpriteMaster : MonoBehaviour {

	public SpriteRenderer[] button;
	public SpriteRenderer[] heli;
	public SpriteRenderer[] wreck;
	public SpriteRenderer[] model;
	public SpriteRenderer[] origin;
	public SpriteRenderer[] score;
	public SpriteRenderer actionText;
	public SpriteRenderer winnerText;
	
	public Sprite[] buttonSprite;
	public Sprite[] heliSprite;
	public Sprite[] heliTwoSprite;
	public Sprite[] wreckSprite;
	public Sprite[] modelSprite;
	public Sprite[] originSprite;
	public Sprite[] scoreSprite;
	public Sprite[] actionTextSprite;
	public Sprite[] winnerTextSprite;


	/// <summary>
	/// Start sets these to 0 and 1, so the two players begin on different helis.
	/// </summary>
	public int p1Heli;
	public int p2Heli;

	void Start () {
		
		p1Heli = 0;
		p2Heli = 1;
	}

	public void SwitchButton(int btn, int btnSprite){
		
		button[btn].sprite = buttonSprite[btnSprite];
	}

	public void ChangeHeli(int player){

		if(player == 1){
				
			p1Heli++;

			// Wraps back to the first entry; with 3 heli sprites, p1Heli goes 0, 1, 2, 0.
			if(p1Heli == heliSprite.Length){

				p1Heli = 0;
			}
			//Player 1
			//Ship
			heli[0].sprite = heliSprite[p1Heli];
			//Model
			model[0].sprite = modelSprite[p1Heli];
			//Origin
			origin[0].sprite = originSprite[p1Heli];
		}else{
				
			// Any player value other than 1 is treated as player 2.
			p2Heli++;

			if(p2Heli == heliSprite.Length){

				p2Heli = 0;
			}
			//Player 2
			//Ship
			heli[1].sprite = heliTwoSprite[p2Heli];
			//Model
			model[1].sprite = modelSprite[p2Heli];
			//Origin
			origin[1].sprite = originSprite[p2Heli];
		}
	}


	public void UpdateScore(int score1, int score2){

		score[0].sprite = scoreSprite[score1];
		score[1].sprite = scoreSprite[score2];
	}

	public void ChangeActionText(int aText){

		actionText.sprite = actionTextSprite[aText];
	}

	public void ChangeWinnerText(int wText){
		
		winnerText.sprite = winnerTextSprite[wText];
	}

	public void PrepareWrecks(int player){
		int pWreck;

		if(player == 1){

			// Each heli owns two consecutive wreckSprite entries; for heli 2 these are 4 and 5.
			pWreck = p1Heli + p1Heli;

			wreck[0].sprite = wreckSprite[pWreck];
			wreck[1].sprite = wreckSprite[pWreck + 1];
		}else{

			pWreck = p2Heli + p2Heli;

			wreck[2].sprite = wreckSprite[pWreck];
			wreck[3].sprite = wreckSprite[pWreck + 1];
		}
	}
}
