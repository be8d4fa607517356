/*
 * Declares an empty GameClass subtype that adds no members.
 */
using UnityEngine;

public class CoinCollector : GameClass {
	

}
