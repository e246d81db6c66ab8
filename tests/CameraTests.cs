/*
 * Loads the Index scene and checks that the camera's forward axis starts more than about 26
 * degrees off the direction to the target (dot below 0.9) and, after Play.Frames(1.5f), ends
 * within about 2.6 degrees of it (dot above 0.999).
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class CameraTests
{
	[Fact]
	public void CameraTurnsToFaceItsTarget()
	{
		Play.Start();
		GlobalTools.GotoInitDate();
		SceneManager.LoadScene("Index");
		Transform camera = Play.Go("Main Camera").transform;
		Vector3 toTarget = (Play.Go("target").transform.position - camera.position).normalized;
		Assert.True(Vector3.Dot(camera.localRotation * Vector3.forward, toTarget) < 0.9f);
		Play.Frames(1.5f);
		Assert.True(Vector3.Dot(camera.localRotation * Vector3.forward, toTarget) > 0.999f);
	}
}
