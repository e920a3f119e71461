/*
 * Checks which medium and high parts LOD shows at each level, and that the mirror camera's
 * projection is mirrored horizontally after a few frames while culling is left uninverted.
 */
using UnityEngine;
using Xunit;

public class LevelOfDetailTests
{
	[Fact]
	public void LevelsShowMediumThenHighParts()
	{
		Play.FreshGame();
		LOD lod = Scene.Find("LOD").GetComponent<LOD>();
		Assert.True(lod.medium[0].activeSelf);
		Assert.False(lod.high[0].activeSelf);

		// Level 3 shows the high parts, level 1 hides both sets, and the out-of-range 9 leaves
		// medium hidden.
		lod.SetLOD(3);
		Assert.True(lod.high[0].activeSelf);
		lod.SetLOD(1);
		Assert.False(lod.medium[0].activeSelf);
		Assert.False(lod.high[0].activeSelf);
		lod.SetLOD(9);
		Assert.False(lod.medium[0].activeSelf);
	}

	[Fact]
	public void TheMirrorCameraFlipsItsProjectionEachFrame()
	{
		Play.FreshGame();
		Camera mirror = Scene.Find("MirrorCamera").GetComponent<Camera>();
		Play.Frames(3);
		Assert.Equal(-1f, mirror.projectionMatrix[0, 0]);
		Assert.Equal(1f, mirror.projectionMatrix[1, 1]);
		Assert.False(GL.invertCulling);
	}
}
