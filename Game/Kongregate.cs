/*
 * Declares a component whose only member is a private static field of its own type.
 */
using UnityEngine;

public class Kongregate : MonoBehaviour {

	private static Kongregate instance;
}
