/*
 * Sorts GameScoreInfo entries by bestScore descending; equal scores return 0, so ties keep no
 * guaranteed order.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class GameScoreComparer : IComparer<GameScoreInfo> {
	public GameScoreComparer() {
	}
	public int Compare(GameScoreInfo a, GameScoreInfo b) {
		if( a.bestScore < b.bestScore )
			return 1;
		if( a.bestScore > b.bestScore )
			return -1;
		return 0;
	}
}
