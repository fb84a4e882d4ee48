/*
 * Sorts fighters for turn order. Nulls come first, then higher speed, then fighters that already
 * played this turn, then lower turnSortValue, then lower position when both are monsters, then
 * higher face-name hash. It returns 0 only when all of these tie.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CharComparator : IComparer<Fighter> {

	public int Compare(Fighter ob1, Fighter ob2)
	{
		// A null ob1 sorts first even when ob2 is also null.
		if (ob1 == null) {
			return -1;
		}
		if (ob2 == null) {
			return 1;
		}		
		int ob1speed = ob1.getFighter ().speed;
		int ob2speed = ob2.getFighter ().speed;
		if (ob1speed > ob2speed) {
			return -1;
		}
		if (ob1speed < ob2speed) {
			return 1;
		}
		if (ob1.hasPlayedThisTurn && !ob2.hasPlayedThisTurn) {
			return -1;
		}
		if (ob2.hasPlayedThisTurn && !ob1.hasPlayedThisTurn) {
			return 1;
		}
		if (ob1.turnSortValue < ob2.turnSortValue) {
			return -1;
		}
		if (ob1.turnSortValue > ob2.turnSortValue) {
			return 1;
		}
		if (ob1.isAMonster () && ob2.isAMonster ()) {
			if (ob1.position > ob2.position) {
				return 1;
			}
			if (ob1.position < ob2.position) {
				return -1;
			}
		}
		// The last tie-break compares string hash codes of the face names, not the names
		// themselves.
		if( ob1.getFaceName().GetHashCode() > ob2.getFaceName().GetHashCode()){
			return -1;}
		else if( ob1.getFaceName().GetHashCode() < ob2.getFaceName().GetHashCode()){
			return 1;
		}
		return 0;

	}

}
