/*
 * A PropertyAttribute with no members, usable as a marker on serialized fields.
 */
using UnityEngine;

namespace Light2D{
	public class ReadOnlyAttribute : PropertyAttribute {
	
	}
}
