// Stands in for Unity's engine core: UnityEngine.SceneManagement (scene loads run the host's registered builders).
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		internal string m_name;

		public string name { get { return m_name; } }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene { m_name = Engine.s_sceneName }; }

		// Loads at the end of the frame, as Unity does.
		public static void LoadScene(int sceneBuildIndex) { Engine.RequestScene(sceneBuildIndex); }
	}
}
