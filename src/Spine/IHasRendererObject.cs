/*
 * Spine contract exposing a renderer object as plain object, leaving its concrete type to
 * implementers.
 */
using UnityEngine;

namespace Spine {
	public interface IHasRendererObject {
		object RendererObject { get; }
	}
}
