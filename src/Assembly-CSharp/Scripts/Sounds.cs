/*
 * Gives the game's sound-effect numbers as ints cast from SoundManager.SEID. Cancel and
 * DialogCancel share BUTTONRETURN, and GameClear uses HIT rather than CLEAR.
 */
using UnityEngine;

// SE番号 (SoundManager.SEID と同じ並び)
public class Sounds {

	public const int Open = (int)SoundManager.SEID.BUTTONON;
	public const int Cancel = (int)SoundManager.SEID.BUTTONRETURN;
	public const int GameOver = (int)SoundManager.SEID.GAMEOVER;
	public const int GameClear = (int)SoundManager.SEID.HIT;
	public const int GameClearAll = (int)SoundManager.SEID.CLEAR;
	public const int HintUse = (int)SoundManager.SEID.HINT;
	public const int DialogCancel = (int)SoundManager.SEID.BUTTONRETURN;

}
