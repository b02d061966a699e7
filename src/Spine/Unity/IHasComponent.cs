/*
 * Small Spine contracts letting a component expose its skeleton data asset, skeleton component or
 * skeleton renderer.
 */
using UnityEngine;

namespace Spine.Unity {
	public interface IHasSkeletonDataAsset {
		SkeletonDataAsset SkeletonDataAsset { get; }
	}

	public interface IHasSkeletonComponent {
		ISkeletonComponent SkeletonComponent { get; }
	}

	public interface IHasSkeletonRenderer {
		SkeletonRenderer SkeletonRenderer { get; }
	}
}
