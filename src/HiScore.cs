/*
 * Holds one high-score entry: player name, avatar model and score.
 */
using UnityEngine;

public class HiScore {

	public string playerName;
	public int avatarModel;
	public int score;

	public HiScore() { }
}
