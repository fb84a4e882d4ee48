/*
 * Orders behaviours by ascending spellId, returning 1, -1 or 0. Equal spellIds compare as equal,
 * so List.Sort does not guarantee their relative order.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IABehaviourComparator : IComparer<IABehaviour> {

	public int Compare(IABehaviour ob1, IABehaviour ob2) {
		const int GREATER = 1;
		const int EQUAL = 0;
		const int LESSER = -1;

		int behaviourValue1 = ob1.spellId;
		int behaviourValue2 = ob2.spellId;

		if (behaviourValue1 > behaviourValue2) {
			return GREATER;
		} else if (behaviourValue1 < behaviourValue2) {
			return LESSER;
		} else {
			return EQUAL;
		}
	}
}
