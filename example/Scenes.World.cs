// The host's part: the world scenes (scene_multi_00 and the world scenes such as "PointCom") and the prefabs,
// built as the inspector set them. Placeholder until the world scene is written.
using UnityEngine;

public static partial class Host
{
	static void RegisterWorldScenes()
	{
		Engine.RegisterScene("scene_multi_00", () => { });
	}
}
