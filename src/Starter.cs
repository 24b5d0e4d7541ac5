/*
 * Starter caches a stage's 500-entry spawn schedule from Points, and StartSecond spawns the
 * entries for one second. After each full bigLoop it adds an extra pass that replays the loop's
 * last 50 entries. For example, with bigLoop 400 and sec 450, rep is 1, so entries 49 and 399 both
 * run.
 */
using UnityEngine;
public struct SecondStarter {
	public int type1;
	public int type2;
	public bool champ;
	
	public SecondStarter(int Type1, int Type2, bool champ) {
		type1 = Type1;
		type2 = Type2;
		this.champ = champ;
	}
}
public class Starter  {
	public static int lastSec = 0;
	private static SecondStarter[] seconds = new SecondStarter[500];
	/// <summary>
	/// 25 * 2 = 50 trailing seconds of the loop are replayed on each pass after the first.
	/// </summary>
	private const int replayedSeconds = 25 * 2;
	/// <summary>
	/// Must run before StartSecond, which only reads the cached array.
	/// </summary>
	public static void Set(int stage) {
		for (int ii = 0; ii < 500; ii++) {
			SecondStarter second = Points.GetSecond(stage, ii);
			seconds[ii] = second;
		}
	}
	public static void StartSecond(int sec, int bigLoop) {
		lastSec = sec;
		
		for (int rep = (sec - 1) / bigLoop, ii = 0; ii <= rep; ii++) {
			int n = ii == 0 ? ((sec - 1) % bigLoop) : ((sec - 1) % replayedSeconds) + bigLoop - replayedSeconds;
			// A type below 0 spawns nothing, and 99 adds a gem lock instead of a person.
			if (seconds[n].type1 >= 0) {
				if (seconds[n].type1 != 99) Person.StartNewPerson(seconds[n].type1, true, 365.0f, null, null, seconds[n].champ && GamePlace.Mode == GameMode.NORMAL); else GemFrame.NewLock(0);
			}
			// The second type spawns only on veteran difficulty and is never a champion.
			if (_Save.saveData.CurrentGameHistory.otherDatas[GameHistory.DATA_DIFFICULTY_VETERAN] && seconds[n].type2 >= 0) {
				if (seconds[n].type2 != 99) Person.StartNewPerson(seconds[n].type2, true, 365.0f, null, null, false); else GemFrame.NewLock(0);
			}
		}
	}
	
	internal static void Write() {
		foreach (SecondStarter starter in seconds)
			Debug.Log(starter);
	}
}
