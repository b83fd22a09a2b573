/*
 * Mech enemy that uses ZombieUncle's behaviour unchanged under its own type.
 */
using UnityEngine;

public class ZombieMech : ZombieUncle {
	
}
