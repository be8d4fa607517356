/*
 * Declares an EnemyEntity subtype that adds no members of its own.
 */
using UnityEngine;

public class GameEvent : EnemyEntity {

}
